/*
 * Static layout and animation constants for the crossword screens.
 */
namespace DorreVel.Shared.Renderers.Games.Crossword
{
    public static class GameConstants
    {
        public const int gCallTileSize = 5;
        public const int gScreenWidth = 10;
        /// <summary>
        /// Computed from gScreenWidth when the class initialises, 10 × 2.5 = 25.0, so it follows
        /// any change to gScreenWidth.
        /// </summary>
        public static readonly double ContentSpacing = gScreenWidth * 2.5;


        public const int gCallLetterRevealAnimLength = 5;
        public const int gGridLetterRevealEffectZOrder = 5;
        public const int gGridLetterRevealEffectOpacity = 5;
        public const int gGridLetterRows = 5;
        public const int gGridLetterRevealAnimDuration = 5;
        public const int gCallLetterCoverRevealScale = 5;
        public const int tileScale = 2;

    }
}
