/*
 * Button sprite that carries a CCLabel scaled by 2.25 and centred on its content area.
 * AlignInnerObjects recomputes that centre from the current ContentSize.
 */
using DorreVel.Shared.Renderers.Layouts;
using CocosSharp;

namespace DorreVel.Shared.Renderers.Sprites
{
	public class LabelButton : ButtonSprite
	{
		public CCLabel _ContentLabel { get; set; }

		public LabelButton (CCLabel content, string frameName) : base (frameName) {
			_ContentLabel = content;
			_ContentLabel.Scale = 2.25f;
			AddChild(_ContentLabel);
			AlignInnerObjects();
		}

		public void AlignInnerObjects () {
			_ContentLabel.PositionY = ContentSize.Height / 2;
			_ContentLabel.PositionX = ContentSize.Width / 2;
		}

		public void resize()
		{
		}
	}
}
