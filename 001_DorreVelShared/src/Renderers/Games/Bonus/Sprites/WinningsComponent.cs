/*
 * Builds a horizontal row of bonus-result columns: starting prize, multiplier, an optional instant
 * prize, and total. The constructor stores the strings and builds each column's two-line heading
 * and its value label. Draw puts each heading and value into a container node through SetupNode
 * and adds small prize-type captions. It then pushes the containers into a HorizontalLayout. The
 * multiplier and total show "?" until RevealMultiplier swaps in the real values, and that method
 * depends on nodes Draw creates, so Draw must run first.
 */
using System;
using CocosSharp;
using DorreVel.Shared.Renderers.Layouts;

namespace DorreVel.Shared.Renderers.Games.Bonus.Sprites
{
    public class WinningsComponent : UIComponent
    {

        public string Prize { get; set; }
        public string Multiplier { get; set; }
        /// <summary>
        /// An empty string here, as passed to the constructor, drops the instant column; later
        /// assignments do not add or remove it, because IsInstantPresent is fixed at construction.
        /// </summary>
        public string InstantWin { get; set; }
        /// <summary>
        /// Shown in the total column until the multiplier is revealed; the constructor always sets
        /// it to "?".
        /// </summary>
        public string TotalBeforeMult { get; set; }
        public string TotalAfterMult { get; set; }
        /// <summary>
        /// Caption text drawn under the values; "Drawing Entries" is stored split across two lines.
        /// </summary>
        public string PrizeType { get; set; }

        /// <summary>
        /// Set once in the constructor and read by every later branch that builds, positions or
        /// lays out the instant column.
        /// </summary>
        protected bool IsInstantPresent;

        /// <summary>
        /// Each heading node holds a top and a bottom label and is scaled to 0.4.
        /// </summary>
        protected CCNode PrizeHeadingLabel;
        protected CCNode MultHeadingLabel;
        protected CCNode InstantHeadingLabel;
        protected CCNode TotalHeadingLabel;

        /// <summary>
        /// Created only by Draw, so they are null until Draw runs; addExtraLabels and
        /// RevealMultiplier read them.
        /// </summary>
        protected CCNode prizeNode;
        protected CCNode multNode;
        protected CCNode instantNode;
        protected CCNode totalNode;

        protected CCNode PrizeTypeNode;

        protected CCLabel PrizeLabel;
        protected CCLabel MultLabel;
        protected CCLabel InstantLabel;
        protected CCLabel TotalLabel;
        protected CCLabel PrizeTypeLabel;
        protected CCLabel PrizeTypeLabel2;

        protected FlowLayout flowLayout;

		protected const int FontSize = 20;

		/// <summary>
		/// True only when the reward type is exactly "Drawing Entries"; SetupNode then places value
		/// labels at 0.6 instead of 0.55 of the column height.
		/// </summary>
		public bool DEntries;

		public WinningsComponent (string prize, string multiplier, string instantWin, string total, string rewardType )
        {

            Prize = prize;
            Multiplier = multiplier;
            InstantWin = instantWin;
            // Only an exact empty string hides the column; a null instantWin counts as present.
            IsInstantPresent = instantWin != "";

            // The passed total is held in TotalAfterMult until RevealMultiplier shows it.
            TotalBeforeMult = "?";
            TotalAfterMult = total;

            if (rewardType == "Drawing Entries"){
                PrizeType = "Drawing\nEntries";
				DEntries = true;
            }else{
				PrizeType = rewardType;
            }

            // Both builders read the fields assigned above, so they must come after those
            // assignments.
            _CreateHeadingLabels();
            _CreateLabels();
            
        }


