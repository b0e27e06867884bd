/*
 * A FlowLayout that stacks cells from bottom to top in Cells order. VerticalInverse is on by
 * default and IsInverted returns it, so pushes insert at the front of Cells. The newest pushed
 * node then sits at the bottom and the first one at the top. Resize places the cells, sizes the
 * layout to the widest cell by the total height with ManualContentSize as a minimum, and then runs
 * AlignCells.
 */
using System;
using System.Linq;
using CocosSharp;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Layouts
{
    public class VerticalLayout : FlowLayout
    {
        public override void Resize()
        {
            // A vetoed resize leaves cells and size untouched.
            if (!Monitor<Object>.getInstance().dispatch(this, "onBeforeContainerResize")) return;

            float cellWidth = 0;
            float cellHeight = 0;

            foreach (GridCell cell in this.Cells)
            {
                cell.Resize();
                cell.PositionX = 0 + (cell.ContentSize.Width * cell.ScaleX) * cell.AnchorPoint.X;
                // Cells 20 and 30 tall with anchor 0.5 and no padding get y 10 and 35, and
                // cellHeight ends at 50.
                cell.PositionY = cellHeight + (cell.ContentSize.Height * cell.ScaleY) * cell.AnchorPoint.Y + cell.CellPadding.Bottom * cell.ScaleY;

                cellWidth = System.Math.Max(cellWidth, cell.ContentSize.Width * cell.ScaleX);
                cellHeight += cell.ContentSize.Height * cell.ScaleY;
            }

            float width = 0;
            for (int i = 0; i < this.Cells.Count; i++)
            {
                width = System.Math.Max(width, this.Cells[i].ContentSize.Width * this.Cells[i].ScaleX);
            }

            float height = 0;
            for (int i = 0; i < this.Cells.Count; i++)
            {
                height += this.Cells[i].ContentSize.Height * this.Cells[i].ScaleY;
            }

            // The larger of the measured and the manual size wins on each axis.
            this.ContentSize = new CCSize(System.Math.Max(width, this.ManualContentSize.Width), System.Math.Max(height, this.ManualContentSize.Height));

            this.AlignCells();
            this.DrawDebugElements();
            Monitor<Object>.getInstance().dispatch(this, "onAfterContainerResize");
        }

        protected override void AlignCells()
        {
            CCSize contentSize = this.GetTotalCellSize();
            float horizontalMul = this.GetHorizontalMultiplier();
            float verticalMul = this.GetVerticalMultiplier();

            float x = (this.ContentSize.Width);
            // Spare height is the layout height minus the top edge of the placed cells. With
            // ManualContentSize 0×100 and cells reaching 50, Top alignment adds 50 and Center adds
            // 25.
            float y = (this.ContentSize.Height - contentSize.Height);

            foreach (GridCell cell in this.Cells)
            {
                // Each cell is aligned on its own against the layout width. A 40-wide cell in an
                // 80-wide layout moves right 20 when centred, plus its scaled left padding.
                cell.PositionX += (this.ContentSize.Width - (cell.ContentSize.Width * cell.ScaleX)) * horizontalMul + cell.CellPadding.Left * cell.ScaleX;
                cell.PositionY += y * verticalMul;
            }
        }

        /// <summary>
        /// Places a single cell the way Resize would, before alignment and padding.
        /// </summary>
        protected override void AutoPos(CCNode node)
        {
            for (int i = 0; i < this.Cells.Count; i++)
            {
                if (this.Cells[i].Equals(node))
                {
                    this.Cells[i].PositionX = this.Cells[i].PositionY = 0;
           
                    // Above the heights of the cells below it, as Resize stacks them.
                    this.Cells[i].PositionY = this.Cells.Take(i).Sum(c => c.ContentSize.Height * c.ScaleY);

                    this.Cells[i].PositionX += this.Cells[i].ContentSize.Width * this.Cells[i].ScaleX * this.Cells[i].AnchorPoint.X;
                    this.Cells[i].PositionY += this.Cells[i].ContentSize.Height * this.Cells[i].ScaleY * this.Cells[i].AnchorPoint.Y;
                }
            }
        }

        /// <summary>
        /// Ties the inversion used by the FlowLayout push and index methods to VerticalInverse.
        /// </summary>
        protected override bool IsInverted()
        {
            return this.VerticalInverse;
        }
    }
}
