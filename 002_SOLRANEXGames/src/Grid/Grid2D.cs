using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities.States;

namespace SOLRANEX.Games.Grid
{
	/**
	 * Two Dimensional Grid.
	 */
	public abstract class Grid2D<T> : AGameObject, IEnumerable <T> 
	{
        private string _Raw;
	    public abstract void SetData(string data);

	    public string Raw
	    {
	        get { return _Raw; }
	        set
	        {
	            _Raw = value;
                // Assigning Raw immediately reparses the data through the subclass's SetData.
                SetData(_Raw);
	        }
	    }

	    public List<List<T>> Data { get; protected set; }
	    public GridPattern pattern { get; set; }

		/**
		 * Default Constructor.
		 * Creates a 2D grid given the x and y dimensions.
		 * Sets all its values to null.
		 * 
		 * @param rows	Dimension x
		 * @param cols	Dimension y
		 */
		public Grid2D(int rows, int cols)
		{
			Data = new List<List<T>> (rows);
			for (int i = 0; i < rows; i++)
			{
				Data.Add(new List<T>());
				for(int j=0; j<cols; j++)
				{
					// Cells start as default(T); subclasses must fill them before use.
					Data[i].Add(default(T));
				}
			}
			pattern = null;
		}

		/**
	     * Custom Constructor.
	     * Creates a 2D grid given the x and y dimensions.
	     * Sets all its values to null.
	     * Sets the pattern.
	     * 
	     * @param rows	Dimension x
	     * @param cols	Dimension y
	     * @param pattern	Grid pattern for the grid
	     */
		public Grid2D(int rows, int cols, GridPattern pattern) : this(rows,cols)
		{
			this.pattern = pattern;
		}

		/**
	     * Custom Constructor.
	     * Creates a 2D grid given the pattern.
	     *  
	     * @param pattern	Grid pattern for the grid
	     */
		public Grid2D(GridPattern pattern)
		{
			// Data stays null with this constructor, so any grid access throws until the subclass
			// sets it up.
			this.pattern = pattern;
		}
		
		/**
		 * Get number of rows.
		 * 
		 * @return Number of rows in the grid
		 */
		public int Rows()
		{
			return Data.Count();
		}
		
		/**
		 * Get number of cols.
		 * 
		 * @return Number of cols in the grid
		 */
		public int Cols()
		{
			// Assumes every row has the same length as row 0 and that there is at least one row.
			return Data[0].Count();
		}

	    public IEnumerator<T> GetEnumerator()
	    {
	        foreach (var i in Data)
	        {
	            foreach (var j in i)
	            {
	                yield return j;
	            }
	        }
	    }

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

	    public List<T> this[int i]
	    {
	        get
	        {
	            return Data[i];
	        }
	        set
	        {
	            Data[i] = value;
	        }
	    }

		/**
		 * Get the first element equal to the given object.
		 * @param	obj	Item to look for in the grid
		 * 
		 * @return first instance of item specified. Can also return null.
		 */
		public T this[IComparable obj]
		{
			get
			{
				foreach (var i in Data)
				{
					foreach (var j in i)
					{
						if (j.Equals(obj))
						{
							return j;
						}
					}
				}
				return default(T);
			}

			// Assignments through this indexer are ignored.
			set
			{
			}
		}

		/**
		 * Method to find the size of the Grid.
		 *
		 * @return Number of elements in the grid.
		 */
		public Int32 Count()
		{
			return Rows() * Cols();
		}

		/**
		 * Method to find the object in grid
		 * @param 	obj	Item against which Equals is called.
		 * 
		 * @return	Boolean True if found.
		 */
		public Boolean Contains (IComparable obj)
		{
			foreach(var i in Data)
			{
				foreach(var j in i)
				{
					if (j.Equals(obj))
					{
						return true;
					}
				}
			}
			return false;
		}

		/**
		 * Get coordinates of the element.
		 * @param	obj	Item against which Equals is called.
		 *
		 * @return			Coordinate of the first instance of the element. otherwise null.
		 */
		public Coordinate Coordinates (IComparable obj)
		{

			for(int i=0; i<Rows(); i++)
			{
				for(int j=0; j<Cols(); j++)
				{
					if (Data[i][j].Equals(obj))
					{
						return new Coordinate(i, j);
					}
				}
			}

			return null;
		}

		/**
		 * Get element at the passed in coordinate.
		 * @param		coordinate		Coordinate in the grid.
		 * 
		 * @return				Element at the one dimentional array
		 */
		public T At(Coordinate c)
		{
			return At (c.X, c.Y);
		}

		/**
		 * Get the element using the coordinates.
		 * @param		x		x value of the coordinate.
		 * @param		y		y value of the coordinate.
		 *
		 * @return			Element in the two dimensional grid.
		 */
		public T At(int x, int y)
		{
			// Out-of-range coordinates return default(T) instead of throwing.
			if (x < 0 || x >= Rows() || y < 0 || y >= Cols()) {
				return default(T);
			}
			return Data[x][y];
		}
		
		/**
		 * Get the element from the offset. 
		 * @param		x		Offset of the element.
		 * 
		 * @return				Element in the one dimentional Array.
		 */
		public T Translate(int x)
		{
			if (x < 0 || x >= Rows() * Cols())
			{
				return default(T);
			}
			// Row-major layout: offset 9 with 4 columns maps to row 2, column 1.
			return Data[x/Cols()][x%Cols()];
		}

		public override String ToString()
		{
			string data = "";
			for (int i=0; i<Rows(); i++)
			{
				for (int j=0; j<Cols(); j++)
				{
					data += this [i] [j].ToString();
				}
				data += "\n";
			}
			data += "\n";
			return data;
		}
	}
}
