/*
 * The base for layouts that place nodes one after another, each wrapped in its own GridCell held
 * in Cells and added as a child. Push, Insert, RemoveAt and AddToCell change Cells and then call
 * Resize, which the horizontal and vertical subclasses override to place the cells and size the
 * layout. When IsInverted is true, new nodes go to the front of Cells and index arguments count
 * from the end. The alignment fields become multipliers of 0, 0.5 or 1, which the subclasses'
 * AlignCells apply to spare space. ManualContentSize acts as a minimum size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;

namespace DorreVel.Shared.Renderers.Layouts
{
    public class FlowLayout : Layout
    {
        /// <summary>
        /// Only Left, Center and Right map to a horizontal multiplier, and any other value acts as
        /// 0.
        /// </summary>
        public FlowLayoutAlignment HorizontalAlignment;
        public FlowLayoutAlignment VerticalAlignment;
        public List<GridCell> Cells { get; set; }

        /// <summary>
        /// The subclasses take the larger of this and the measured size. The default 0 by 0 sets no
        /// minimum.
        /// </summary>
        public CCSize ManualContentSize { get; set; }

        /// <summary>
        /// Hides the base Padding. The index goes straight into Cells, without the inversion
        /// mapping used by Insert and RemoveAt.
        /// </summary>
        public new void Padding(int index, float[] padding)
        {
            this.Cells[index].Padding(padding);
            this.Resize();
        }

        /// <summary>
        /// Every cell gets the same array, which is read as in GridCell.Padding.
        /// </summary>
        public new void Padding(params float[] padding)
        {
            foreach (GridCell cell in this.Cells)
            {
                cell.Padding(padding);
            }
            this.Resize();
        }

        public FlowLayout() : base()
        {
            this.Cells = new List<GridCell>();
            _AutoPosition = true;
            this.AnchorPoint = new CCPoint(0.5f, 0.5f);
            this.HorizontalAlignment = FlowLayoutAlignment.Left;
            this.VerticalAlignment = FlowLayoutAlignment.Bottom;
            this.ManualContentSize = new CCSize(0, 0);
            // On by default, but only subclasses whose IsInverted reads it are affected, since the
            // base IsInverted returns false.
            this.VerticalInverse = true;
        }

        public void Push(IList<CCNode> list)
        {
            foreach (CCNode node in list)
            {
                this.Push(node);
            }
        }

        public void Insert(int index, CCNode cell)
        {
            GridCell grid = new GridCell();
            // When inverted, with 3 cells, index 0 maps to position 3, which is the end of the
            // list.
            this.Cells.Insert(this.IsInverted() ? this.Cells.Count - index : index, grid);
            this.AddChild(grid);
            grid.AddChild(cell);
            this.Resize();
        }

        public void RemoveAt(int index, bool cleanup = true)
        {
            // When inverted, with 3 cells, index 0 maps to position 2, the last cell in the list.
            int position = this.IsInverted() ? this.Cells.Count - index - 1 : index;
            GridCell grid = this.Cells[position];
            this.Cells.RemoveAt(position);
            // The cleanup flag is passed to CocosSharp, which by default also stops the cell's
            // actions and scheduled work.
            grid.RemoveFromParent(cleanup);
            this.Resize();
        }

        public void Push(CCNode cell)
        {
            // An inverted push inserts at the front, so list order is the reverse of push order.
            if (this.IsInverted())
            {
                this._PushInverse(cell);
                return;
            }
            this._Push(cell);
        }

        private void _Push(CCNode cell)
        {
            GridCell grid = new GridCell();
            this.Cells.Add(grid);
            this.AddChild(grid);
            grid.AddChild(cell);
            this.Resize();
        }

        private void _PushInverse(CCNode cell)
        {
            GridCell grid = new GridCell();
            this.Cells.Insert(0, grid);
            this.AddChild(grid);
            grid.AddChild(cell);
            this.Resize();
        }
        
        public void AddToCell(int cellIndex, CCNode node, int zOrder = 0)
        {
            int index = this.IsInverted() ? this.Cells.Count - cellIndex - 1 : cellIndex;
            // An index outside the cells is ignored without error.
            if (index < 0 || index >= this.Cells.Count) return;

            this.Cells[index].AddChild(node, zOrder);
            this.Resize();
        }

        protected void DrawDebugElements()
        {
            if (this.DrawBoundingBox)
            {
                this._DrawBoundingBox();
            }
            if (this.DrawOrigin)
            {
                this._DrawOrigin();
            }
        }

        /// <summary>
        /// The base version only measures and moves nothing. The subclasses override it to shift
        /// the cells.
        /// </summary>
        protected virtual void AlignCells()
        {

            CCSize contentSize = this.GetTotalCellSize();
            float horizontalMul = this.GetHorizontalMultiplier();
            float verticalMul = this.GetVerticalMultiplier();

        }

        /// <summary>
        /// Left gives 0, Center 0.5 and Right 1, the fraction of spare width added to each
        /// position.
        /// </summary>
        protected float GetHorizontalMultiplier()
        {
            float horizontalMul = 0;
            switch (this.HorizontalAlignment)
            {
                case FlowLayoutAlignment.Left:
                    horizontalMul = 0;
                    break;
                case FlowLayoutAlignment.Center:
                    horizontalMul = 0.5f;
                    break;
                case FlowLayoutAlignment.Right:
                    horizontalMul = 1;
                    break;
            }
            return horizontalMul;
        }

        /// <summary>
        /// Bottom gives 0, Center 0.5 and Top 1.
        /// </summary>
        protected float GetVerticalMultiplier()
        {
            float verticalMul = 0;
            switch (this.VerticalAlignment)
            {
                case FlowLayoutAlignment.Bottom:
                    verticalMul = 0;
                    break;
                case FlowLayoutAlignment.Center:
                    verticalMul = 0.5f;
                    break;
                case FlowLayoutAlignment.Top:
                    verticalMul = 1;
                    break;
            }
            return verticalMul;
        }

        /// <summary>
        /// Reads the cells' current positions, so it is meaningful only after Resize has placed
        /// them. An empty Cells gives 0 by 0.
        /// </summary>
        protected CCSize GetTotalCellSize()
        {
            float width = 0;
            float height = 0;
            foreach (GridCell cell in this.Cells)
            {
                // Measures the far edge of the cells as placed so far: a cell at x 10, width 20,
                // scale 1 and anchor 0.5 reaches 20; with anchor 0 it reaches 30.
                width = System.Math.Max(width, cell.PositionX + cell.ContentSize.Width * cell.ScaleX * (1 - cell.AnchorPoint.X));
                height = System.Math.Max(height, cell.PositionY + cell.ContentSize.Height * cell.ScaleY * (1 - cell.AnchorPoint.Y));
            }

            return new CCSize(width, height);
        }

        /// <summary>
        /// Returns false here, so the base layout always appends and indexes from the front.
        /// </summary>
        protected virtual bool IsInverted()
        {
            return false;
        }
    }
}
