/*
 * Builds a small decorative strip with a coin sprite and a starfish sprite at half scale, side by
 * side. Each Draw rebuilds the horizontal layout, and a resize hook moves the whole strip
 * sideways.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
    class ButtonDecorations : UIComponent
    {

        protected ASprite _Coins { get; set; }

        protected ASprite _Fish { get; set; }

        public ButtonDecorations()
        {
            _Coins = new ASprite(ThemeManager.Map("BaseCoins"), false);
            _Coins.fixSpriteTransparencyIssue();
            _Fish = new ASprite(ThemeManager.Map("BlueStarfish"), false);
            _Fish.fixSpriteTransparencyIssue();
            _Coins.Scale = 0.5f;
            _Fish.Scale = 0.5f;
        }

        public override void Draw()
        {
            base.Draw();

            var horizontal = new HorizontalLayout();
            horizontal.Push(_Coins);
            horizontal.Push(_Fish);
            // Runs after both sprites are pushed, so the layout has already set the starfish
            // position; this adds half the coins' scaled width on top of it as extra horizontal
            // offset.
            _Fish.PositionX = _Fish.PositionX + (_Coins.ScaledContentSize.Width / 2);
            Layout = horizontal;
        }

        public void onAfterContainerResize(VerticalLayout layout)
        {
            // Adds half the side margin plus half this component's scaled width to the current X.
            // For example, FullWidth 1080, Width 960 and a scaled width of 200 give +60 +100 =
            // +160. Each call adds again, so the offset accumulates on every resize.
            PositionX = PositionX + ((float)(ScreenConfig.FullWidth - ScreenConfig.Width) / 2f + (ContentSize.Width * ScaleX / 2));
        }




    }
}
