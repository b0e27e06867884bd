/*
 * A container that wraps a node so a layout can place it. Its size is the largest scaled child
 * plus padding on each side. Padding takes one to four values and resizes afterwards, and layouts
 * read CellPadding to offset the cell.
 */
using CocosSharp;

namespace DorreVel.Shared.Renderers.Layouts
{
    public class GridCell : ContainerNode
    {
        protected Pad _Pad;

        public Pad CellPadding
        {
            get { return _Pad; }
        }

        /// <summary>
        /// Takes the widest and tallest scaled child separately. For example, children of 40×20 at
        /// scale 1 and 30×50 at scale 0.5, with left 2, right 3, top 1 and bottom 1 padding, give
        /// max(45, 20) by max(22, 27), which is 45×27. With no children the size is 0×0.
        /// </summary>
        public override void Resize()
        {
            this.ContentSize = new CCSize(0, 0);
            if (this.ChildrenCount > 0)
            {
                foreach (CCNode node in this.Children)
                {
                    if (this.ContentSize.Width < (node.ContentSize.Width * node.ScaleX) + this._Pad.Left + this._Pad.Right)
                    {
                        this.ContentSize = new CCSize((node.ContentSize.Width * node.ScaleX) + this._Pad.Left + this._Pad.Right, this.ContentSize.Height);
                    }
                    if (this.ContentSize.Height < (node.ContentSize.Height * node.ScaleY) + this._Pad.Top + this._Pad.Bottom)
                    {
                        this.ContentSize = new CCSize(this.ContentSize.Width, (node.ContentSize.Height * node.ScaleY) + this._Pad.Top + this._Pad.Bottom);
                    }
                }
            }
        }

        public GridCell() : base()
        {
            this._Pad = new Pad();
            _AutoPosition = true;
        }

        public GridCell(float width, float height) : base(width, height)
        {
            this._Pad = new Pad();
            _AutoPosition = true;
        }

        public GridCell(CCNode node) : base()
        {
            this._Pad = new Pad();
            _AutoPosition = true;
            this.AddChild(node);
        }

        public void Padding(float[] padding)
        {
            // Values fill top, right, bottom, left in that order, and sides not given keep their
            // old value, so [5, 10] sets only top and right. An array of length 0 or more than 4
            // changes nothing but still resizes.
            switch (padding.Length)
            {
                case 1:
                    this._Pad.Top = padding[0];
                    break;
                case 2:
                    this._Pad.Top = padding[0];
                    this._Pad.Right = padding[1];
                    break;
                case 3:
                    this._Pad.Top = padding[0];
                    this._Pad.Right = padding[1];
                    this._Pad.Bottom = padding[2];
                    break;
                case 4:
                    this._Pad.Top = padding[0];
                    this._Pad.Right = padding[1];
                    this._Pad.Bottom = padding[2];
                    this._Pad.Left = padding[3];
                    break;
            }
            this.Resize();
        }

        public class Pad
        {
            /// <summary>
            /// Every side starts at 0.
            /// </summary>
            public Pad()
            {
                this.Top = this.Bottom = this.Right = this.Left = 0;
            }

            public float Left { get; set; }
            public float Right { get; set; }
            public float Top { get; set; }
            public float Bottom { get; set; }
        }
    }
}
