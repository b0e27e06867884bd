/*
 * A FlowLayout that lines cells up left to right in Cells order. Resize resizes each cell, places
 * it after the scaled widths of the cells before it with anchor and left-padding offsets, and
 * sizes the layout to the total width by the tallest height, never below ManualContentSize.
 * AlignCells then shifts the cells by the alignment multipliers.
 */
using System;
using System.Linq;
using CocosSharp;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Layouts
{
    public class HorizontalLayout : FlowLayout
    {

        public override void Resize()
        {
            // A vetoed resize leaves cells and size untouched.
            if (!Monitor<Object>.getInstance().dispatch(this, "onBeforeContainerResize")) return;

            float cellWidth = 0;

            float cellX = 0;

            foreach (GridCell cell in this.Cells)
            {
                cell.Resize();
                // Cells 40 and 60 wide with anchor 0.5 and no padding get x 20 and 70, and cellX
                // ends at 100.
                cell.PositionX = cellX + (cell.ContentSize.Width * cell.ScaleX) * cell.AnchorPoint.X + cell.CellPadding.Left * cell.ScaleX;
                cell.PositionY = 0 + (cell.ContentSize.Height * cell.ScaleY) * cell.AnchorPoint.Y;

                cellX += cell.ContentSize.Width * cell.ScaleX;
                cellWidth = System.Math.Max(cellWidth, cell.ContentSize.Height * cell.ScaleY);
            }

            float width = 0;
            for (int i = 0; i < this.Cells.Count; i++)
            {
                width += this.Cells[i].ContentSize.Width * this.Cells[i].ScaleX;
            }

            float height = 0;
            for (int i = 0; i < this.Cells.Count; i++)
            {
                height = System.Math.Max(height, this.Cells[i].ContentSize.Height * this.Cells[i].ScaleY);
            }

            // With ManualContentSize 150×0 and cells totalling 100 wide, the layout is 150 wide,
            // which leaves 50 spare for AlignCells.
            this.ContentSize = new CCSize(System.Math.Max(width, this.ManualContentSize.Width), System.Math.Max(height, this.ManualContentSize.Height));


            // Must follow the positioning above, since GetTotalCellSize reads those positions.
            this.AlignCells();
            this.DrawDebugElements();
            Monitor<Object>.getInstance().dispatch(this, "onAfterContainerResize");
        }

        protected override void AlignCells()
        {
            CCSize contentSize = this.GetTotalCellSize();
            float horizontalMul = this.GetHorizontalMultiplier();
            float verticalMul = this.GetVerticalMultiplier();

            // Spare width is the layout width minus the far edge of the placed cells. In the
            // example above, Right alignment adds 50 to every cell and Center adds 25.
            float x = (this.ContentSize.Width - contentSize.Width);
            float y = (this.ContentSize.Height);

            foreach (GridCell cell in this.Cells)
            {
                cell.PositionX += x * horizontalMul;
                // Each cell is aligned on its own against the layout height. A 30-tall cell in a
                // 50-tall layout moves up 10 when centred, plus its scaled bottom padding.
                cell.PositionY += (this.ContentSize.Height - (cell.ContentSize.Height * cell.ScaleY)) * verticalMul + cell.CellPadding.Bottom * cell.ScaleY;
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
                    // Past the widths of the cells before it, as Resize lines them up.
                    this.Cells[i].PositionX = this.Cells.Take(i).Sum(c => c.ContentSize.Width * c.ScaleX);
                    
                    this.Cells[i].PositionX += this.Cells[i].ContentSize.Width * this.Cells[i].ScaleX * this.Cells[i].AnchorPoint.X;
                    this.Cells[i].PositionY += this.Cells[i].ContentSize.Height * this.Cells[i].ScaleY * this.Cells[i].AnchorPoint.Y;
                }
            }
        }
    }
}
