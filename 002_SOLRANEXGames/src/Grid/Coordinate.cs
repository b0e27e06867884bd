// Added to build the library: the cell position Grid2D.Coordinates returns and At reads.
namespace SOLRANEX.Games.Grid
{
	/**
	 * A cell position: X is the row, Y the column.
	 */
	public class Coordinate
	{
		public int X { get; set; }
		public int Y { get; set; }

		public Coordinate(int x, int y)
		{
			X = x;
			Y = y;
		}
	}
}
