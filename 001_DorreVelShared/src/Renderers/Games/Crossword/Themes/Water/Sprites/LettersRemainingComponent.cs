/*
 * Shows how many letters remain as a number over a half-scale countdown box. The count can be set
 * directly, decremented under a lock so it never drops below zero, or replaced through
 * UpdateLabel. Draw places the label in a horizontal layout, then offsets it by amounts based on
 * the background's size.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
    class LettersRemainingComponent : UIComponent
    {
        protected CCLabel _Label { get; set; }

        protected int _Count { get; set; }

        public SpriteLayer Layer { get; set; }

        public int Count
        {
            get { return _Count; }
            // Setting Count and Decrement pad to two digits (e.g. 7 becomes "07"), but
            // UpdateLabel does not pad.
            set
            {
                _Count = value;
                _Label.Text = _Count.ToString("D2");
            }
        }


        private object safetyLock = new object();

        public LettersRemainingComponent() : base()
        {
            Layer = new SpriteLayer();
            _Count = 0;

            Background = new ASprite(ThemeManager.Map("CountdownLabelBox"), false);
            Background.Scale = 0.5f;
            // Starts as an unpadded "0". The int constructor then sets Count, which rewrites the
            // label padded.
            _Label = new CCLabel(_Count.ToString(), "Arial", 20f, CCLabelFormat.SystemFont);
            _Label.Scale = 1.5f;

            _Label.Color = AppConfig.LettersRemainingLabelColor;

        }

        /// <summary>
        /// At zero nothing changes, so repeated calls stop at 00. For example, 1 becomes 00 and
        /// then stays there.
        /// </summary>
        public void Decrement()
        {
            lock (safetyLock)
            {
                if (_Count > 0)
                {
                    _Count--;
                    _Label.Text = _Count.ToString("D2");
                }
            }
        }

        public LettersRemainingComponent(int count) : this()
        {
            Count = count;
        }


        public void UpdateLabel(int newCount)
        {
            _Count = newCount;
            _Label.Text = _Count.ToString();
        }
        public override void Draw()
        {
            base.Draw();

            var horizontal = new HorizontalLayout();
            horizontal.Push(_Label);
            Layout = horizontal;
            // The offsets are 1.5 times the background's scaled width in X and its full scaled
            // height in Y, added after the layout placement. For example, a 100×40 scaled box
            // moves the label 150 and 40.
            _Label.PositionX = _Label.PositionX + (Background.ScaledContentSize.Width / 2 * 3);
            _Label.PositionY = _Label.PositionY + (Background.ScaledContentSize.Height);
        }
    }
}
