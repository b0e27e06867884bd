/*
 * Provides the water-themed presentation for the crossword game scene, covering its art, layout,
 * animations, dialogs and end-of-game flow. The constructor registers image names for sprite keys
 * and tints the scene. It then fixes a price point that selects the variant: bonus coins at 3 and
 * 5, multiplier gems and a meter at 5, treasure letters at 10, and a bonus-word header with an
 * instant-win board at 20. Game and animation events arrive through the on... handlers; the theme
 * subscribes itself to the animations it creates, so the matching onAnimationStart and
 * onAnimationFinish overloads react to them. When the last grid letter is found, runEndSequence
 * waits for word reveals, fades the grid and shows a continue button, and endGame then shows
 * either a bonus dialog or an end-of-game dialog. The handlers share OpenDialog,
 * RevealButtonPressed, BonusRound and WordReveals, so the order of events changes what the end
 * screens show.
 */
namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water
{
    using System;
    using System.Collections.Generic;
    using Animations;
    using Crossword.Sprites;
    using Games;
    using Games.Animations;
    using Games.Bonus;
    using Games.Crossword.Animations;
    using Helpers;
    using Layouts;
    using DorreVel.Shared.Renderers.Animations;
    using DorreVel.Shared.Renderers.Sprites;
    using DorreVel.Shared.Renderers.Themes;
    using SOLRANEX.Forms;
    using SOLRANEX.Games.Crossword;
    using SOLRANEX.Games.Grid;
    using SOLRANEX.Games.Monitor;
    using Sprites;
    using Themes;
    using BonusGameScene = Games.Bonus.GameScene;
    using CallLetterReveal = Animations.CallLetterReveal;
    using GridLetterReveal = Animations.GridLetterReveal;
    using Hint = Animations.Hint;
    using NegativeFeedback = Animations.NegativeFeedback;

    /// <summary>
    /// Registered with the base GameTheme under the theme name "water"; every handler below reads
    /// the scene held by the base class through Scene.
    /// </summary>
    internal class WaterTheme : GameTheme
    {
        /// <summary>
        /// Set by onBeforeComponentLayout(CrosswordComponent); stays null until then. Later it is
        /// used for hint purging, the call-letter count, auto mode and the end-of-game dialogs.
        /// </summary>
        private CrosswordComponent CrosswordComponent;
        /// <summary>
        /// Created and drawn during the crossword layout. Hint, reveal and menu handlers and the
        /// continue button all go through it, so they depend on that layout having run first.
        /// </summary>
        private Sprites.MenuComponent MenuComponent;
        private UIComponent CallComponent;
        private UIComponent GridComponent;
        /// <summary>
        /// Built during layout, and its constructor argument depends on the price point. It holds
        /// the BonusCoins, WordsScore and TreasureFound scoreboards and, at price 20, the
        /// InstantWinBoard that other handlers update.
        /// </summary>
        private Sprites.HeaderComponent HeaderComponent;
        /// <summary>
        /// Seeded from CalculateLettersToFind(true) during layout. Its Count reaching zero is what
        /// starts the end sequence, and a Count of 1 stops hints.
        /// </summary>
        private LettersRemainingComponent LettersRemainingComponent;
        private UIComponent DecorationsComponent;
        /// <summary>
        /// Only created when the price point is 5. Multiplier gems fly toward its _Fish sprite, and
        /// each finished GemAnimation advances the meter one step.
        /// </summary>
        private MultiplierMeterComponent _MultMeter;
        /// <summary>
        /// The most recent hint animation. Any call or grid letter reveal that starts while it is
        /// running finishes it.
        /// </summary>
        private Hint GameHint;

        /// <summary>
        /// True once the player confirms Reveal All. It blocks new hints, re-pauses the buttons
        /// after the menu closes, and is passed to Scene.UpdateGame and to the bonus scene as
        /// Skipped.
        /// </summary>
        public bool RevealButtonPressed;
        /// <summary>
        /// Copied from Scene.PricePoint, with 0 replaced by 5. Most branches compare against 3, 5,
        /// 10 or 20 to pick the game variant.
        /// </summary>
        public int _PricePoint;
        /// <summary>
        /// Set when a treasure word completes, when the third word is found at price 20, or in
        /// endGame when the game message carries a multiplier other than "1". endGame shows the
        /// bonus dialog only when it is true.
        /// </summary>
        public bool BonusRound;
        /// <summary>
        /// Set together with the instant-win flash once all six instant-win board letters have been
        /// revealed.
        /// </summary>
        public bool InstantWin;
        /// <summary>
        /// Guards the end sequence so it is scheduled once. Without it, every grid reveal that
        /// finishes while Count is zero would schedule another run.
        /// </summary>
        public bool EndSequenceComplete;

        /// <summary>
        /// Groups of word-reveal animations. Each inner list holds reveals that share grid letters,
        /// in play order. A new overlapping word is queued after the last match found, and
        /// runEndSequence scans these groups to decide what to wait for.
        /// </summary>
        private List<List<IAnimation>> WordReveals;

        private IAnimation
            Seaweed,
            Fish;

        /// <summary>
        /// Collects one GridLetterDrop per grid letter so that all drops start together when the
        /// scene is entered.
        /// </summary>
        private MultiAnimation
            GridLetterDrops = new MultiAnimation();

        /// <summary>
        /// Sparkle animations started on treasure letters at price 10. _FadeGrid drops the entries
        /// for letters in revealed words and detaches the sparkles still left in the list.
        /// </summary>
        public List<TreasureLetterSparkle> _TreasureLetterAnimations = new List<TreasureLetterSparkle>();

        /// <summary>
        /// Copied from the scene on entry; it decides whether the tracking prefix starts with the
        /// prize or the fun mode.
        /// </summary>
        private bool IsPrizeGame;

        /// <summary>
        /// The dialog currently on screen, or null. The back button closes it, and each dialog's
        /// close paths set it back to null.
        /// </summary>
        public GameDialog OpenDialog;

        /// <summary>
        /// Built in onAfterSceneEnter as mode plus variant name, then given a trailing "::". The
        /// Reveal All confirmation appends "REVEAL" to it when tracking.
        /// </summary>
        private string FlurryLegacyPrefix = "";

        public WaterTheme(AGameScene scene) : base(scene, "water")
        {
            // Created before any word reveal so onCrosswordGridWordReveal can add groups without a
            // null check on the outer list.
            WordReveals = new List<List<IAnimation>>();

            #region "Map"
            // Maps the logical sprite keys used in this theme, such as those passed to ASprite,
            // SetSpriteFrame and ThemeManager.Map, to image files. Letter keys are built by
            // appending an uppercase character to a prefix, so every prefix needs A to Z.
            Mapper.Add(new Dictionary<String, String>()
            {
                //Call Letters
                {"crossword/letter/call/A", "A-Call.png"},
                {"crossword/letter/call/B", "B-Call.png"},
                {"crossword/letter/call/C", "C-Call.png"},
                {"crossword/letter/call/D", "D-Call.png"},
                {"crossword/letter/call/E", "E-Call.png"},
                {"crossword/letter/call/F", "F-Call.png"},
                {"crossword/letter/call/G", "G-Call.png"},
                {"crossword/letter/call/H", "H-Call.png"},
                {"crossword/letter/call/I", "I-Call.png"},
                {"crossword/letter/call/J", "J-Call.png"},
                {"crossword/letter/call/K", "K-Call.png"},
                {"crossword/letter/call/L", "L-Call.png"},
                {"crossword/letter/call/M", "M-Call.png"},
                {"crossword/letter/call/N", "N-Call.png"},
                {"crossword/letter/call/O", "O-Call.png"},
                {"crossword/letter/call/P", "P-Call.png"},
                {"crossword/letter/call/Q", "Q-Call.png"},
                {"crossword/letter/call/R", "R-Call.png"},
                {"crossword/letter/call/S", "S-Call.png"},
                {"crossword/letter/call/T", "T-Call.png"},
                {"crossword/letter/call/U", "U-Call.png"},
                {"crossword/letter/call/V", "V-Call.png"},
                {"crossword/letter/call/W", "W-Call.png"},
                {"crossword/letter/call/X", "X-Call.png"},
                {"crossword/letter/call/Y", "Y-Call.png"},
                {"crossword/letter/call/Z", "Z-Call.png"},

                //Call Grid
                {"crossword/call/tile/uncovered", ""},
                {"crossword/call/tile/covered", "Starfish.png"},
                {"crossword/call/tile/hint", "callletter-hint-indicator-water.png"},
                {"crossword/call/background", "Call Letters.png"},

                {"crossword/tile/uncovered", "Call-Letters_uncovered.png"},

                // Game Grid
                {"crossword/background", ""},
                {"crossword/hint", "grid-hint-indicator-water.png"},

                //Menu
                {"crossword/revealButton", "button-reveal-all.png"},
                {"crossword/hintButton", "button-hint.png"},
                {"crossword/blankButton", "button-blank.png"},
                {"crossword/labelGradient", "LabelGradient.png"},
                {"CountdownLabelBox", "Letter_Countdown_Label_Box.png"},

                //Bonus Grid Covered Letters
                {"crossword/letter/Bonus/Covered/A", "A-Covered.png"},
                {"crossword/letter/Bonus/Covered/B", "B-Covered.png"},
                {"crossword/letter/Bonus/Covered/C", "C-Covered.png"},
                {"crossword/letter/Bonus/Covered/D", "D-Covered.png"},
                {"crossword/letter/Bonus/Covered/E", "E-Covered.png"},
                {"crossword/letter/Bonus/Covered/F", "F-Covered.png"},
                {"crossword/letter/Bonus/Covered/G", "G-Covered.png"},
                {"crossword/letter/Bonus/Covered/H", "H-Covered.png"},
                {"crossword/letter/Bonus/Covered/I", "I-Covered.png"},
                {"crossword/letter/Bonus/Covered/J", "J-Covered.png"},
                {"crossword/letter/Bonus/Covered/K", "K-Covered.png"},
                {"crossword/letter/Bonus/Covered/L", "L-Covered.png"},
                {"crossword/letter/Bonus/Covered/M", "M-Covered.png"},
                {"crossword/letter/Bonus/Covered/N", "N-Covered.png"},
                {"crossword/letter/Bonus/Covered/O", "O-Covered.png"},
                {"crossword/letter/Bonus/Covered/P", "P-Covered.png"},
                {"crossword/letter/Bonus/Covered/Q", "Q-Covered.png"},
                {"crossword/letter/Bonus/Covered/R", "R-Covered.png"},
                {"crossword/letter/Bonus/Covered/S", "S-Covered.png"},
                {"crossword/letter/Bonus/Covered/T", "T-Covered.png"},
                {"crossword/letter/Bonus/Covered/U", "U-Covered.png"},
                {"crossword/letter/Bonus/Covered/V", "V-Covered.png"},
                {"crossword/letter/Bonus/Covered/W", "W-Covered.png"},
                {"crossword/letter/Bonus/Covered/X", "X-Covered.png"},
                {"crossword/letter/Bonus/Covered/Y", "Y-Covered.png"},
                {"crossword/letter/Bonus/Covered/Z", "Z-Covered.png"},

                //Bonus Grid Uncovered Letters
                {"crossword/letter/Bonus/A", "A-Uncovered.png"},
                {"crossword/letter/Bonus/B", "B-Uncovered.png"},
                {"crossword/letter/Bonus/C", "C-Uncovered.png"},
                {"crossword/letter/Bonus/D", "D-Uncovered.png"},
                {"crossword/letter/Bonus/E", "E-Uncovered.png"},
                {"crossword/letter/Bonus/F", "F-Uncovered.png"},
                {"crossword/letter/Bonus/G", "G-Uncovered.png"},
                {"crossword/letter/Bonus/H", "H-Uncovered.png"},
                {"crossword/letter/Bonus/I", "I-Uncovered.png"},
                {"crossword/letter/Bonus/J", "J-Uncovered.png"},
                {"crossword/letter/Bonus/K", "K-Uncovered.png"},
                {"crossword/letter/Bonus/L", "L-Uncovered.png"},
                {"crossword/letter/Bonus/M", "M-Uncovered.png"},
                {"crossword/letter/Bonus/N", "N-Uncovered.png"},
                {"crossword/letter/Bonus/O", "O-Uncovered.png"},
                {"crossword/letter/Bonus/P", "P-Uncovered.png"},
                {"crossword/letter/Bonus/Q", "Q-Uncovered.png"},
                {"crossword/letter/Bonus/R", "R-Uncovered.png"},
                {"crossword/letter/Bonus/S", "S-Uncovered.png"},
                {"crossword/letter/Bonus/T", "T-Uncovered.png"},
                {"crossword/letter/Bonus/U", "U-Uncovered.png"},
                {"crossword/letter/Bonus/V", "V-Uncovered.png"},
                {"crossword/letter/Bonus/W", "W-Uncovered.png"},
                {"crossword/letter/Bonus/X", "X-Uncovered.png"},
                {"crossword/letter/Bonus/Y", "Y-Uncovered.png"},
                {"crossword/letter/Bonus/Z", "Z-Uncovered.png"},

                //Treasure Labels
                {"crossword/letter/Treasure/Covered/A", "Treasure-A-Covered.png"},
                {"crossword/letter/Treasure/Covered/B", "Treasure-B-Covered.png"},
                {"crossword/letter/Treasure/Covered/C", "Treasure-C-Covered.png"},
                {"crossword/letter/Treasure/Covered/D", "Treasure-D-Covered.png"},
                {"crossword/letter/Treasure/Covered/E", "Treasure-E-Covered.png"},
                {"crossword/letter/Treasure/Covered/F", "Treasure-F-Covered.png"},
                {"crossword/letter/Treasure/Covered/G", "Treasure-G-Covered.png"},
                {"crossword/letter/Treasure/Covered/H", "Treasure-H-Covered.png"},
                {"crossword/letter/Treasure/Covered/I", "Treasure-I-Covered.png"},
                {"crossword/letter/Treasure/Covered/J", "Treasure-J-Covered.png"},
                {"crossword/letter/Treasure/Covered/K", "Treasure-K-Covered.png"},
                {"crossword/letter/Treasure/Covered/L", "Treasure-L-Covered.png"},
                {"crossword/letter/Treasure/Covered/M", "Treasure-M-Covered.png"},
                {"crossword/letter/Treasure/Covered/N", "Treasure-N-Covered.png"},
                {"crossword/letter/Treasure/Covered/O", "Treasure-O-Covered.png"},
                {"crossword/letter/Treasure/Covered/P", "Treasure-P-Covered.png"},
                {"crossword/letter/Treasure/Covered/Q", "Treasure-Q-Covered.png"},
                {"crossword/letter/Treasure/Covered/R", "Treasure-R-Covered.png"},
                {"crossword/letter/Treasure/Covered/S", "Treasure-S-Covered.png"},
                {"crossword/letter/Treasure/Covered/T", "Treasure-T-Covered.png"},
                {"crossword/letter/Treasure/Covered/U", "Treasure-U-Covered.png"},
                {"crossword/letter/Treasure/Covered/V", "Treasure-V-Covered.png"},
                {"crossword/letter/Treasure/Covered/W", "Treasure-W-Covered.png"},
                {"crossword/letter/Treasure/Covered/X", "Treasure-X-Covered.png"},
                {"crossword/letter/Treasure/Covered/Y", "Treasure-Y-Covered.png"},
                {"crossword/letter/Treasure/Covered/Z", "Treasure-Z-Covered.png"},

                {"crossword/letter/Treasure/A", "Treasure-A-Uncovered.png"},
                {"crossword/letter/Treasure/B", "Treasure-B-Uncovered.png"},
                {"crossword/letter/Treasure/C", "Treasure-C-Uncovered.png"},
                {"crossword/letter/Treasure/D", "Treasure-D-Uncovered.png"},
                {"crossword/letter/Treasure/E", "Treasure-E-Uncovered.png"},
                {"crossword/letter/Treasure/F", "Treasure-F-Uncovered.png"},
                {"crossword/letter/Treasure/G", "Treasure-G-Uncovered.png"},
                {"crossword/letter/Treasure/H", "Treasure-H-Uncovered.png"},
                {"crossword/letter/Treasure/I", "Treasure-I-Uncovered.png"},
                {"crossword/letter/Treasure/J", "Treasure-J-Uncovered.png"},
                {"crossword/letter/Treasure/K", "Treasure-K-Uncovered.png"},
                {"crossword/letter/Treasure/L", "Treasure-L-Uncovered.png"},
                {"crossword/letter/Treasure/M", "Treasure-M-Uncovered.png"},
                {"crossword/letter/Treasure/N", "Treasure-N-Uncovered.png"},
                {"crossword/letter/Treasure/O", "Treasure-O-Uncovered.png"},
                {"crossword/letter/Treasure/P", "Treasure-P-Uncovered.png"},
                {"crossword/letter/Treasure/Q", "Treasure-Q-Uncovered.png"},
                {"crossword/letter/Treasure/R", "Treasure-R-Uncovered.png"},
                {"crossword/letter/Treasure/S", "Treasure-S-Uncovered.png"},
                {"crossword/letter/Treasure/T", "Treasure-T-Uncovered.png"},
                {"crossword/letter/Treasure/U", "Treasure-U-Uncovered.png"},
                {"crossword/letter/Treasure/V", "Treasure-V-Uncovered.png"},
                {"crossword/letter/Treasure/W", "Treasure-W-Uncovered.png"},
                {"crossword/letter/Treasure/X", "Treasure-X-Uncovered.png"},
                {"crossword/letter/Treasure/Y", "Treasure-Y-Uncovered.png"},
                {"crossword/letter/Treasure/Z", "Treasure-Z-Uncovered.png"},

                //Grid Covered Letters
                {"crossword/letter/A", "Def_ACovered.png"},
                {"crossword/letter/B", "Def_BCovered.png"},
                {"crossword/letter/C", "Def_CCovered.png"},
                {"crossword/letter/D", "Def_DCovered.png"},
                {"crossword/letter/E", "Def_ECovered.png"},
                {"crossword/letter/F", "Def_FCovered.png"},
                {"crossword/letter/G", "Def_GCovered.png"},
                {"crossword/letter/H", "Def_HCovered.png"},
                {"crossword/letter/I", "Def_ICovered.png"},
                {"crossword/letter/J", "Def_JCovered.png"},
                {"crossword/letter/K", "Def_KCovered.png"},
                {"crossword/letter/L", "Def_LCovered.png"},
                {"crossword/letter/M", "Def_MCovered.png"},
                {"crossword/letter/N", "Def_NCovered.png"},
                {"crossword/letter/O", "Def_OCovered.png"},
                {"crossword/letter/P", "Def_PCovered.png"},
                {"crossword/letter/Q", "Def_QCovered.png"},
                {"crossword/letter/R", "Def_RCovered.png"},
                {"crossword/letter/S", "Def_SCovered.png"},
                {"crossword/letter/T", "Def_TCovered.png"},
                {"crossword/letter/U", "Def_UCovered.png"},
                {"crossword/letter/V", "Def_VCovered.png"},
                {"crossword/letter/W", "Def_WCovered.png"},
                {"crossword/letter/X", "Def_XCovered.png"},
                {"crossword/letter/Y", "Def_YCovered.png"},
                {"crossword/letter/Z", "Def_ZCovered.png"},

                //Grid Uncovered Letters
                {"crossword/letter/latex/A", "Def_AUncovered.png"},
                {"crossword/letter/latex/B", "Def_BUncovered.png"},
                {"crossword/letter/latex/C", "Def_CUncovered.png"},
                {"crossword/letter/latex/D", "Def_DUncovered.png"},
                {"crossword/letter/latex/E", "Def_EUncovered.png"},
                {"crossword/letter/latex/F", "Def_FUncovered.png"},
                {"crossword/letter/latex/G", "Def_GUncovered.png"},
                {"crossword/letter/latex/H", "Def_HUncovered.png"},
                {"crossword/letter/latex/I", "Def_IUncovered.png"},
                {"crossword/letter/latex/J", "Def_JUncovered.png"},
                {"crossword/letter/latex/K", "Def_KUncovered.png"},
                {"crossword/letter/latex/L", "Def_LUncovered.png"},
                {"crossword/letter/latex/M", "Def_MUncovered.png"},
                {"crossword/letter/latex/N", "Def_NUncovered.png"},
                {"crossword/letter/latex/O", "Def_OUncovered.png"},
                {"crossword/letter/latex/P", "Def_PUncovered.png"},
                {"crossword/letter/latex/Q", "Def_QUncovered.png"},
                {"crossword/letter/latex/R", "Def_RUncovered.png"},
                {"crossword/letter/latex/S", "Def_SUncovered.png"},
                {"crossword/letter/latex/T", "Def_TUncovered.png"},
                {"crossword/letter/latex/U", "Def_UUncovered.png"},
                {"crossword/letter/latex/V", "Def_VUncovered.png"},
                {"crossword/letter/latex/W", "Def_WUncovered.png"},
                {"crossword/letter/latex/X", "Def_XUncovered.png"},
                {"crossword/letter/latex/Y", "Def_YUncovered.png"},
                {"crossword/letter/latex/Z", "Def_ZUncovered.png"},

                //Grid
                {"crossword/grid/tile/background", "Tranparent_Game_Tile.png"},
                {"crossword/grid/tile/covered", "Bubble.png"},
                {"crossword/grid/tile/uncovered", "Green-Base.png"},
                {"crossword/grid/tile/matched", "Green-Base.png"},
                {"crossword/grid/tile/hint", "grid-hint-indicator-water.png"},
                {"crossword/grid/tile/blank", "Tranparent_Game_Tile.png"},
                {"crossword/grid/tile/effect/match", "gridLetterWordRevealEffect.png"},
                {"crossword/grid/treasure/tile/uncovered", "Treasure-Base.png"},

                //Bonus Coins
                {"Base", "Base.png"},
                {"BlueStarfish", "Blue_Starfish.png"},
                {"crossword/grid/tile/bonus", "Coin.png"},
                {"BaseCoins", "Coins.png"},

                //Buttons
                {"GreenButton", "Button_Green_Menu_Up.png"},
                {"GreenButton/Down", "Button_Green_Menu_Down.png"},
                {"OrangeButton", "Button_Orange_Up.png"},
                {"OrangeButton/Down", "Button_Orange_Down.png"},
                {"PurpleButton", "Button_Purple_Up.png"},
                {"PurpleButton/Down", "Button_Purple_Down.png"},

                {"BlankButton", "sunken_button_blank.png"},
                {"BlankButtonPressed", "sunken_button_blank_pressed.png"},
                {"DialogCloseButton", "dialog_close_button.png"},

                {"PurpleButton/Large", "Button_Purple_Up_Large.png"},
                {"PurpleButton/Large/Down", "Button_Purple_Down_Large.png"},

                {"BonusLocked", "Locked.png"},
                {"BonusUnlocked", "Unlocked.png"},

                {"WoodPanelCommon", "Wood Panel common.png"},
                {"emptyScoreField", "Field long.png"},
                {"PinkCoral", "Pink Coral.png"},
                {"TreasureChest", "Treasure Chest.png"},
                {"scoreBoardCoin", "Coin Scoreboard.png"},

                {"wordsLabel", "WORDS .png"},
                {"bonusCoinsLabel", "BONUS COINS.png"},
                {"treasureWordLabel", "TREASURE WORD.png"},
                {"UnlockedIcon", "TW Unlocked.png"},
                {"LockedIcon", "TW Locked.png"},

                {"dialog/sunkentreasure/top", "sunken_dialog_top.png"},
                {"dialog/sunkentreasure/bottom", "sunken_dialog_bottom.png"},
                {"dialog/sunkentreasure/middle", "sunken_dialog_middle.png"},
                {"dialog/close_button", "sunken_dialog_close_button.png"},

                {"dialog/big_button", "BIG_sunken_button_blank.png"},
                {"dialog/big_button/pressed", "BIG_sunken_button_blank_pressed.png"},

                {"ReturnHome", "ReturnHome.png"},
                {"PlayNew", "PlayNew.png"},
                {"PlayNext", "PlayNext.png"},
                {"ReturnHome_u", "ReturnHome_u.png"},
                {"PlayNew_u", "PlayNew_u.png"},
                {"PlayNext_u", "PlayNext_u.png"},

                {"bubblepopFrame0", "Bubble Pop_00060.png"},
                {"bubblepopFrame1", "Bubble Pop_00061.png"},
                {"bubblepopFrame2", "Bubble Pop_00062.png"},
                {"bubblepopFrame3", "Bubble Pop_00063.png"},
                {"bubblepopFrame4", "Bubble Pop_00064.png"},
                {"bubblepopFrame5", "Bubble Pop_00065.png"},
                {"bubblepopFrame6", "Bubble Pop_00066.png"},
                {"bubblepopFrame7", "Bubble Pop_00067.png"},
                {"bubblepopFrame8", "Bubble Pop_00068.png"},
                {"bubblepopFrame9", "Bubble Pop_00069.png"},
                {"bubblepopFrame10", "Bubble Pop_00070.png"},
                {"bubblepopFrame11", "Bubble Pop_00071.png"},
                {"bubblepopFrame12", "Bubble Pop_00072.png"},
                {"bubblepopFrame13", "Bubble Pop_00073.png"},
                {"bubblepopFrame14", "Bubble Pop_00074.png"},
                {"bubblepopFrame15", "Bubble Pop_00075.png"},
                {"bubblepopFrame16", "Bubble Pop_00076.png"},
                {"bubblepopFrame17", "Bubble Pop_00077.png"},
                {"bubblepopFrame18", "Bubble Pop_00078.png"},
                {"bubblepopFrame19", "Bubble Pop_00079.png"},

                {"crossword/grid/treasure/tile/sparkle0", "sparkle1.png"},
                {"crossword/grid/treasure/tile/sparkle1", "sparkle2.png"},
                {"crossword/grid/treasure/tile/sparkle2", "sparkle3.png"},
                {"crossword/grid/treasure/tile/sparkle3", "sparkle4.png"},
                {"crossword/grid/treasure/tile/sparkle4", "sparkle5.png"},

                {"crossword/grid/treasure/tile/shine0", "Tile_shimmer_00005.png"},
                {"crossword/grid/treasure/tile/shine1", "Tile_shimmer_00006.png"},
                {"crossword/grid/treasure/tile/shine2", "Tile_shimmer_00007.png"},
                {"crossword/grid/treasure/tile/shine3", "Tile_shimmer_00008.png"},
                {"crossword/grid/treasure/tile/shine4", "Tile_shimmer_00009.png"},
                {"crossword/grid/treasure/tile/shine5", "Tile_shimmer_00010.png"},
                {"crossword/grid/treasure/tile/shine6", "Tile_shimmer_00011.png"},
                {"crossword/grid/treasure/tile/shine7", "Tile_shimmer_00012.png"},
                {"crossword/grid/treasure/tile/shine8", "Tile_shimmer_00013.png"},
                {"crossword/grid/treasure/tile/shine9", "Tile_shimmer_00014.png"},
                {"crossword/grid/treasure/tile/shine10", "Tile_shimmer_00015.png"},
                {"crossword/grid/treasure/tile/shine11", "Tile_shimmer_00016.png"},
                {"crossword/grid/treasure/tile/shine12", "Tile_shimmer_00017.png"},
                {"crossword/grid/treasure/tile/shine13", "Tile_shimmer_00018.png"},
                {"crossword/grid/treasure/tile/shine14", "Tile_shimmer_00019.png"},
                {"crossword/grid/treasure/tile/shine15", "Tile_shimmer_00020.png"},


                //Background
                {"crossword/water/decoration/seaweed", "Seaweed.png"},
                {"crossword/water/decoration/seagrass", "Sea Plants.png"},
                {"crossword/water/decoration/rock", "rock.png"},
                {"crossword/water/decoration/coral", "Pink Coral bottom.png"},
                {"crossword/water/decoration/crystal", "crystal.png"},
                {"crossword/water/decoration/fish-left", "School of Fish - Left.png"},
                {"crossword/water/decoration/fish-right", "School of Fish - Right.png"},

                //Multiplier Meter
                {"crossword/water/ui/mult_meter/blank", "Multiplier_Progress_Bar_Empty_Numbers.png"},
                {"crossword/water/ui/mult_meter/full", "Multiplier_Progress_Bar_Full_Numbers.png"},
                {"crossword/water/ui/mult_meter/fish", "Fish.png"},


                //Call Letters Multiplier Cells
                {"crossword/call/tile/multiplier", "Call_Letter_Multiplier_Gem.png"},

                //Map
                {"crossword/map/Covered", "Covered Map.png"},
                {"crossword/map/Uncovered", "Uncovered map.png"},

                //Menu
                {"crossword/menu/sfx/on", "btn_sound_on.png"},
                {"crossword/menu/sfx/off", "btn_sound_off.png"},

                {"crossword/menu/music/on", "btn_music_on.png"},
                {"crossword/menu/music/off", "btn_music_off.png"},

                {"crossword/menu/prizes", "btn_prize_table.png"},
                {"crossword/menu/how_to_play", "btn_how_to_play.png"},
                {"crossword/menu/quit", "btn_logout.png"},
                {"crossword/menu/close", "btn_close.png"},

                {"crossword/menu/prizetable/3", "prize_table_3.png"},
                {"crossword/menu/prizetable/5", "prize_table_5.png"},
                {"crossword/menu/prizetable/10", "prize_table_10.png"},
                {"crossword/menu/prizetable/20", "prize_table_20.png"},

                {"crossword/call/tile/covered/1", "Starfish-10d.png"},
                {"crossword/call/tile/covered/2", "Starfish-35d.png"},
                {"crossword/call/tile/covered/3", "Starfish-25d.png"},

                {"crossword/instant/prize/you_won", "bw_youwon.png"},
                {"crossword/instant/prize/you_won_a", "bw_youwona.png"},
                {"crossword/instant/prize/coupon", "bw_coupon.png"},
                {"crossword/instant/prize/entries", "bw_drawingentry.png"},

                {"crossword/instant/prize/5", "bw_5.png"},
                {"crossword/instant/prize/5d", "bw_5Dollar.png"},
                {"crossword/instant/prize/10d", "bw_10Dollar.png"},
                {"crossword/instant/prize/50d", "bw_50Dollar.png"},
            });

            // Adds 18 coin frames, i from 0 to 17, whose file number is i + 29 after a literal
            // "000". For example, i = 0 gives "Coin_00029.png" and i = 17 gives "Coin_00046.png".
            for (int i = 0; i < 18; i++)
            {
                Mapper.Add("crossword/bonus/coin" + i, "Coin_000" + (i + 29) + ".png");
            }

            // The bound is inclusive, so six gem frames are mapped, "crossword/gemFrame0" to
            // "crossword/gemFrame5". For example, i = 5 maps to "Call Letter Multiplier
            // Gem_00005.png".
            for (int i = 0; i <= 5; i++)
            {
                Mapper.Add("crossword/gemFrame" + i, "Call Letter Multiplier Gem_0000" + (i) + ".png");
            }

            // Maps 32 word-reveal frames for each variant, numbered i + 9 and zero-padded to five
            // digits. i = 0 gives "00009" and i = 31 gives "00040". The plain and bonus sequences
            // share the same files, and so do the instant-win tile and frame sequences.
            for (int i = 0; i < 32; i++)
            {
                Mapper.Add("crossword/water/grid/tile/wordRevealFrame" + i,
                    "blue Base _" + (i + 9).ToString().PadLeft(5, '0') + ".png");
                Mapper.Add("crossword/water/grid/tile/bonus/wordRevealFrame" + i,
                    "blue Base _" + (i + 9).ToString().PadLeft(5, '0') + ".png");
                Mapper.Add("crossword/water/grid/tile/treasure/wordRevealFrame" + i,
                    "purp Base_" + (i + 9).ToString().PadLeft(5, '0') + ".png");
                Mapper.Add("crossword/water/grid/tile/instant/wordRevealFrame" + i,
                    "Yellow map Base _" + (i + 9).ToString().PadLeft(5, '0') + ".png");
                Mapper.Add("crossword/water/instantWin/frame" + i,
                    "Yellow map Base _" + (i + 9).ToString().PadLeft(5, '0') + ".png");
            }
            // Registers covered and uncovered instant-win letters by character. For example, index
            // 16 yields "crossword/water/instantwin/Covered/Q" mapped to "Instant-Q-Covered.png".
            string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            for (int i = 0; i < alphabet.Length; i++)
            {
                Mapper.Add("crossword/water/instantwin/Covered/" + alphabet[i],
                    "Instant-" + alphabet[i] + "-Covered.png");
                Mapper.Add("crossword/water/instantwin/Uncovered/" + alphabet[i],
                    "Instant-" + alphabet[i] + "-Uncovered.png");
            }

            Mapper.Add("crossword/20$/instantWinBar", "InstantWinComplete.png");

            #endregion

            // The background image is swapped and dimmed only when the scene has one; the colour
            // multiplies the image and the opacity is out of 255.
            if (scene.BackgroundImage != null)
            {
                scene.BackgroundImage.SetImage("Background_Blank.png");
                scene.BackgroundImage.Color = new CocosSharp.CCColor3B(192, 192, 192);
                scene.BackgroundImage.Opacity = 220;
            }
            // Tints the game layer behind the grid and components; the decorations go on the
            // background image instead.
            scene.GameLayer.Color = new CocosSharp.CCColor3B(64, 164, 223);

            // A price point of 0 is replaced with 5, so such a scene runs the multiplier variant,
            // with its meter, gems and "MULTIPLIER" tracking suffix.
            _PricePoint = Scene.PricePoint;
            if (_PricePoint == 0)
            {
                _PricePoint = 5;
            }
        }

        /// <summary>
        /// Runs after a scene has entered and acts only when that scene is this theme's scene. It
        /// sends the entry tracking events, then adds the decorations and starts the grid letter
        /// drops.
        /// </summary>
        public void onAfterSceneEnter(CocosSharp.CCScene scene)
        {
            if (Scene.Equals(scene))
            {
                IsPrizeGame = Scene.IsPrizeGame;
                // For example, a prize game at price 10 tracks "PLAY_FOR_PRIZES::TREASURE", and
                // the prefix becomes "PLAY_FOR_PRIZES::TREASURE::" for the later REVEAL event. A
                // price point outside the four cases keeps only the mode part.
                FlurryLegacyPrefix = IsPrizeGame ? "PLAY_FOR_PRIZES::" : "PLAY_FOR_FUN::";


                switch (_PricePoint)
                {
                    case 3:
                        FlurryLegacyPrefix += "STANDARD";
                        break;
                    case 5:
                        FlurryLegacyPrefix += "MULTIPLIER";
                        break;
                    case 10:
                        FlurryLegacyPrefix += "TREASURE";
                        break;
                    case 20:
                        FlurryLegacyPrefix += "BONUS_WORD";
                        break;
                }

                SOLRANEXApplication.TrackEvent(FlurryLegacyPrefix);
                FlurryLegacyPrefix += "::";
                // Starts a timed "PlayGame" event with the page kind and the amount, such as "$5".
                SOLRANEXApplication.TrackTimedEvent("PlayGame", new Dictionary<string, string>
                {
                    {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                    {"Amount", "$" + _PricePoint}
                });

                _AddBackgroundEffects();

                // A null Letters list falls back to an empty list, so no drops are added.
                // Otherwise each letter gets its own GridLetterDrop, and they all start at once
                // through the shared MultiAnimation.
                foreach (var letter in ((CrosswordComponent) Scene.UI).Grid.Letters ?? new List<GridLetterSprite>())
                {
                    GridLetterDrops.Add(new GridLetterDrop(letter));
                }
                GridLetterDrops.Start();
            }
        }

        /// <summary>
        /// Returns false after closing the open dialog for this scene and resuming the paused
        /// game-layer actions. Returns true when this scene has no open dialog, leaving the press
        /// to the caller.
        /// </summary>
        public bool onBackButtonPressed(Crossword.GameScene scene)
        {
            if (scene != null && scene.Equals(Scene) && OpenDialog != null)
            {
                // Actions are resumed before the dialog closes, because opening a dialog paused
                // every action on the game layer.
                AnimationUtil.resumeAllActions(Scene.GameLayer);

                OpenDialog.CloseDialog();
                OpenDialog = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attaches a new NegativeFeedback animation built on the letter's top layer, replacing any
        /// earlier one held by the sprite.
        /// </summary>
        public void onCrosswordNegativeFeedback(GridLetterSprite sprite)
        {
            sprite.NegativeFeedback = new NegativeFeedback(sprite.Top);
        }

        /// <summary>
        /// Starts the reveal for a grid letter. At price 3 or 5, a letter in the BONUS state also
        /// spawns a half-scale coin at the world position of its first layer. The coin sits above
        /// the grid at z 1000 and flies to the bonus-coin score label, and
        /// onAnimationFinish(BonusAnimation) then adds one coin to the score.
        /// </summary>
        public void onCrosswordGridLetterReveal(GridComponent component, GridLetterSprite layer)
        {
            if (layer.Letter.IsState("BONUS") && (_PricePoint == 5 || _PricePoint == 3))
            {
                // The coin is added to the game layer rather than to the letter, so its flight to
                // the header is not clipped to or moved with the grid cell.
                var coin = new ASprite("crossword/grid/tile/bonus", false);
                coin.Position = layer.Layers[0].PositionWorldspace;
                coin.ZOrder = 1000;
                Scene.GameLayer.AddChild(coin);
                coin.Scale = 0.5f;
                var revealAnim = new GridLetterReveal(layer);
                component.Animations.Add(revealAnim, 1, 2);
                revealAnim.Subscribe(this);
                BonusAnimation bonusAnim = new BonusAnimation(coin, HeaderComponent.BonusCoins.ScoreLabel.PositionWorldspace);
                bonusAnim.Subscribe(this);
                component.Animations.Add(bonusAnim, 1, 3);
                // Run the COIN animation from the Correct letter Location to the Coins score Location
            }
            else
            {
                var revealAnim = new GridLetterReveal(layer);
                component.Animations.Add(revealAnim, 1, 2);
                revealAnim.Subscribe(this);
            }
        }

        /// <summary>
        /// Each finished coin flight adds exactly one to the bonus-coin scoreboard, so the score
        /// rises as coins land rather than when letters are revealed.
        /// </summary>
        public void onAnimationFinish(BonusAnimation sprite, ASprite target)
        {
            HeaderComponent.BonusCoins.IncrementScore();
        }

        /// <summary>
        /// Plays a word reveal after a 0.85 s delay. If a running or queued reveal shares a letter
        /// with the new word, the new reveal is queued with After behind the last such reveal found
        /// and appended to that reveal's group. Otherwise it starts a new group and starts at once.
        /// </summary>
        public void onCrosswordGridWordReveal(GridComponent component, List<GridLetterSprite> Word)
        {
            component.ScheduleOnce(delay =>
            {
                var WordReveal = new GridWordRevealWater(Word);
                WordReveal.Subscribe(this);

                bool overlapping = false;
                IAnimation lastRelevantWord = null;
                int wordIndex = -1;

                int amt = 0;


                // amt counts groups, so wordIndex records the group of the last overlap found. For
                // example, if A in group 0 is running and new word B shares a letter, B waits on A
                // and group 0 becomes [A, B]. A later C sharing a letter with the queued B then
                // waits on B.
                foreach (var letterWordList in WordReveals ?? new List<List<IAnimation>>())
                {
                    foreach (var animationWord in letterWordList ?? new List<IAnimation>())
                    {
                        // A reveal counts if it is running or still queued behind another, so a
                        // chain of overlapping words plays in order instead of two reveals
                        // animating the same letter at once.
                        if ((animationWord != null && animationWord.IsRunning()) || ((GridWordRevealWater) animationWord).isQueued)
                        {
                            if (((GridWordRevealWater) animationWord).isOverlappingLetter(WordReveal))
                            {
                                lastRelevantWord = animationWord;
                                overlapping = true;
                                WordReveal.isQueued = true;
                                wordIndex = amt;
                            }
                        }
                    }

                    amt++;
                }

                if (!overlapping)
                {
                    //this is the first of potentially several words with overlapping letters
                    WordReveals.Add(new List<IAnimation>(new IAnimation[] {WordReveal}));

                    WordReveal.Start();
                }
                else
                {
                    WordReveal.After(lastRelevantWord);
                    WordReveals[wordIndex].Add(WordReveal);
                }
            }, 0.85f);
        }

        /// <summary>
        /// Each gem that reaches the meter advances it one step.
        /// </summary>
        public void onAnimationFinish(GemAnimation sprite, ASprite target)
        {
            _MultMeter.ProgressMeter();
        }

        /// <summary>
        /// Handles the finish of a base GridWordReveal. Treasure words switch the treasure
        /// scoreboard to its alternate image and add one; other words add one to the words
        /// scoreboard.
        /// </summary>
        public void onAnimationFinish(GridWordReveal gw, CocosSharp.CCNode target)
        {
            if (gw.TreasureWord)
            {
                HeaderComponent.TreasureFound.SetScoreImgToAlt();
                HeaderComponent.TreasureFound.IncrementScore();
            }
            else
            {
                HeaderComponent.WordsScore.IncrementScore();
            }
        }

        /// <summary>
        /// At price 10, a treasure word bumps the TreasureFound score as soon as its water reveal
        /// starts, before the finish handler swaps the image.
        /// </summary>
        public void onAnimationStart(GridWordRevealWater gw, CocosSharp.CCNode target)
        {
            if (_PricePoint == 10 && gw.TreasureWord)
            {
                HeaderComponent.TreasureFound.Score++;
            }
        }

        /// <summary>
        /// At price 20, each finished water reveal adds one word and writes the label directly.
        /// Exactly the third word unlocks the bonus element and sets BonusRound, so later words do
        /// not unlock it again. At other prices, a treasure word sets BonusRound and changes the
        /// treasure image, and any other word increments the words score.
        /// </summary>
        public void onAnimationFinish(GridWordRevealWater gw, CocosSharp.CCNode target)
        {
            if (_PricePoint == 20)
            {
                HeaderComponent.WordsScore.Score++;
                HeaderComponent.WordsScore.ScoreLabel.Text = HeaderComponent.WordsScore.Score.ToString();
                if (HeaderComponent.WordsScore.Score == 3)
                {
                    ((ScoreboardBonus) HeaderComponent.WordsScore).UnlockBonusElement();
                    BonusRound = true;
                }
            }
            else
            {
                if (gw.TreasureWord)
                {
                    HeaderComponent.TreasureFound.SetScoreImgToAlt();
                    BonusRound = true;
                }
                else
                {
                    HeaderComponent.WordsScore.IncrementScore();
                }
            }
        }

        /// <summary>
        /// Plays the reveal sound and attaches a reveal animation that reports back here.
        /// Non-multiplier letters show their first layer immediately; multiplier letters show it
        /// only when the reveal finishes and the gem is spawned.
        /// </summary>
        public void onCrosswordLetterReveal(CallLetterSprite sprite)
        {
            Monitor<dynamic>.getInstance().dispatch("onPlaySoundEffect", "crossword/call/revealed");
            sprite.Reveal = new CallLetterReveal(sprite);
            sprite.Reveal.Subscribe(this);

            if (!sprite.Letter.IsState("MULTIPLIER")) sprite.Layers[0].Visible = true;
        }

        /// <summary>
        /// Accepts a hint only before Reveal All has been confirmed and only for a letter already
        /// in the HINT state. The hint is kept in GameHint so a later reveal can finish it.
        /// </summary>
        public void onCrosswordLetterHint(LetterSprite sprite)
        {
            if (!RevealButtonPressed && sprite != null && sprite.Letter.IsState("HINT"))
            {
                GameHint = new Hint(sprite);

                sprite.Hint = GameHint;

                GameHint.Subscribe(this);
            }
        }

        /// <summary>
        /// At price 5, the call letters at the game's mult_poss indices are marked MULTIPLIER once
        /// the call component is drawn. That marking drives the gem spawn and the delayed layer
        /// display in the reveal handlers.
        /// </summary>
        public void onAfterComponentDraw(CallComponent component)
        {
            if (_PricePoint == 5)
                foreach (var pos in ((CustomGame)Scene.UI.Game).mult_poss ?? new List<int>())
                {
                    component.Letters[pos].Letter.Add("MULTIPLIER");
                }
        }

        /// <summary>
        /// Runs after the grid is drawn. Empty cells are removed first, so the bonus_poss and
        /// treasure_poss indices address the letter list as it stands after that call, and any
        /// index at or beyond its count is skipped.
        /// </summary>
        public void onAfterComponentDraw(GridComponent component)
        {
            if (component != null)
            {
                component.RemoveEmptyCells();

                if (_PricePoint == 3 || _PricePoint == 5)
                    foreach (var pos in ((CustomGame) Scene.UI.Game).bonus_poss ?? new List<int>())
                    {
                        if (pos >= component.Letters.Count) continue;

                        // Bonus letters get a coin base sized to their top layer, and their second
                        // layer shows the bonus covered image for the uppercase letter. For
                        // example, a letter 'q' uses "crossword/letter/Bonus/Covered/Q"; AutoPos
                        // then re-lays out the layers.
                        component.Letters[pos].Letter.Add("BONUS");

                        var baseSprite = new ASprite("crossword/grid/tile/bonus", false);
                        baseSprite.SetWidth(component.Letters[pos].Top.ContentSize.Width);
                        baseSprite.SetHeight(component.Letters[pos].Top.ContentSize.Height);
                        component.Letters[pos].Bottom = baseSprite;

                        component.Letters[pos].Layers[1]
                            .SetSpriteFrame(
                                ThemeManager.Map("crossword/letter/Bonus/Covered/" +
                                                 component.Letters[pos].Letter.ToString().ToUpper()));
                        component.Letters[pos].AutoPos();
                    }

                if (_PricePoint == 10)
                    foreach (var pos in ((CustomGame) Scene.UI.Game).treasure_poss ?? new List<int>())
                    {
                        if (pos >= component.Letters.Count) continue;

                        // Treasure letters replace their bottom image with the treasure covered
                        // image and centre it in the letter at half its width and height. A
                        // sparkle is started for each one and kept so _FadeGrid can handle it at
                        // the end.
                        component.Letters[pos].Letter.Add("TREASURE");
                        component.Letters[pos].Bottom.SetSpriteFrame(
                            ThemeManager.Map("crossword/letter/Treasure/Covered/" +
                                             component.Letters[pos].Letter.ToString().ToUpper()));

                        component.Letters[pos].Bottom.PositionX = component.Letters[pos].ContentSize.Width/2;
                        component.Letters[pos].Bottom.PositionY = component.Letters[pos].ContentSize.Height/2;

                        var anim = new TreasureLetterSparkle(component.Letters[pos], 0);
                        anim.Start();
                        _TreasureLetterAnimations.Add(anim);
                    }
            }
        }

        /// <summary>
        /// Left empty; the menu component gets no theme-specific layout changes.
        /// </summary>
        public void onBeforeComponentLayout(MenuComponent component, Layout layout)
        {
        }

        /// <summary>
        /// Dispatches on the button name; a null or empty name is ignored. HINT tracks the press
        /// and asks the game for a hint, and MENU tracks it and opens the in-game menu. REVEAL
        /// clears hint state, pauses the game layer and shows the Reveal All confirmation on a new
        /// layer.
        /// </summary>
        public void onButtonPressBegin(ButtonSprite sprite)
        {
            if (sprite != null)
            {
                if (string.IsNullOrEmpty(sprite.Name)) return;

                if (sprite.Name.Equals("HINT"))
                {
                    SOLRANEXApplication.TrackEvent("Hint");
                    Scene.UI.Game.Hint();
                }

                if (sprite.Name.Equals("MENU"))
                {
                    SOLRANEXApplication.TrackEvent("Menu", new Dictionary<string, string>
                    {
                        {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"}
                    });
                    openMenu();
                }

                if (sprite.Name.Equals("REVEAL"))
                {
                    // The hint state is purged before the confirmation appears, so a visible hint
                    // does not remain on screen while the game is paused.
                    CrosswordComponent.purgeHintState();
                    MenuComponent.HintButton.PauseListeners(false);
                    MenuComponent.RevealButton.PauseListeners(false);
                    var confirmReveal = _ConfirmRevealAllDialog("Reveal All ",
                        "Are you sure you want to automatically reveal the puzzle?\n", "Yes", "No");

                    AnimationUtil.pauseAllActions(Scene.GameLayer);
                    Scene.AddLayer(confirmReveal);
                }
            }
        }

        /// <summary>
        /// Shows the in-game menu over a black layer with alpha 128 of 255, and records it in
        /// OpenDialog so the back button can close it. dialog is declared before it is constructed
        /// so the callbacks can refer to the dialog they belong to.
        /// </summary>
        public void openMenu()
        {
            var dialogLayer = new CocosSharp.CCLayerColor(new CocosSharp.CCColor4B(0, 0, 0, 128));
            InGameMenuDialog dialog = null;
            // The prize table, how-to-play and quit callbacks each pause the menu's listeners and
            // switch its content. OpenDialog is passed by ref so the switch can replace it.
            dialog = new InGameMenuDialog(_PricePoint,
                () =>
                {
                    dialog.PauseListeners(true);
                    dialog.switchToPrizeTable(Scene, ref OpenDialog);
                }, "crossword/menu/prizes",
                () =>
                {
                    dialog.PauseListeners(true);
                    dialog.switchToHowToPlay(Scene, ref OpenDialog);
                }, "crossword/menu/how_to_play",
                () =>
                {
                    dialog.PauseListeners(true);
                    dialog.SwitchToQuitDialog(Scene, ref OpenDialog);
                }, "crossword/menu/quit",
                () =>
                {
                    // Closing the menu unsubscribes it, removes its layer, clears OpenDialog and
                    // resumes game-layer actions. If Reveal All was already confirmed, the reveal,
                    // hint, grid and call inputs are paused again afterwards.
                    SOLRANEXApplication.TrackEvent("ResumeGame");
                    dialog.UnSubscribeAll();
                    dialogLayer.RemoveFromParent();

                    OpenDialog = null;
                    AnimationUtil.resumeAllActions(Scene.GameLayer);
                    if (RevealButtonPressed)
                    {
                        MenuComponent.RevealButton.PauseListeners(true);
                        MenuComponent.HintButton.PauseListeners(true);
                        CrosswordComponent.Grid.PauseListeners(true);
                        CrosswordComponent.Call.PauseListeners(true);
                    }

                    // Runs the menu button's released action so the button returns to its released
                    // state once the menu is gone.
                    MenuComponent.MenuButton.runReleasedAction();
                }, "crossword/menu/close");


            // Game-layer actions are paused before the menu layer is added, and openMenu's close
            // callback and onBackButtonPressed resume them.
            AnimationUtil.pauseAllActions(Scene.GameLayer);

            dialogLayer.AddChild(dialog);
            dialog.Position = Scene.Points[AGameScene.Point.MIDDLE];
            dialog.Layer = dialogLayer;

            Scene.AddLayer(dialogLayer);
            OpenDialog = dialog;
        }

        /// <summary>
        /// Captures the crossword component and builds the surrounding layout rows. A full-width
        /// border goes behind cell 1, then the header and either the multiplier meter or an
        /// invisible filler, and finally the letters-remaining counter, the menu and the button
        /// decorations are pushed in that order.
        /// </summary>
        public void onBeforeComponentLayout(CrosswordComponent component, Layout layout)
        {
            CrosswordComponent = component;

            var border = new ASprite("Grid_Background.png", true);
            if (layout != null)
            {
                // The border takes the layout's scaled width; adding it at z -1 puts it behind the
                // grid in cell 1.
                border.SetWidth(((VerticalLayout) layout).ContentSize.Width*((VerticalLayout) layout).ScaleX);
                
                ((VerticalLayout) layout).AddToCell(1, border, -1);
                // Shifts the border by its scaled anchor offsets. For example, with width 400,
                // scale 1 and anchor 0.5, it moves right by 200, so its lower-left corner lands
                // where its centre was placed.
                border.PositionX += border.ContentSize.Width * border.ScaleX * border.AnchorPoint.X;
                border.PositionY += border.ContentSize.Height * border.ScaleY * border.AnchorPoint.Y;
                // Opacity is on a 0 to 255 scale, so a value of 1 leaves the border almost fully
                // transparent.
                border.Opacity = 1;
                // At 3 and 5 the header is built with false and at 10 with true. At 20 it is built
                // from the game's bonus data, and its words label starts at "0" for the three-word
                // count kept by onAnimationFinish(GridWordRevealWater).
                if (_PricePoint == 3 || _PricePoint == 5 || _PricePoint == 10)
                    HeaderComponent = new Sprites.HeaderComponent(_PricePoint == 10);

                if (_PricePoint == 10)
                    HeaderComponent = new Sprites.HeaderComponent(true);

                if (_PricePoint == 20)
                {
                    HeaderComponent = new Sprites.HeaderComponent(((CustomGame) Scene.UI.Game).bonus);
                    ((Sprites.HeaderComponent) HeaderComponent).WordsScore.ScoreLabel.Text = "0";
                }

                HeaderComponent.Draw();
                ((VerticalLayout) layout).Insert(1, HeaderComponent);

                // At price 5, the half-scale meter is inserted at index 1, ahead of the header
                // inserted there just before, and then raised by 0.75 of its scaled height. For
                // example, a scaled height of 80 moves it up 60. Other prices insert an invisible
                // label at index 2 instead.
                if (_PricePoint == 5)
                {
                    _MultMeter = new MultiplierMeterComponent();
                    _MultMeter.Scale = 0.5f;
                    ((VerticalLayout) layout).Insert(1, _MultMeter);
                    _MultMeter.PositionY += _MultMeter.ScaledContentSize.Height*0.75f;
                }
                else
                {
                    ((VerticalLayout) layout).Insert(2, new CocosSharp.CCLabel("Filler", "Arial", 20, CocosSharp.CCLabelFormat.SystemFont)
                    {
                        Visible = false
                    });
                }


                // The counter starts from the game's count of letters still to find. Grid reveal
                // finishes refresh it from the same call.
                LettersRemainingComponent =
                    new Sprites.LettersRemainingComponent(((CrosswordGame) component.Game).CalculateLettersToFind(true));
                LettersRemainingComponent.Draw();
                ((VerticalLayout) layout).Push(LettersRemainingComponent);

                MenuComponent = new Sprites.MenuComponent();
                MenuComponent.Draw();
                ((VerticalLayout) layout).Push(MenuComponent);

                // The decorations subscribe to the Monitor with the layout and are added to the
                // last cell at z 0. Because the menu was pushed just before, that last cell is the
                // menu's.
                DecorationsComponent = new Sprites.ButtonDecorations();
                DecorationsComponent.Draw();
                Monitor<dynamic>.getInstance().Subscribe(DecorationsComponent, (VerticalLayout) layout);
                ((VerticalLayout) layout).AddToCell(layout.ChildrenCount - 1, DecorationsComponent, 0);
            }
        }

        /// <summary>
        /// Moves the call grid down by 40 and sets its width to 95 % of the background, so a
        /// background of 500 gives 475. Each covered tile then picks a starfish frame from the
        /// parity of its coordinates: even X and even Y uses /1, even X and odd Y uses /2, and odd
        /// X and even Y uses /3. Odd X and odd Y keep the default covered frame; for example, (2,3)
        /// uses /2 and (1,1) keeps the default.
        /// </summary>
        public void onAfterComponentLayout(CallComponent component, Layout layout)
        {
            if (component != null)
            {
                component.ShiftCallGridY(-40f);

                component.SetCallGridWidth(component.Background.ContentSize.Width*0.95f);

                foreach (var letter in component.Letters ?? new List<CallLetterSprite>())
                {
                    var loc = component.Call.Coordinates(letter.Letter);

                    if (loc.X%2 == 0)
                    {
                        if (loc.Y%2 == 0)
                        {
                            letter.Top.SetSpriteFrame("crossword/call/tile/covered/1");
                        }
                        else
                        {
                            letter.Top.SetSpriteFrame("crossword/call/tile/covered/2");
                        }
                    }
                    else
                    {
                        if (loc.Y%2 == 0)
                        {
                            letter.Top.SetSpriteFrame("crossword/call/tile/covered/3");
                        }
                    }
                }
            }

            // The drop sound plays 0.5 s after layout and the background music at 3.5 s, the sum
            // of both delays. These timers are scheduled whether or not the component is null.
            const float FIRST_DELAY = 0.5f;
            const float SECOND_DELAY = 3f;

            Scene.ScheduleOnce(arg =>
                Monitor<dynamic>.getInstance().dispatch("onPlaySoundEffect", "crossword/grid/drop_starting"),
                FIRST_DELAY);
            Scene.ScheduleOnce(
                arg => Monitor<dynamic>.getInstance().dispatch("onPlayMusic", "background_music"),
                SECOND_DELAY + FIRST_DELAY);
        }

        /// <summary>
        /// When a call letter's reveal ends, the found count is recalculated. A multiplier letter
        /// spawns a half-scale gem at its world position aimed at the meter's fish, and its first
        /// layer is shown. Once every call letter is found and the component is in auto mode, the
        /// auto game continues.
        /// </summary>
        public void onAnimationFinish(CallLetterReveal animation, ASprite target)
        {
            if (animation != null)
            {
                CrosswordComponent.CalculateCallLettersFound();

                if (animation.letterSprite.Letter.IsState("MULTIPLIER"))
                {
                    var multiplier = new ASprite("crossword/call/tile/multiplier", false);
                    multiplier.Position = animation.letterSprite.Layers[0].PositionWorldspace;
                    multiplier.ZOrder = 1000;
                    Scene.GameLayer.AddChild(multiplier);
                    multiplier.Scale = 0.5f;


                    // Uses _MultMeter, which exists only at price 5, the same variant in which
                    // letters are marked MULTIPLIER.
                    var gemMoveAnim = new GemAnimation(multiplier, _MultMeter._Fish.PositionWorldspace);

                    gemMoveAnim.Subscribe(this);
                    animation.letterSprite.Layers[0].Visible = true;
                }

                // Compares the found count with the number of cells in the call grid, so auto play
                // continues only after the final call letter's reveal.
                if (CrosswordComponent.getCallLettersFound() ==
                    ((Grid2D<Letter>) CrosswordComponent.Call.Call).Count())
                {
                    if (CrosswordComponent._Auto)
                        CrosswordComponent._AutoGame();
                }
            }

            // At price 20, every instant-win board letter with the same character as the revealed
            // call letter gets its own GridLetterReveal. Those reveals report back to
            // onAnimationFinish(GridLetterReveal), which counts them toward the instant win.
            if (_PricePoint == 20)
            {
                foreach (var c in HeaderComponent.InstantWinBoard.spriteList ??
                                  new List<InstantWinLetterSprite>())
                    if (c.Letter.Character == animation.letterSprite.Letter.Character)
                    {
                        GridLetterReveal grlreveal = new GridLetterReveal(c);
                        grlreveal.Subscribe(this);
                    }
            }
        }

        /// <summary>
        /// Finishes a running hint when a call letter starts revealing, so the hint indicator does
        /// not outlive the player's next pick.
        /// </summary>
        public void onAnimationStart(CallLetterReveal animation, ASprite target)
        {
            if (GameHint != null && GameHint.IsRunning())
            {
                GameHint.Finish();
            }
        }

        /// <summary>
        /// When a grid letter starts revealing with a hint present, the hint is finished. If only
        /// one letter remains, the hint button is also paused, because no hint would be needed
        /// after this reveal.
        /// </summary>
        public void onAnimationStart(GridLetterReveal animation, ASprite target)
        {
            if (GameHint != null)
            {
                if (LettersRemainingComponent.Count == 1)
                {
                    GameHint.Finish();
                    MenuComponent.HintButton.PauseListeners(true);
                    return;
                }

                if (GameHint.IsRunning())
                {
                    GameHint.Finish();
                }
            }
        }

        /// <summary>
        /// Counts revealed instant-win board letters at price 20. Exactly the sixth one plays a
        /// sound and fills every board letter through one MultiAnimation, then sets InstantWin and
        /// starts the prize flash. Ordinary grid letters refresh the remaining count instead.
        /// </summary>
        public void onAnimationFinish(GridLetterReveal animation, ASprite target)
        {
            if (_PricePoint == 20)
                if (animation._GridLetter is InstantWinLetterSprite)
                {
                    HeaderComponent.InstantWinBoard._LettersFound++;

                    if (HeaderComponent.InstantWinBoard._LettersFound == 6)
                    {
                        MultiAnimation letterFadeIn = new MultiAnimation();
                        letterFadeIn.Add(
                            new ActionAnimation(HeaderComponent.InstantWinBoard,
                                () => { Monitor<dynamic>.getInstance().dispatch("onPlaySoundEffect", "crossword/instant/revealed"); }));

                        foreach (var s in HeaderComponent.InstantWinBoard.spriteList ??
                                          new List<InstantWinLetterSprite>())
                            letterFadeIn.Add(new LetterFill(s));

                        letterFadeIn.Start();

                        InstantWin = true;
                        InstantWinFlash();
                    }
                }

            if (!(animation._GridLetter is InstantWinLetterSprite))
            {
                LettersRemainingComponent.UpdateLabel(((CrosswordGame) CrosswordComponent.Game).
                    CalculateLettersToFind(true));
            }


            // When no letters remain, the guard flag is set before scheduling, so only the first
            // qualifying finish starts the end sequence, one second later.
            if (LettersRemainingComponent.Count == 0 && !EndSequenceComplete)
            {
                EndSequenceComplete = true;
                Scene.ScheduleOnce(arg => runEndSequence(), 1f);
            }
        }

        /// <summary>
        /// Left empty; the instant-win animation's finish triggers nothing further here.
        /// </summary>
        public void onAnimationFinish(InstantWinAnimation sprite, CocosSharp.CCNode target)
        {
        }

        /// <summary>
        /// Plays the instant-win prize animation from the board's position to the screen centre. It
        /// runs only when the game message has both the amount and type keys and the amount is not
        /// "0".
        /// </summary>
        public void InstantWinFlash()
        {
            var flashLayer =
                new CocosSharp.CCLayerColor(new CocosSharp.CCColor4B(0,0,0,0));

            Dictionary<string, string> messages = ((CustomGame) Scene.UI.Game).message.Chunked;
            
            if (messages.ContainsKey("instant_win_amt") && messages.ContainsKey("instant_win_type") && messages["instant_win_amt"] != "0")
            {
                InstantWinAnimation anim =
                    new InstantWinAnimation(messages["instant_win_amt"], messages["instant_win_type"],
                        Scene.GameLayer, HeaderComponent.InstantWinBoard.PositionWorldspace,
                        Scene.Points[AGameScene.Point.MIDDLE]);
                anim.Subscribe(this);
                anim.Start();
            }
        }

        /// <summary>
        /// Scans the word-reveal groups. Once a running reveal is found in a group whose size is at
        /// least wordIndex, that reveal and every later one in the same group become the reveal to
        /// wait for, so the last reveal of that group wins. If nothing is running, continueAppears
        /// runs at once; otherwise it is chained after that reveal.
        /// </summary>
        public void runEndSequence()
        {
            // Wait until the animations running are over to do the rest
            bool canRunEndSequence = true;
            IAnimation relevantOverlappingWord = null;

            int wordIndex = 0;
            foreach (var letterWordList in WordReveals ?? new List<List<IAnimation>>())
            {
                int count = 0;
                bool overlapping = false;
                foreach (var animationWord in letterWordList ?? new List<IAnimation>())
                {
                    // wordIndex carries across groups, so a later group is considered only if it
                    // is at least as large as the last matching group. For example, with group [A
                    // running, B queued], wordIndex becomes 2 and the wait target ends as B.
                    if (animationWord != null && ((GridWordRevealWater) animationWord).IsRunning() && letterWordList.Count >= wordIndex)
                    {
                        overlapping = true;
                        wordIndex = letterWordList.Count;
                    }

                    if (overlapping)
                    {
                        relevantOverlappingWord = animationWord;
                        canRunEndSequence = false;
                    }

                    count++;
                }
            }

            if (canRunEndSequence)
            {
                continueAppears();
            }
            else
            {
                // The wait is chained with After behind the chosen reveal, and continueAppears is
                // then scheduled with zero delay for the next scheduler pass rather than called
                // inside the animation callback.
                System.Action finishGrid = () =>
                {
                    Scene.ScheduleOnce(arg => { continueAppears(); }, 0f);
                };
                
                new ActionAnimation(LettersRemainingComponent, finishGrid).After(relevantOverlappingWord);
            }
        }

        /// <summary>
        /// Collects the fully revealed words, then fades out every layer of each grid letter that
        /// belongs to none of them. At price 10, sparkle entries for letters that do belong to a
        /// revealed word are removed from the list, and the sparkles still listed have their
        /// sprites detached.
        /// </summary>
        private void _FadeGrid()
        {
            List<Word> RevealedWords = new List<Word>();

            foreach (var word in ((CrosswordComponent) Scene.UI).Grid.Grid.Words)
            {
                if (word.IsRevealed())
                {
                    RevealedWords.Add(word);
                }
            }

            foreach (var letter in ((CrosswordComponent) Scene.UI).Grid.Letters ?? new List<GridLetterSprite>())
            {
                bool belongsToWord = false;

                foreach (var word in RevealedWords)
                {
                    if (word.Letters.Contains(letter.Letter))
                    {
                        if (_PricePoint == 10)
                        {
                            // After RemoveAt the index is stepped back so the shifted next entry
                            // is checked. For example, with [s0 on x, s1 on y, s2 on x] and letter
                            // x, both s0 and s2 are removed and s1 stays.
                            for (int i = 0; _TreasureLetterAnimations != null && i < _TreasureLetterAnimations.Count; i++)
                            {
                                if (_TreasureLetterAnimations[i].GLS.Equals(letter))
                                {
                                    _TreasureLetterAnimations.RemoveAt(i);
                                    i--;
                                }
                            }
                        }

                        belongsToWord = true;
                        break;
                    }
                }

                if (!belongsToWord)
                {
                    for (int i = 0; i < letter.Layers.Count; i++)
                    {
                        new Fadeout(letter.Layers[i]);
                    }
                }
            }

            if (_PricePoint == 10)
            {
                foreach (var anim in _TreasureLetterAnimations ?? new List<TreasureLetterSparkle>())
                {
                    anim._Sparkle.RemoveFromParent();
                }
            }
        }

        /// <summary>
        /// Fades the unsolved part of the grid, then turns the menu button into a continue button.
        /// Its pressed action switches to the large purple down image, tracks "Continue" and runs
        /// endGame.
        /// </summary>
        public void continueAppears()
        {
            _FadeGrid();

            if (MenuComponent != null)
            {
                MenuComponent.ShowContinueButton();
                MenuComponent.MenuButton.SetPressedAction(new CocosSharp.CCCallFunc(() =>
                {
                    MenuComponent.MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton/Large/Down"));
                    MenuComponent.MenuButton.resize();

                    SOLRANEXApplication.TrackEvent("Continue", new Dictionary<string, string>
                    {
                        {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"}
                    });

                    endGame();
                }
                ));
            }
        }

        /// <summary>
        /// Disables the continue button and reads the chunked game message. At price 10 or 20, a
        /// multiplier entry other than "1" also counts as a bonus round. A bonus round with title
        /// and two lines shows the bonus dialog at once; otherwise the end-of-game dialog is built
        /// and shown only after Scene.UpdateGame calls back.
        /// </summary>
        public void endGame()
        {
            ButtonDialog dialog = null;

            MenuComponent.MenuButton.DisableButton();
            MenuComponent.RemoveContinueButtonGlow();

            //parse game message
            AbstractGameMessage abstractMSG = ((CustomGame) Scene.UI.Game).message;
            Dictionary<string, string> messageItems = abstractMSG.Chunked;

            // The prize mode offers "Play Next Game" and the fun mode "Play New Game". This label
            // is used only when the message has no game_type key.
            var type = Scene.IsPrizeGame ? "\nPlay Next Game\n" : "\nPlay New Game\n";

            SOLRANEXApplication.TrackEvent("GameCompleted", new Dictionary<string, string>
            {
                {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                {"AutoPick", RevealButtonPressed ? "Yes" : "No"}
            });

            if (_PricePoint == 10 || _PricePoint == 20)
            {
                // A BonusRound already set during play is left unchanged; only an unset flag is
                // raised, and only from a multiplier value that is not exactly "1".
                if (!BonusRound &&
                    (((CustomGame) (Scene.UI.Game)).message.Chunked.ContainsKey("multiplier") &&
                     !((CustomGame) (Scene.UI.Game)).message.Chunked["multiplier"].Equals("1")))
                {
                    BonusRound = true;
                }
            }

            if (BonusRound && messageItems.ContainsKey("bonus_title") &&
                messageItems.ContainsKey("bonus_1") && messageItems.ContainsKey("bonus_2")
            )
            {
                var title = new LabelConfig(messageItems["bonus_title"], "Arial", 40);
                var message1 = new LabelConfig(messageItems["bonus_1"]);
                var message2 = new LabelConfig(messageItems["bonus_2"]);


                // Continue replaces this scene with the bonus scene, carrying the user data and
                // marking it Skipped when Reveal All was used.
                var b1 = new ButtonConfig("Continue", () =>
                {
                    BonusGameScene scene = new BonusGameScene(Scene.GameView)
                    {
                        UserData = Scene.UserData,
                        Skipped = RevealButtonPressed
                    };
                    Scene.Director.ReplaceScene(scene);
                });

                var beginingText = title;
                var middleText = new List<LabelConfig>()
                {
                    message1,
                    message2
                };
                var buttons = new List<ButtonConfig>()
                {
                    b1
                };

                dialog = new ButtonDialog(beginingText, middleText, buttons, true, 5f);

                _AddEndOfGameDialogLayer(dialog);
            }
            else
            {
                // In the non-bonus path, the dialog title is read from eog_title, and up to three
                // optional lines follow. eog_3 is drawn in a white bitmap font.
                var loadingLayer = new LoadingLayer();
                var title = new LabelConfig(messageItems["eog_title"], "Arial", 40);

                var text = new List<LabelConfig>();
                var buttons = new List<ButtonConfig>();


                if (messageItems.ContainsKey("eog_1") && messageItems["eog_1"] != null)
                {
                    text.Add(new LabelConfig(messageItems["eog_1"]));
                }

                if (messageItems.ContainsKey("eog_2") && messageItems["eog_2"] != null)
                {
                    text.Add(new LabelConfig(messageItems["eog_2"]));
                }

                if (messageItems.ContainsKey("eog_3") && messageItems["eog_3"] != null)
                {
                    var info = new LabelConfig(messageItems["eog_3"], "opensans-extrabold.fnt",
                        20, CocosSharp.CCLabelFormat.BitMapFont);
                    info.Color = CocosSharp.CCColor3B.White;

                    text.Add(info);
                }

                // Game type "2" adds View Coupon for a Coupon prize, then either PlayNext when
                // next_or_home is "1" or ReturnHome otherwise. Any other type gets PlayNew and
                // ReturnHome. Without game_type, the mode label from above and ReturnHome are
                // offered.
                if (messageItems.ContainsKey("game_type"))
                {
                    if (messageItems["game_type"] == "2" && messageItems["prize_type"] == "Coupon")
                    {
                        buttons.Add(new ButtonConfig("\nView Coupon\n", () => { _AccountHistory(); }));
                    }
                    if (messageItems["game_type"] == "2")
                    {
                        if (messageItems["next_or_home"] == "1")
                        {
                            buttons.Add(new ButtonConfig("PlayNext", () =>
                            {
                                SOLRANEXApplication.TrackEvent("GameOver", new Dictionary<string, string>
                                {
                                    {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                                    {"GoTo", "PlayAgain"}
                                });
                                _ReplayGame();
                            }));
                        }
                        else
                        {
                            buttons.Add(new ButtonConfig("ReturnHome", () =>
                            {
                                SOLRANEXApplication.TrackEvent("GameOver", new Dictionary<string, string>
                                {
                                    {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                                    {"GoTo", "Home"}
                                });
                                _ExitGame();
                            }));
                        }
                    }
                    else 
                    {
                        buttons.Add(new ButtonConfig("PlayNew", () =>
                        {
                            SOLRANEXApplication.TrackEvent("GameOver", new Dictionary<string, string>
                            {
                                {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                                {"GoTo", "PlayAgain"}
                            });
                            _ReplayGame();
                        }));

                        buttons.Add(new ButtonConfig("ReturnHome", () =>
                        {
                            SOLRANEXApplication.TrackEvent("GameOver", new Dictionary<string, string>
                            {
                                {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                                {"GoTo", "Home"}
                            });
                            _ExitGame();
                        }));
                    }
                }
                else
                {
                    buttons.Add(new ButtonConfig(type, () =>
                    {
                        SOLRANEXApplication.TrackEvent("GameOver", new Dictionary<string, string>
                        {
                            {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                            {"GoTo", "PlayAgain"}
                        });
                        _ReplayGame();
                    }));

                    buttons.Add(new ButtonConfig("ReturnHome", () =>
                    {
                        SOLRANEXApplication.TrackEvent("GameOver", new Dictionary<string, string>
                        {
                            {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                            {"GoTo", "Home"}
                        });
                        _ExitGame();
                    }));
                }

                dialog = new ButtonDialog(title, text, buttons, true, 5f);

                // The loading layer stays up until UpdateGame calls showLayer. That callback
                // removes it and only then attaches the dialog, so the buttons cannot be pressed
                // before the update has reported back.
                System.Action showLayer = () =>
                {
                    loadingLayer.RemoveFromParent();
                    _AddEndOfGameDialogLayer(dialog);
                };
                Scene.AddLayer(loadingLayer);
                Scene.UpdateGame(new UpdateGameArgs(RevealButtonPressed, showLayer));
            }
        }

        /// <summary>
        /// Centres the dialog on a black layer with alpha 128 and adds it to the scene. The menu
        /// button's pressed action is then replaced with a no-op, so pressing continue again cannot
        /// run endGame a second time.
        /// </summary>
        private void _AddEndOfGameDialogLayer(ButtonDialog dialog)
        {
            dialog.Position = Scene.Points[AGameScene.Point.MIDDLE];

            var layer = new CocosSharp.CCLayerColor(new CocosSharp.CCColor4B(0, 0, 0, 128));
            dialog.Layer = layer;

            Scene.AddLayer(layer);
            layer.AddChild(dialog);

            MenuComponent.MenuButton.SetPressedAction(new CocosSharp.CCCallFunc(() => { return; }));
        }

        /// <summary>
        /// Stops the music before leaving the scene.
        /// </summary>
        private void _ExitGame()
        {
            Monitor<dynamic>.getInstance().dispatch("onStopMusic");
            Scene.Back();
        }

        /// <summary>
        /// Covers the screen with a loading layer and stops the music before asking the scene to
        /// replay.
        /// </summary>
        private void _ReplayGame()
        {
            Scene.AddLayer(new LoadingLayer());
            Monitor<dynamic>.getInstance().dispatch("onStopMusic");
            Scene.Replay();
        }

        /// <summary>
        /// Same pattern as replay, but opens the account history, which the coupon button uses.
        /// </summary>
        private void _AccountHistory()
        {
            Scene.AddLayer(new LoadingLayer());
            Monitor<dynamic>.getInstance().dispatch("onStopMusic");
            Scene.AccountHistory();
        }

        /// <summary>
        /// Places the decorations on the background image. extraWidth is half the margin between
        /// the full and the design width; for example, a full width of 1200 and a width of 1000
        /// give 100. Waving sprites sit inside CCNodeGrid nodes because CCWaves is a grid action.
        /// </summary>
        private void _AddBackgroundEffects()
        {
            float extraWidth = ((float)ScreenConfig.FullWidth - (float)ScreenConfig.Width)/2f;
            var seaweedLayer = new CocosSharp.CCNodeGrid();
            var seaweed = new ASprite("crossword/water/decoration/seaweed", false);
            seaweed.SetEnabled(false);
            seaweedLayer.AddChild(seaweed);
            seaweed.SetWidth(120);
            // The seaweed's left edge lands 25 units inside the design area. Adding the anchor
            // offset keeps it there whatever anchor the sprite has.
            seaweedLayer.PositionX = extraWidth + Scene.Points[AGameScene.Point.BOTTOM_LEFT].X
                                     + seaweed.AnchorPoint.X*seaweed.ContentSize.Width*seaweed.ScaleX + 25;
            seaweedLayer.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                     + seaweed.AnchorPoint.Y*seaweed.ContentSize.Height*seaweed.ScaleY + 50;
            seaweed.Color = new CocosSharp.CCColor3B(192, 192, 192);
            seaweedLayer.RunAction(new CocosSharp.CCRepeatForever(
                new CocosSharp.CCWaves(30, new CocosSharp.CCGridSize(5, 5), 10, 5, true, true)));

            // Z-orders layer the decorations: waving plants and fish at 1, the bottom strip at 2,
            // and the rock and crystal at 3, in front of the strip.
            Scene.BackgroundImage.AddChild(seaweedLayer, 1);

            var rock = new ASprite("crossword/water/decoration/rock", false);
            rock.SetEnabled(false);
            rock.SetWidth(150);
            // The rock's right edge sits on the full screen width, with (1 - anchor.X) of its
            // scaled width to the left of the anchor point.
            rock.PositionX = (float)ScreenConfig.FullWidth - rock.ContentSize.Width*rock.ScaleX*(1 - rock.AnchorPoint.X);
            rock.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                             + rock.AnchorPoint.Y*rock.ContentSize.Height*rock.ScaleY + 50;
            Scene.BackgroundImage.AddChild(rock, 3);

            var seagrassLayer = new CocosSharp.CCNodeGrid();
            var seagrass = new ASprite("crossword/water/decoration/seagrass", false);
            seagrass.SetEnabled(false);
            seagrassLayer.AddChild(seagrass);
            seagrass.SetWidth(200);
            // The seagrass node is placed from the right end of the design area, shifted by its
            // anchor offset minus its full scaled width, plus 25.
            seagrassLayer.PositionX = (float)ScreenConfig.Width + extraWidth + seagrass.AnchorPoint.X*seagrass.ContentSize.Width
                                      *seagrass.ScaleX
                                      - seagrass.ContentSize.Width*seagrass.ScaleX + 25;
            seagrassLayer.PositionY = Scene.Points[AGameScene.Point.BOTTOM_RIGHT].Y
                                      + seagrass.AnchorPoint.Y*seagrass.ContentSize.Height*seagrass.ScaleY + 75;
            seagrass.Color = new CocosSharp.CCColor3B(192, 192, 192);
            seagrassLayer.RunAction(new CocosSharp.CCRepeatForever(
                new CocosSharp.CCWaves(30, new CocosSharp.CCGridSize(5, 5), 10, 5, true, true)));
            Scene.BackgroundImage.AddChild(seagrassLayer, 1);

            var crystal = new ASprite("crossword/water/decoration/crystal", false);
            crystal.SetEnabled(false);
            crystal.SetWidth(125);
            crystal.PositionX = (float)ScreenConfig.Width + extraWidth - crystal.ContentSize.Width*crystal.ScaleX*
                                (1 - crystal.AnchorPoint.X) - 25;
            crystal.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                + crystal.AnchorPoint.Y*crystal.ContentSize.Height*crystal.ScaleY + 50;
            Scene.BackgroundImage.AddChild(crystal, 3);

            var schoolFish = new CocosSharp.CCNodeGrid();
            var fish1 = new ASprite("crossword/water/decoration/fish-left", false);
            fish1.SetEnabled(false);
            schoolFish.AddChild(fish1);
            fish1.SetWidth(220);
            schoolFish.PositionX = extraWidth + Scene.Points[AGameScene.Point.BOTTOM_LEFT].X +
                                   fish1.AnchorPoint.X*fish1.ContentSize.Width*fish1.ScaleX + 35;
            schoolFish.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                   + fish1.AnchorPoint.Y*fish1.ContentSize.Height*fish1.ScaleY + 220;
            fish1.Color = new CocosSharp.CCColor3B(192, 192, 192);

            var fish2 = new ASprite("crossword/water/decoration/fish-right", false);
            fish2.SetEnabled(false);
            schoolFish.AddChild(fish2);
            fish2.SetWidth(220);
            // The second fish is offset 345 units from the first inside the same grid node, so one
            // wave action moves the whole school.
            fish2.PositionX = 345;
            fish2.Color = new CocosSharp.CCColor3B(192, 192, 192);
            schoolFish.RunAction(new CocosSharp.CCRepeatForever(
                new CocosSharp.CCWaves(25, new CocosSharp.CCGridSize(5, 5), 10, 5, true, true)));
            Scene.BackgroundImage.AddChild(schoolFish, 1);


            var bottomLayer = new ASprite("Background_Bottom.png", true);
            bottomLayer.Color = new CocosSharp.CCColor3B(220, 220, 220);
            // SetWidth is followed by a direct ScaleX, so the final horizontal scale is the full
            // screen width divided by the image width. The vertical scale is the one SetWidth
            // produced.
            bottomLayer.SetWidth((float)ScreenConfig.Width);
            bottomLayer.ScaleX = (float)ScreenConfig.FullWidth/bottomLayer.ContentSize.Width;
            bottomLayer.AnchorPoint = CocosSharp.CCPoint.AnchorLowerLeft;
            bottomLayer.Position = new CocosSharp.CCPoint(0, 0);
            Scene.BackgroundImage.AddChild(bottomLayer, 2);
        }

        /// <summary>
        /// Builds the Reveal All confirmation on a black layer with alpha 128, and records it in
        /// OpenDialog so the back button can close it. Both answers track the choice, resume
        /// game-layer actions, remove the layer, clear OpenDialog and release the reveal button.
        /// </summary>
        private CocosSharp.CCLayer _ConfirmRevealAllDialog(String title, String message, String b1, String b2)
        {
            ButtonDialog dialog = null;
            var dialogLayer = new CocosSharp.CCLayerColor(new CocosSharp.CCColor4B(0, 0, 0, 128));
            dialog = new ButtonDialog(title, message, b1, () =>
            {
                SOLRANEXApplication.TrackEvent("AutoReveal", new Dictionary<string, string>
                {
                    {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                    {"State", "Yes"}
                });
                // The prefix already ends in "::", so this tracks names such as
                // "PLAY_FOR_FUN::MULTIPLIER::REVEAL".
                SOLRANEXApplication.TrackEvent(FlurryLegacyPrefix + "REVEAL");
                AnimationUtil.resumeAllActions(Scene.GameLayer);
                MenuComponent.HintButton.PauseListeners(false);
                MenuComponent.RevealButton.PauseListeners(false);
                // Auto play starts before RevealButtonPressed is set, and the flag is what later
                // blocks hints and is passed to UpdateGame and the bonus scene.
                Scene.UI.Auto();
                RevealButtonPressed = true;
                MenuComponent.RevealButton.runReleasedAction();
                dialogLayer.RemoveFromParent();
                OpenDialog = null;
            }, b2, () =>
            {
                SOLRANEXApplication.TrackEvent("AutoReveal", new Dictionary<string, string>
                {
                    {"Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame"},
                    {"State", "No"}
                });
                AnimationUtil.resumeAllActions(Scene.GameLayer);
                dialogLayer.RemoveFromParent();
                OpenDialog = null;
                RevealButtonPressed = false;
                MenuComponent.RevealButton.runReleasedAction();

            }, false);

            dialog.Position = Scene.Points[AGameScene.Point.MIDDLE];

            dialogLayer.AddChild(dialog);
            dialog.Layer = dialogLayer;

            OpenDialog = dialog;
            return dialogLayer;
        }

        /// <summary>
        /// Builds a quit confirmation on a plain layer with no dimming. Yes resumes actions and
        /// leaves the scene; No resumes actions, removes the layer and clears OpenDialog.
        /// </summary>
        private CocosSharp.CCLayer _ConfirmQuitDialog(String title, String message, String b1, String b2)
        {
            ButtonDialog dialog = null;
            var dialogLayer = new CocosSharp.CCLayer();
            dialog = new ButtonDialog(title, message, b1, () =>
            {
                AnimationUtil.resumeAllActions(Scene.GameLayer);
                _ExitGame();
            }, b2, () =>
            {
                AnimationUtil.resumeAllActions(Scene.GameLayer);
                dialogLayer.RemoveFromParent();
                OpenDialog = null;
            }, false);

            dialog.Position = Scene.Points[AGameScene.Point.MIDDLE];

            dialogLayer.AddChild(dialog);
            dialog.Layer = dialogLayer;

            OpenDialog = dialog;
            return dialogLayer;
        }

        /// <summary>
        /// Builds a centred two-button dialog whose first button exits and whose second replays. It
        /// is not attached to any layer here, but it is recorded as OpenDialog.
        /// </summary>
        private ButtonDialog _CreateEndOfGameDialog(string title, string message, string b1, string b2)
        {
            ButtonDialog dialog = null;

            dialog = new ButtonDialog(title, message, b1, () => { _ExitGame(); }, b2, () => { _ReplayGame(); }, false);

            dialog.Position = Scene.Points[AGameScene.Point.MIDDLE];

            OpenDialog = dialog;
            return dialog;
        }
    }
}
