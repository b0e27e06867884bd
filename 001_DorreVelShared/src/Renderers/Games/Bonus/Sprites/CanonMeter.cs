/*
 * Draws a horizontal meter: an empty bar with a full bar on top, clipped to zero width. Each
 * ProgressMeter step widens the visible full bar and slides it along with an exponential ease-out.
 * Once the last of six positions is reached, the next call rebuilds both bars empty at position 0.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Bonus.Sprites
{
    public class CanonMeter : ASprite
	{
        ASprite _EmptyMeter;
        ASprite _FullMeter;
        /// <summary>
        /// Maps positions 0 to 5 to x values 50 to 300 in steps of 50.
        /// </summary>
        System.Collections.Generic.IDictionary<int, float> _Positions;
        public int CurrentPos { get; set; }

        public CanonMeter()
		{
            InitPositions();
            InitSprites();
		}

        void InitPositions()
        {
            _Positions = new System.Collections.Generic.Dictionary<int, float>
            {
                { 0, 50.0f },
                { 1, 100.0f },
                { 2, 150.0f },
                { 3, 200.0f },
                { 4, 250.0f },
                { 5, 300.0f },
            };

            this.CurrentPos = 0;
        }

		public void InitSprites()
		{
            _EmptyMeter = new ASprite("bonus/meter/empty", false);
            _FullMeter = new ASprite("bonus/meter/full", false);

            this.AddChild(_EmptyMeter);
            this.AddChild(_FullMeter);

            // Saves the full bar's texture rect before it is clipped to zero width. The original
            // width sets the leftward shift below, which is half the full width.
            var fullMeterMinX = _FullMeter.TextureRectInPixels.MinX;
            var fullMeterMinY = _FullMeter.TextureRectInPixels.MinY;
            var fullMeterMaxX = _FullMeter.TextureRectInPixels.MaxX;
            var fullMeterMaxY = _FullMeter.TextureRectInPixels.MaxY;

            _EmptyMeter.AnchorPoint = CCPoint.AnchorMiddleLeft;
            _FullMeter.AnchorPoint = CCPoint.AnchorMiddleLeft;

            _FullMeter.TextureRectInPixels = new CCRect(
                fullMeterMinX,
                fullMeterMinY,
                0,
                (fullMeterMaxY - fullMeterMinY)
            );

            _FullMeter.PositionX -= (fullMeterMaxX - fullMeterMinX) / 2;
            this.ContentSize = _EmptyMeter.ContentSize;
		}

        public void ResetMeter()
        {
            // The previous bars go, so the fresh empty meter is the only one shown.
            RemoveAllChildren();
            InitPositions();
            InitSprites();
        }

        public void ProgressMeter()
        {
            // Steps stop at index 5, one less than the count of six positions. A call at 5 resets
            // instead of stepping.
            if (this.CurrentPos < _Positions.Count - 1)
            {
                this.CurrentPos++;
                // With this table the step is always 50, e.g. position 3 gives 200 - 150.
                this.RunProgressActions(.25f, _Positions[this.CurrentPos] - (this.CurrentPos * 50));
            }
            else
            {
                this.ResetMeter();
            }
        }

        CCFiniteTimeAction GetMeterAction(float duration, float deltaX)
        {
            // Grows the clip by deltaX while moving the bar by half of deltaX, both over the same
            // duration.
            return this.GetEasedAction(new CCSpawn(
                new CCClipSprite(duration, deltaX),
                new CCMoveBy(duration, new CCPoint(deltaX / 2.0f, 0.0f))
            ));
        }

        void RunProgressActions(float duration, float deltaX)
        {
            // Running on the next scheduler tick and stopping earlier actions first keeps a quick
            // second call from overlapping one that has not finished.
            this.ScheduleOnce((arg) =>
            {
                this.StopProgressActions();
                _FullMeter.RunAction(GetMeterAction(duration, deltaX));
            }, 0.0f);
        }

        void StopProgressActions()
        {
            _FullMeter.StopAllActions();
        }

        CCFiniteTimeAction GetEasedAction(CCFiniteTimeAction action)
        {
            return new CCEaseExponentialOut(action);
        }
    }
}
