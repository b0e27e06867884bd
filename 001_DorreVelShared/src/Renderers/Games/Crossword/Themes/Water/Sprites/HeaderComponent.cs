/*
 * Lays out the water theme's header row: a words scoreboard on the left and, after a blank spacer
 * label, one further board chosen at draw time. The bool constructor builds words, bonus-coin and
 * treasure scoreboards and records whether the treasure board should be shown. The string
 * constructor builds a bonus-lock words board and an instant-win board, and leaves the coin and
 * treasure boards null. Draw rebuilds the horizontal layout each time from whichever boards exist.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
    class HeaderComponent : UIComponent
    {
        public Scoreboard WordsScore { get; set; }

        public Scoreboard BonusCoins { get; set; }

        public Scoreboard TreasureFound { get; set; }

        public InstantWinBoard InstantWinBoard { get; set; }

        private bool _showTreasure;

        public HeaderComponent(bool showTreasure = false)
        {
            var ball = new ASprite(ThemeManager.Map("PinkCoral"), false);
            ball.Name = "PinkCoral";

            WordsScore = new Scoreboard(
                new ASprite(ThemeManager.Map("WoodPanelCommon"), false),
                ball,
                new ASprite(ThemeManager.Map("wordsLabel"), false),
                new ASprite(ThemeManager.Map("emptyScoreField"), false), 0);

            var bonus = new ASprite(ThemeManager.Map("scoreBoardCoin"), false);
            bonus.Name = "scoreBoardCoin";

            BonusCoins = new Scoreboard(
                new ASprite(ThemeManager.Map("WoodPanelCommon"), false),
                bonus,
                new ASprite(ThemeManager.Map("bonusCoinsLabel"), false),
                new ASprite(ThemeManager.Map("emptyScoreField"), false), 0);

            var treasure = new ASprite(ThemeManager.Map("TreasureChest"), false);
            treasure.Name = "TreasureChest";
            TreasureFound = new Scoreboard(
                new ASprite(ThemeManager.Map("WoodPanelCommon"), false),
                treasure,
                new ASprite(ThemeManager.Map("treasureWordLabel"), false),
                new ASprite(ThemeManager.Map("emptyScoreField"), false),
                new ASprite(ThemeManager.Map("LockedIcon"), false),
                new ASprite(ThemeManager.Map("UnlockedIcon"), false));

            BonusCoins.DecorationRight();
            // Decoration placement is set once at construction. The treasure board takes lock and
            // unlock icon sprites where the other boards take a trailing 0.
            TreasureFound.SetTreasureDecorationPosition();

            _showTreasure = showTreasure;
        }


        /// <summary>
        /// Instant-win variant: BonusCoins and TreasureFound stay null and _showTreasure stays
        /// false, so Draw reaches the InstantWinBoard branch.
        /// </summary>
        public HeaderComponent(string InstantWinString)
        {
            var InstantWinPinkCoral = new ASprite(ThemeManager.Map("PinkCoral"), false);
            InstantWinPinkCoral.Name = "PinkCoral";

            WordsScore = new ScoreboardBonus(
                new ASprite(ThemeManager.Map("WoodPanelCommon"), false),
                InstantWinPinkCoral,
                new ASprite(ThemeManager.Map("wordsLabel"), false),
                new ASprite(ThemeManager.Map("emptyScoreField"), false), 0,
                new ASprite(ThemeManager.Map("BonusLocked"), false));
            InstantWinBoard = new InstantWinBoard(InstantWinString);
        }

        public override void Draw()
        {
            base.Draw();

            var horizontal = new HorizontalLayout();

            horizontal.Push(WordsScore);
            // The priority is treasure, then bonus coins, then instant win. With the bool
            // constructor BonusCoins is never null, so the instant-win branch is reached only
            // through the string constructor. The space-filled labels act as horizontal gaps, and
            // the one before the instant-win board is narrower.
            if (_showTreasure)
            {
                horizontal.Push(new CCLabel("                     ", "Arial", 20f, CCLabelFormat.SystemFont));
                horizontal.Push(TreasureFound);
            } else if(BonusCoins != null)
            {
                horizontal.Push(new CCLabel("                     ", "Arial", 20f, CCLabelFormat.SystemFont));
                horizontal.Push(BonusCoins);
            } else if( InstantWinBoard != null)
            {
                horizontal.Push(new CCLabel("   ", "Arial", 20f, CCLabelFormat.SystemFont));
                horizontal.Push(InstantWinBoard);
            }
            Layout = horizontal;
        }
    }
}
