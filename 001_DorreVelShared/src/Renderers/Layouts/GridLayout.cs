/*
 * A fixed rows×cols grid of GridCells, all created in the constructor and indexed [row][col]. Push
 * fills the first empty cell, scanning from row 0 upward or, with VerticalInverse, from the last
 * row down. Only then is that cell added as a child of the layout. AutoPos, an override of a
 * ContainerNode hook, places a cell from its row, column and its own scaled size, so columns line
 * up only when cells share a size. Resize sums the first row's widths and the first column's
 * heights after a veto through "onBeforeContainerResize".
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Layouts
{
    public class GridLayout : Layout
    {
        public int Rows { get; set; }
        public int Cols { get; set; }
        public List<List<GridCell>> Cells { get; set; }

        /// <summary>
        /// Row and column index Cells directly, so values outside the grid throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Padding(int row, int col, float[] padding)
        {
            this.Cells[row][col].Padding(padding);
            this.Resize();
        }

        public void PadRow(int row, float[] padding)
        {
            for (int col = 0; col < this.Cols; col++)
            {
                this.Cells[row][col].Padding(padding);
            }
            this.Resize();
        }

        public void PadColumn(int col, float[] padding)
        {
            for (int row = 0; row < this.Rows; row++)
            {
                this.Cells[row][col].Padding(padding);
            }
            this.Resize();
        }

        /// <summary>
        /// Hides the base Padding and pads every cell before a single resize.
        /// </summary>
        public new void Padding(float[] padding)
        {
            foreach (List<GridCell> row in this.Cells)
            {
                foreach (GridCell cell in row)
                {
                    cell.Padding(padding);
                }
            }
            this.Resize();
        }

        /// <summary>
        /// Measures only row 0 and column 0. For example, a 2×3 grid with first-row widths 10, 20,
        /// 30 and first-column heights 5, 8 gets 60×13. Because it reads Cells[0], a grid with no
        /// rows but some columns throws here.
        /// </summary>
        public override void Resize()
        {
            // A listener returning false cancels the resize, and the after event is not sent.
            if (!Monitor<Object>.getInstance().dispatch(this, "onBeforeContainerResize")) return;
            float width = 0;
            for (int col = 0; col < this.Cols; col++)
            {
                width += this.Cells[0][col].ContentSize.Width * this.Cells[0][col].ScaleX;
            }

            float height = 0;
            for (int row = 0; row < this.Rows; row++)
            {
                height += this.Cells[row][0].ContentSize.Height * this.Cells[row][0].ScaleY;
            }

            this.ContentSize = new CCSize(width, height);
            Monitor<Object>.getInstance().dispatch(this, "onAfterContainerResize");
        }

        public GridLayout(int rows, int cols) : base()
        {
            this.Rows = rows;
            this.Cols = cols;
            this.Cells = new List<List<GridCell>>();
            for (int row = 0; row < rows; row++)
            {
                List<GridCell> colList = new List<GridCell>();
                for (int col = 0; col < cols; col++)
                {
                    colList.Add(new GridCell());
                }
                this.Cells.Add(colList);
            }
            // Turns on the base automatic placement that AutoPos supplies for this grid.
            _AutoPosition = true;
            this.AnchorPoint = new CCPoint(0.5f, 0.5f);
        }

        public void Push(IList<CCNode> list)
        {
            foreach (CCNode cell in list)
            {
                this.Push(cell);
            }
        }

        public void Push(CCNode cell)
        {
            if (this.VerticalInverse)
            {
                this._PushInverse(cell);
                return;
            }
            this._Push(cell);
        }

        /// <summary>
        /// In a 2×2 grid, pushes land at [1][0], [1][1], [0][0] and then [0][1]. Once the grid is
        /// full, a push adds nothing.
        /// </summary>
        private void _PushInverse(CCNode cell)
        {
            for (int row = this.Rows - 1; row >= 0; row--)
            {
                for (int col = 0; col < this.Cols; col++)
                {
                    if (this.Cells[row][col].ChildrenCount == 0)
                    {
                        this.Cells[row][col].AddChild(cell);
                        // A cell becomes a child of the layout only when it receives its first
                        // node, so empty cells are not in the scene.
                        this.AddChild(this.Cells[row][col]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Fills [0][0], [0][1], then [1][0], and so on. A full grid ignores further nodes.
        /// </summary>
        private void _Push(CCNode cell)
        {
            for (int row = 0; row < this.Rows; row++)
            {
                for (int col = 0; col < this.Cols; col++)
                {
                    if (this.Cells[row][col].ChildrenCount == 0)
                    {
                        this.Cells[row][col].AddChild(cell);
                        this.AddChild(this.Cells[row][col]);
                        return;
                    }
                }
            }
        }

        protected override void AutoPos(CCNode node)
        {
            for (int row = 0; row < this.Rows; row++)
            {
                for (int col = 0; col < this.Cols; col++)
                {
                    // Looks up which cell the node is, in order to know its row and column.
                    if (this.Cells[row][col].Equals(node))
                    {
                        this.Cells[row][col].PositionX = this.Cells[row][col].PositionY = 0;

                        // A cell of 50×30 at scale 1 with anchor 0.5, at row 1 and column 2, gets
                        // x = 100 + 25 = 125 and y = 30 + 15 = 45.
                        this.Cells[row][col].PositionX = this.Cells[row][col].ContentSize.Width * this.Cells[row][col].ScaleX * col * 1;
                        this.Cells[row][col].PositionY = this.Cells[row][col].ContentSize.Height * this.Cells[row][col].ScaleY * row * 1;

                        this.Cells[row][col].PositionX += this.Cells[row][col].ContentSize.Width * this.Cells[row][col].ScaleX * this.Cells[row][col].AnchorPoint.X;
                        this.Cells[row][col].PositionY += this.Cells[row][col].ContentSize.Height * this.Cells[row][col].ScaleY * this.Cells[row][col].AnchorPoint.Y;
                    }
                }
            }
        }
    }
}