        /// <summary>
        /// A plain CCNode has no size of its own, so each heading node gets a ContentSize that
        /// SetupNode later reads.
        /// </summary>
        private void _CreateHeadingLabels(){

            float scale = 0.4f;
            CCColor3B highlightColor = new CCColor3B(19, 247, 234);

            var PrizeHeading = new CCLabel("Starting", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
            {
                Color = highlightColor
            };
            var PrizeHeadingBottom = new CCLabel("Prize", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
            {
                Color = highlightColor
            };

            PrizeHeadingLabel = new CCNode();
            PrizeHeadingLabel.Scale = scale;
            PrizeHeadingLabel.AddChild(PrizeHeading);
            PrizeHeadingLabel.AddChild(PrizeHeadingBottom);
            // The lines sit 60 unscaled units apart, which is 24 units after the 0.4 scale.
            PrizeHeading.PositionY = 30;
            PrizeHeadingBottom.PositionY = -30;


            var MultHeading = new CCLabel("Multiplier", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
            {
                Color = highlightColor
            };
            var MultHeadingBottom = new CCLabel("Value", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
            {
                Color = highlightColor
            };

            MultHeadingLabel = new CCNode();
            MultHeadingLabel.Scale = scale;
            MultHeadingLabel.Color = highlightColor;
            MultHeadingLabel.AddChild(MultHeading);
            MultHeadingLabel.AddChild(MultHeadingBottom);
            MultHeading.PositionY = 30;
            MultHeadingBottom.PositionY = -30;



            float newHeight; 
            float newWidth;

           


            //Instant win
            if (IsInstantPresent)
            {
                var InstantHeading = new CCLabel("Instant", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
                {
                    Color = highlightColor
                };
                var InstantHeadingBottom = new CCLabel("Prize", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
                {
                    Color = highlightColor
                };

                InstantHeadingLabel = new CCNode();
                InstantHeadingLabel.Scale = scale;
                InstantHeadingLabel.AddChild(InstantHeading);
                InstantHeadingLabel.AddChild(InstantHeadingBottom);
                InstantHeading.PositionY = 30;
                InstantHeadingBottom.PositionY = -30;

                // Height spans from the top label's upper edge to the bottom label's lower edge;
                // width comes from the top line alone. If the upper Y is 45 and the lower Y is
                // -45, the height is 90.
                newHeight = InstantHeading.BoundingBox.UpperRight.Y - InstantHeadingBottom.BoundingBox.LowerLeft.Y;
                newWidth = InstantHeading.BoundingBox.UpperRight.X - InstantHeading.BoundingBox.LowerLeft.X;

                InstantHeadingLabel.ContentSize = new CCSize(newWidth, newHeight);
            }

            //Total
            var TotalHeading = new CCLabel("Total", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
            {
                Color = highlightColor
            };
            var TotalHeadingBottom = new CCLabel("Prize", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont)
            {
                Color = highlightColor
            };

            TotalHeadingLabel = new CCNode();
            TotalHeadingLabel.Scale = scale;
            TotalHeadingLabel.AddChild(TotalHeading);
            TotalHeadingLabel.AddChild(TotalHeadingBottom);
            TotalHeading.PositionY = 30;
            TotalHeadingBottom.PositionY = -30;



            // Sizes for the prize, multiplier and total headings follow the same top-to-bottom
            // rule as the instant heading.
            newHeight = PrizeHeading.BoundingBox.UpperRight.Y - PrizeHeadingBottom.BoundingBox.LowerLeft.Y;
            newWidth = PrizeHeading.BoundingBox.UpperRight.X - PrizeHeading.BoundingBox.LowerLeft.X;
            PrizeHeadingLabel.ContentSize = new CCSize(newWidth, newHeight);

            newHeight = MultHeading.BoundingBox.UpperRight.Y - MultHeadingBottom.BoundingBox.LowerLeft.Y;
            newWidth = MultHeading.BoundingBox.UpperRight.X - MultHeading.BoundingBox.LowerLeft.X;
            MultHeadingLabel.ContentSize = new CCSize(newWidth, newHeight);


            newHeight = TotalHeading.BoundingBox.UpperRight.Y - TotalHeadingBottom.BoundingBox.LowerLeft.Y;
            newWidth = TotalHeading.BoundingBox.UpperRight.X - TotalHeading.BoundingBox.LowerLeft.X;
            TotalHeadingLabel.ContentSize = new CCSize(newWidth, newHeight);

        }

        /// <summary>
        /// Values are scaled to 0.55. The multiplier and total start as "?", and InstantLabel stays
        /// null when there is no instant column.
        /// </summary>
        private void _CreateLabels()
        {

            float scale = 0.55f;

            PrizeLabel = new CCLabel(Prize, "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
            PrizeLabel.Scale = scale;

            MultLabel = new CCLabel("?", "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
            MultLabel.Scale = scale;

            if (IsInstantPresent)
            {
                InstantLabel = new CCLabel(InstantWin, "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
                InstantLabel.Scale = scale;
            }

             TotalLabel = new CCLabel(TotalBeforeMult, "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
            TotalLabel.Scale = scale;
        }

        /// <summary>
        /// Adds 0.25-scaled prize-type captions, centred horizontally and raised by 0.39 of the
        /// prize column height. It relies on SetupNode having already sized the containers.
        /// </summary>
        public void addExtraLabels(){
            PrizeTypeLabel = new CCLabel(PrizeType, "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
            PrizeTypeLabel.Scale = 0.25f;
            prizeNode.AddChild(PrizeTypeLabel);
            PrizeTypeLabel.PositionX += prizeNode.ContentSize.Width / 2;
			if (DEntries)
			{
				PrizeTypeLabel.PositionY += prizeNode.ContentSize.Height*0.39f;
			}
			else{
				PrizeTypeLabel.PositionY += prizeNode.ContentSize.Height * 0.39f;
			}

            if (IsInstantPresent) {
                // The vertical offset uses prizeNode's height, so this caption sits at the same
                // height as the prize caption.
                CCLabel instantLabel = new CCLabel(PrizeType, "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
                instantLabel.Scale = 0.25f;
                instantNode.AddChild(instantLabel);
                instantLabel.PositionX += instantNode.ContentSize.Width / 2;
				if (DEntries)
				{
                    instantLabel.PositionY += prizeNode.ContentSize.Height * 0.39f;
				}
				else{
					instantLabel.PositionY += prizeNode.ContentSize.Height * 0.39f;
				}
				
            }
        }

        /// <summary>
        /// Each call builds fresh containers. instantNode is always created, but it is only filled
        /// and pushed when an instant prize is present.
        /// </summary>
        public override void Draw()
        {

            base.Draw();

            prizeNode = new CCNode();
            multNode = new CCNode();
            instantNode = new CCNode();
            totalNode = new CCNode();

            SetupNode(prizeNode, PrizeHeadingLabel, PrizeLabel);
            SetupNode(multNode, MultHeadingLabel, MultLabel);
            if (IsInstantPresent)
            {
                SetupNode(instantNode, InstantHeadingLabel, InstantLabel);
            }
            SetupNode(totalNode, TotalHeadingLabel, TotalLabel);
            // Captions come after SetupNode because they read the containers' ContentSize.
            addExtraLabels();

            
            flowLayout = new HorizontalLayout();
            flowLayout.Push(prizeNode);
            flowLayout.Push(multNode);
            if (IsInstantPresent){
                flowLayout.Push(instantNode);
            }
            flowLayout.Push(totalNode);

            // Adds 5 units of padding on each side.
            flowLayout.Padding(5, 5, 5, 5);

            // The finished row is stored in the inherited Layout property.
            Layout = flowLayout;

        }

        /// <summary>
        /// Replaces the placeholders: a multiplier of "3" becomes "3X", and the total shows
        /// TotalAfterMult. The layout is then resized and a caption is added under the total, so
        /// this needs Draw to have run; each call adds another caption.
        /// </summary>
        public void RevealMultiplier()
        {
            MultLabel.Text = Multiplier + "X";
            TotalLabel.Text = TotalAfterMult;

            ResizeNode(totalNode, TotalHeadingLabel, TotalLabel);
            flowLayout.Resize();
            // Sets the total's scale to 0.55 after the resize.
            TotalLabel.Scale = 0.55f;
            PrizeTypeLabel2 = new CCLabel(PrizeType, "opensans-extrabold.fnt", FontSize, CCLabelFormat.BitMapFont);
            //Draws the prize type beneath all
            PrizeTypeLabel2.Scale = 0.25f;
            totalNode.AddChild(PrizeTypeLabel2);
            PrizeTypeLabel2.PositionX += totalNode.ContentSize.Width / 2;
            // Copies the prize caption's height so all captions line up.
            PrizeTypeLabel2.PositionY = PrizeTypeLabel.PositionY;
        }

        /// <summary>
        /// Applies only the node's own scale, not its parents'.
        /// </summary>
        private float getScaledWidth(CCNode node){
            return node.ContentSize.Width * node.ScaleX;
        }

        private float getScaledHeight(CCNode node)
        {
            return node.ContentSize.Height * node.ScaleY;
        }

        /// <summary>
        /// Lifts the heading above the value by 1.15 of its scaled height. The container is as wide
        /// as the wider child and as tall as both scaled heights plus the gap between them.
        /// Example: with a heading height of 20, a value height of 16 and both starting at 0, the
        /// heading moves to 23 and the container height is 59. The heading then rises to 52.5, and
        /// the value to 32.45, or to 35.4 with drawing entries.
        /// </summary>
        private void SetupNode(CCNode root, CCNode headingLabel, CCLabel label){
            root.AddChild(headingLabel);
            root.AddChild(label);

            headingLabel.PositionY += headingLabel.ScaledContentSize.Height*1.15f;

            root.ContentSize = new CCSize(Math.Max(getScaledWidth(headingLabel), 
                                                   getScaledWidth(label)),
                                          getScaledHeight(headingLabel) + getScaledHeight(label) + (headingLabel.PositionY - label.PositionY));

            // Both children are shifted by half the width so they sit centred in the container.
            headingLabel.PositionX += root.ContentSize.Width/2;
            headingLabel.PositionY += root.ContentSize.Height/2;

            label.PositionX += root.ContentSize.Width/2;
            label.PositionY += root.ContentSize.Height * (DEntries?0.6f:0.55f);
        }

        private void ResizeNode(CCNode root, CCNode headingLabel, CCLabel label){
		}
    }
}
