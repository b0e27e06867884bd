/*
 * Underwater theme for the bonus scene. The constructor registers asset keys with Mapper and tints
 * the scene, and the scene hooks then add animated decorations, show the end-of-game dialog and
 * run the in-game menu. OpenDialog holds whichever menu dialog is showing: openMenu sets it and
 * pauses the game layer's actions, and the menu's close callback or onBackButtonPressed resumes
 * those actions and clears it. onMultiplierAppeared builds a ButtonDialog from the scene's Chunked
 * texts and shows it only through the callback passed to Scene.UpdateGame, while a loading layer
 * covers the wait. Each navigation button logs a GameOver event before exiting, replaying or
 * opening account history.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

using CocosSharp;

using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Bonus.Sprites;
using DorreVel.Shared.Helpers;

using SOLRANEX.Games.Monitor;
using SOLRANEX.Forms;

namespace DorreVel.Shared.Renderers.Games.Bonus.Themes.Water
{
    class WaterTheme : GameTheme
    {

        IAnimation Seaweed;
        IAnimation Fish;

        /// <summary>
        /// Holds the menu dialog that is showing, or null. It is passed by ref to the dialog's
        /// switch methods so they can replace it, and onBackButtonPressed checks it to decide
        /// whether the back press is handled here.
        /// </summary>
        public GameDialog OpenDialog;

        /// <summary>
        /// Keys are the names sprites in this code ask for, such as the crossword/water/decoration
        /// keys used by _AddBackgroundEffects. Values are this theme's image file names.
        /// </summary>
        public WaterTheme(AGameScene scene) : base(scene, "water")
        {
            // add theme specific mapped pieces
            Mapper.Add(new Dictionary<string, string>()
            {
                //generic buttons
                {"PurpleButton", "Button_Purple_Up.png"},
                {"PurpleButton/Down", "Button_Purple_Down.png"},

                {"crossword/revealButton", "button-reveal-all.png"},
                {"crossword/hintButton", "button-hint.png"},
                {"crossword/blankButton", "button-blank.png"},
                {"crossword/labelGradient", "LabelGradient.png"},


                //hint manager
                {"crossword/grid/tile/covered", "Bubble.png"},


                //cursor
                {"BlueStarfish", "Blue_Starfish.png"},

                //dialog
                {"dialog/sunkentreasure/top", "sunken_dialog_top.png" },
                {"dialog/sunkentreasure/bottom", "sunken_dialog_bottom.png" },
                {"dialog/sunkentreasure/middle", "sunken_dialog_middle.png"},
                {"dialog/close_button", "sunken_dialog_close_button.png" },

                //decoration
                {"crossword/water/decoration/seaweed",  "Seaweed.png"},
                {"crossword/water/decoration/seagrass", "Sea Plants.png"},
                {"crossword/water/decoration/rock", "rock.png"},
                {"crossword/water/decoration/coral", "Pink Coral bottom.png"},
                {"crossword/water/decoration/crystal", "crystal.png"},
                {"crossword/water/decoration/fish-left", "School of Fish - Left.png"},
                {"crossword/water/decoration/fish-right", "School of Fish - Right.png"},

                // menu
                {"crossword/menu/sfx/on", "btn_sound_on.png"},
                {"crossword/menu/sfx/off", "btn_sound_off.png"},
                {"crossword/menu/music/on", "btn_music_on.png"},
                {"crossword/menu/music/off", "btn_music_off.png"},
                {"crossword/menu/prizes", "btn_prize_table.png"},
                {"crossword/menu/how_to_play", "btn_how_to_play.png"},
                {"crossword/menu/quit", "btn_logout.png"},
                {"crossword/menu/close", "btn_close.png"},
            });

            // add bonus related assets
            Mapper.Add("bonus/coin", "Coin.png");
            Mapper.Add("bonus/box/blank", "Blank Box.png");
            Mapper.Add("bonus/box/5X", "Box 5X.png");
            Mapper.Add("bonus/explosion", "Explosion.png");
            Mapper.Add("bonus/box/initial", "Inital Box.png");
            Mapper.Add("bonus/missile", "Missle.png");
            Mapper.Add("bonus/meter/empty", "Multipler Progress Bar blank.png");
            Mapper.Add("bonus/meter/full", "Multipler Progress Bar full.png");
            Mapper.Add("bonus/submarine", "Submarine.png");
            Mapper.Add("bonus/target", "Target.png");
            Mapper.Add("bonus/titleboard", "Title Board.png");
            Mapper.Add("BlankButton", "sunken_button_blank.png");
            Mapper.Add("BlankButtonPressed", "sunken_button_blank_pressed.png");
            Mapper.Add("DialogCloseButton", "dialog_close_button.png");

            Mapper.Add("dialog/big_button", "BIG_sunken_button_blank.png");
            Mapper.Add("dialog/big_button/pressed", "BIG_sunken_button_blank_pressed.png");
            Mapper.Add("ReturnHome", "ReturnHome.png");
            Mapper.Add("PlayNew", "PlayNew.png");
            Mapper.Add("PlayNext", "PlayNext.png");
            Mapper.Add("bonus/woodenSign", "Wood Panel Sub.png");
            Mapper.Add("bonus/cashwordWin", "CASHWORDWIN.png");
            Mapper.Add("bonus/instantWin", "INSTANTWIN.png");
            Mapper.Add("bonus/multiplier", "MULTIPLIER.png");
            Mapper.Add("bonus/totalPrize", "TOTALPRIZE.png");

            Mapper.Add("bonus/startingPrizeTitle", "StartingPrizeTitle.png");
            Mapper.Add("bonus/instantWinTitle", "InstantPrizeTitle.png");
            Mapper.Add("bonus/multiplierTitle", "MultiplierTitle.png");
            Mapper.Add("bonus/totalPrizeTitle", "TotalPrizeTitle.png");



            // Builds the 22 explosion frame keys used by BoxExplosionAnimation by offsetting each
            // index by 48: frame0 maps to "Full box FPO_00048.png" and frame21 maps to "Full box
            // FPO_00069.png".
            for (int frame = 0; frame < 22; frame++)
            {
                Mapper.Add("bonus/explosion/frame" + frame, "Full box FPO_000" + (frame + 48) + ".png");
            }

            // Cannon frame names pad the index to five digits, so frame 7 maps to "Canon
            // Fire_00007.png" and frame 61 maps to "Canon Fire_00061.png".
            for (int frame = 0; frame < 62; frame++)
            {
                Mapper.Add("bonus/cannon/frame" + frame, "Canon Fire_" + frame.ToString().PadLeft(5, '0') + ".png");
            }

            Mapper.Add("bonus/multipliers/1A", "1XA.png");
            Mapper.Add("bonus/multipliers/1B", "1XB.png");
            Mapper.Add("bonus/multipliers/2A", "2XA.png");
            Mapper.Add("bonus/multipliers/2B", "2XB.png");
            Mapper.Add("bonus/multipliers/3A", "3XA .png");
            Mapper.Add("bonus/multipliers/3B", "3XB.png");
            Mapper.Add("bonus/multipliers/5A", "5XA.png");
            Mapper.Add("bonus/multipliers/5B", "5XB.png");
            Mapper.Add("bonus/multipliers/10A", "10XA.png");
            Mapper.Add("bonus/multipliers/10B", "10XB.png");
            Mapper.Add("bonus/multipliers/20A", "20XA.png");
            Mapper.Add("bonus/multipliers/20B", "20XB.png");
            Mapper.Add("bonus/multipliers/50A", "50XA.png");
            Mapper.Add("bonus/multipliers/50B", "50XB.png");

            Mapper.Add("empty-checkbox", "empty_checkbox.png");
            Mapper.Add("full-checkbox", "full_checkbox.png");


            // The background image is dimmed to light grey at opacity 220 of 255, and the game
            // layer is tinted blue. _AddBackgroundEffects later attaches every decoration to this
            // same background image.
            scene.BackgroundImage.SetImage("Background_Blank.png");
            scene.BackgroundImage.Color = new CCColor3B(192, 192, 192);
            scene.BackgroundImage.Opacity = 220;
            scene.GameLayer.Color = new CCColor3B(64, 164, 223);
            
        }

        public void onAfterSceneEnter(CCScene scene)
        {
            // The hook can be called with any scene, so decorations are added only for this
            // theme's own scene. A second call for the same scene would add a second set.
            if (Scene.Equals(scene))
            {
                _AddBackgroundEffects();
            }
        }

        public void onAfterComponentDraw(BonusComponent component)
        {
        }

        public void onBeforeComponentLayout(BonusComponent component, Layout layout)
        {
        }

        public void onAfterComponentLayout(BonusComponent component, Layout layout)
        {
        }

        /// <summary>
        /// Returns false when the press was used to close the open menu dialog, and true to let the
        /// caller carry on with its default back handling.
        /// </summary>
        public bool onBackButtonPressed(AGameScene scene)
        {
            if (scene.Equals(Scene) && OpenDialog != null)
            {
                OpenDialog.CloseDialog();
                // Actions must be resumed here because openMenu paused them. Clearing OpenDialog
                // afterwards makes the next back press fall through to true.
                AnimationUtil.resumeAllActions(Scene.GameLayer);
                OpenDialog = null;
                return false;
            }

            return true;
        }

        public void onMultiplierAppeared(BonusComponent component)
        {
            // Created now but added only just before UpdateGame, and removed by the callback once
            // the dialog is ready.
            var loading = new LoadingLayer();
            
            // The title always comes from eog_title. The optional lines eog_1 to eog_3 are added
            // in that order, and only when the key is present and its value is non-null.
            var chunked = (Scene as GameScene).Chunked;

            var title = new LabelConfig(chunked["eog_title"], "Arial", 40);
            var labels = new List<LabelConfig>();
            var buttons = new List<ButtonConfig>();

            if (chunked.ContainsKey("eog_1") && chunked["eog_1"] != null)
            {
                labels.Add(new LabelConfig(chunked["eog_1"]));
            }

            if (chunked.ContainsKey("eog_2") && chunked["eog_2"] != null)
            {
                labels.Add(new LabelConfig(chunked["eog_2"]));
            }

            if (chunked.ContainsKey("eog_3") && chunked["eog_3"] != null)
            {
                // The third line is styled apart from the others, in a white 20-point bitmap font.
                var disclaim = new LabelConfig(chunked["eog_3"],
                                                "opensans-extrabold.fnt",
                                                20,
                                                CCLabelFormat.BitMapFont);
                disclaim.Color = CCColor3B.White;
                labels.Add(disclaim);
            }

            // Choosing buttons, for example: game_type "2" with prize_type "Coupon" and
            // next_or_home "1" gives View Coupon then PlayNext. game_type "2" with any other
            // next_or_home gives ReturnHome. Any other game_type, or none, gives PlayNew and
            // ReturnHome.
            if (chunked.ContainsKey("game_type"))
            {
                // The coupon button is added before the navigation button, so it comes first in
                // the dialog's button list.
                if (chunked["game_type"] == "2" && chunked["prize_type"] == "Coupon")
                {
                    buttons.Add(new ButtonConfig("\nView Coupon\n", () =>
                    {
                        _AccountHistory();
                    }));

                }

                if (chunked["game_type"] == "2")
                {
                    if (chunked["next_or_home"] == "1")
                    {
                        buttons.Add(new ButtonConfig("PlayNext", () =>
                        {
                            // Every navigation button logs the same GameOver event. Page tells
                            // prize games from fun games, and GoTo records PlayAgain or Home
                            // before the scene changes.
                            var eventName = "GameOver";
                            var parameters = new Dictionary<string, string>() { { "Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame" } };
                            parameters.Add("GoTo", "PlayAgain");
                            SOLRANEXApplication.TrackEvent(eventName, parameters);
                            _ReplayGame();
                        }));
                    }
                    else
                    {
                        buttons.Add(new ButtonConfig("ReturnHome", () =>
                        {
                            var eventName = "GameOver";
                            var parameters = new Dictionary<string, string>() { { "Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame" } };
                            parameters.Add("GoTo", "Home");
                            SOLRANEXApplication.TrackEvent(eventName, parameters);
                            _ExitGame();
                        }));
                    }
                }
                else
                {
                    buttons.Add(new ButtonConfig("PlayNew", () =>
                    {
                        var eventName = "GameOver";
                        var parameters = new Dictionary<string, string>() { { "Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame" } };
                        parameters.Add("GoTo", "PlayAgain");
                        SOLRANEXApplication.TrackEvent(eventName, parameters);
                        _ReplayGame();
                    }));

                    buttons.Add(new ButtonConfig("ReturnHome", () =>
                    {
                        var eventName = "GameOver";
                        var parameters = new Dictionary<string, string>() { { "Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame" } };
                        parameters.Add("GoTo", "Home");
                        SOLRANEXApplication.TrackEvent(eventName, parameters);
                        _ExitGame();
                    }));
                }
            }
            else
            {
                // With no game_type key the dialog offers the same two buttons as a non-"2" game
                // type.
                buttons.Add(new ButtonConfig("PlayNew", () =>
                {
                
                    var eventName = "GameOver";
                    var parameters = new Dictionary<string, string>() { { "Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame" } };
                    parameters.Add("GoTo", "PlayAgain");
                    SOLRANEXApplication.TrackEvent(eventName, parameters);
                    _ReplayGame();
                }));

                buttons.Add(new ButtonConfig("ReturnHome", () =>
                {
                    var eventName = "GameOver";
                    var parameters = new Dictionary<string, string>() { { "Page", Scene.IsPrizeGame ? "PrizeGame" : "FunGame" } };
                    parameters.Add("GoTo", "Home");
                    SOLRANEXApplication.TrackEvent(eventName, parameters);
                    _ExitGame();
                }));
            }


            // The dialog is positioned here but is not attached to anything until cb runs.
            var leadForSth = new ButtonDialog(title, labels, buttons, true);
            leadForSth.Position = Scene.Points[AGameScene.Point.MIDDLE];

            // cb takes down the loading layer first, then adds a black layer at alpha 128 of 255
            // that dims the game behind the dialog, and then places the dialog on it.
            Action cb = () =>
            {
                Scene.RemoveChild(loading, true);
                CCLayer sceneContainer = new CCLayerColor(new CCColor4B(0, 0, 0, 128));
                Scene.AddLayer(sceneContainer);
                sceneContainer.AddChild(leadForSth);
            };

            Scene.AddLayer(loading);

            // The dialog appears only when UpdateGame invokes cb. Until then the loading layer
            // stays on screen.
            Scene.UpdateGame(new UpdateGameArgs((Scene as GameScene).Skipped, cb));
        }

        private void _ExitGame()
        {
            // Music is stopped before leaving so it does not carry past the exit.
            Monitor<object>.getInstance().dispatch("onStopMusic");
            Scene.Exit();
        }

        private void _ReplayGame()
        {
            // A loading layer covers the scene while the replay is prepared, and music stops
            // first, as it does for account history below.
            Scene.AddLayer(new LoadingLayer());
            Monitor<object>.getInstance().dispatch("onStopMusic");
            Scene.Replay();
        }

        private void _AccountHistory()
        {
            Scene.AddLayer(new LoadingLayer());
            Monitor<object>.getInstance().dispatch("onStopMusic");
            Scene.AccountHistory();
        }

        public void onButtonPressBegin(ButtonSprite sprite)
        {
            // Only the button named "MENU" opens the menu. Presses on any other button are ignored
            // by this theme.
            if (sprite.Name.Equals("MENU"))
            {
                openMenu(sprite);
            }
        }

        public void openMenu(ButtonSprite sprite)
        {
            // A dim layer at alpha 128 sits under the menu and is removed as a whole when the menu
            // closes.
            CCLayer dialogLayer = new CCLayerColor(new CCColor4B(0, 0, 0, 128));

            // The variable is declared as null before construction so the callbacks below can
            // refer to it. They run only on button presses, after the assignment is done.
            Games.Crossword.Themes.Water.Sprites.InGameMenuDialog dialog = null;
            dialog = new Games.Crossword.Themes.Water.Sprites.InGameMenuDialog(
                callback1: () =>
                {
                    // Listeners are paused before switching to How to Play. BONUS is set so the
                    // dialog knows it was opened from the bonus game, and OpenDialog goes by ref
                    // so the new dialog can take its place.
                    dialog.PauseListeners(true);
                    dialog.BONUS = true;
                    dialog.switchToHowToPlay(Scene, ref OpenDialog);
                },
                button1Image: "crossword/menu/how_to_play",

                callback2: () =>
                {
                    dialog.PauseListeners(true);
                    dialog.SwitchToQuitDialog(Scene, ref OpenDialog);
                },
                button2Image: "crossword/menu/quit",
                Closecallback: () =>
                {
                    // Closing undoes openMenu in reverse: it removes the dim layer, forgets the
                    // dialog, resumes the paused actions and returns the menu button to its
                    // released look.
                    dialogLayer.RemoveFromParent();
                    OpenDialog = null;
                    AnimationUtil.resumeAllActions(Scene.GameLayer);
                    sprite.runReleasedAction();
                },
                button3Image: "crossword/menu/close");

            // Pausing here is paired with the resume calls in the close callback and
            // onBackButtonPressed. Any path that dismisses the menu without one of them leaves the
            // game layer paused.
            AnimationUtil.pauseAllActions(Scene.GameLayer);

            dialogLayer.AddChild(dialog);
            dialog.Position = Scene.Points[AGameScene.Point.MIDDLE];
            // OpenDialog is set before the layer is added, so a back press at any point after this
            // finds the dialog to close.
            dialog.Layer = dialogLayer;
            OpenDialog = dialog;
            Scene.AddLayer(dialogLayer);
        }

        private void _AddBackgroundEffects()
        {
            // Half the width by which the full screen exceeds the design width. For example,
            // FullWidth 1024 and Width 768 give 128, which shifts decorations from the design area
            // into the centred region.
            var iPad_Overlap = (float)(ScreenConfig.FullWidth - ScreenConfig.Width) / 2;
            // seaweed movements
            CCNodeGrid containerSeaweed = new CCNodeGrid();
            ASprite decoSeaweed = new ASprite("crossword/water/decoration/seaweed");
            decoSeaweed.SetEnabled(false);
            containerSeaweed.AddChild(decoSeaweed);
            decoSeaweed.SetWidth(120);
            // Adding anchor times scaled width turns the anchor-based position into a left edge.
            // The seaweed's left edge lands 25 points right of BOTTOM_LEFT.X plus the overlap, and
            // its bottom edge sits on BOTTOM_LEFT.Y.
            containerSeaweed.PositionX = iPad_Overlap + Scene.Points[AGameScene.Point.BOTTOM_LEFT].X
                                               + (decoSeaweed.AnchorPoint.X * decoSeaweed.ContentSize.Width * decoSeaweed.ScaleX)
                                               + 25f;
            containerSeaweed.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                               + (decoSeaweed.AnchorPoint.Y * decoSeaweed.ContentSize.Height * decoSeaweed.ScaleY)
                                               + 0f;
            decoSeaweed.Color = new CCColor3B(192, 192, 192);
            // The wave distortion is a grid effect, so it runs on the CCNodeGrid container rather
            // than the sprite. It runs for 30 seconds on a 5 by 5 grid and repeats forever.
            containerSeaweed.RunAction(new CCRepeatForever(new CCWaves(30, new CCGridSize(5, 5),
                10, 5, true, true)));

            // Z-orders on BackgroundImage set the layering: the waving plants and fish at 1, the
            // ocean floor at 2, and the rock and crystal at 3, drawn over the floor.
            Scene.BackgroundImage.AddChild(containerSeaweed, 1);
            


            // rock decoration
            var decoRock = new ASprite("crossword/water/decoration/rock");
            decoRock.SetEnabled(false);
            decoRock.SetWidth(150);
            // Subtracting the part of the scaled width right of the anchor puts the rock's right
            // edge on the full screen's right edge. With scaled width 150 and anchor 0.5, its
            // centre sits at FullWidth minus 75.
            decoRock.PositionX = ((float)ScreenConfig.FullWidth)
                                 - (decoRock.ContentSize.Width * decoRock.ScaleX)
                                 * (1.0f - decoRock.AnchorPoint.X);
            decoRock.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                 + (decoRock.AnchorPoint.Y * decoRock.ContentSize.Height * decoRock.ScaleY)
                                 + 50f;

            Scene.BackgroundImage.AddChild(decoRock, 3);

            // seagrass movement
            CCNodeGrid containerGrass = new CCNodeGrid();
            ASprite decoGrass = new ASprite("crossword/water/decoration/seagrass");
            decoGrass.SetEnabled(false);
            containerGrass.AddChild(decoGrass);
            decoGrass.SetWidth(200);
            // The left edge lands at Width plus the overlap, minus the scaled width, plus 25. So
            // the seagrass's right edge pokes 25 points past the right edge of the design area.
            containerGrass.PositionX = ((float)ScreenConfig.Width)
                                               + iPad_Overlap
                                               + (decoGrass.AnchorPoint.X * decoGrass.ContentSize.Width * decoGrass.ScaleX)
                                               - decoGrass.ContentSize.Width * decoGrass.ScaleX
                                               + 25f;
            containerGrass.PositionY = Scene.Points[AGameScene.Point.BOTTOM_RIGHT].Y
                                               + (decoGrass.AnchorPoint.Y * decoGrass.ContentSize.Height * decoGrass.ScaleY)
                                               + 75f;
            decoGrass.Color = new CCColor3B(192, 192, 192);
            containerGrass.RunAction(new CCRepeatForever(new CCWaves(30, new CCGridSize(5, 5),
                10, 5, true, true)));

            Scene.BackgroundImage.AddChild(containerGrass, 1);

            

            // crystal decoration
            var decoCrystal = new ASprite("crossword/water/decoration/crystal");
            decoCrystal.SetEnabled(false);
            decoCrystal.SetWidth(125);
            // The crystal's right edge ends 25 points inside the right edge of the design area,
            // shifted by the overlap, and its bottom is raised 50 points like the rock's.
            decoCrystal.PositionX = ((float)ScreenConfig.Width) 
                                 + iPad_Overlap 
                                 - (decoCrystal.ContentSize.Width * decoCrystal.ScaleX)
                                 * (1.0f - decoCrystal.AnchorPoint.X) - 25f;
            decoCrystal.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                 + (decoCrystal.AnchorPoint.Y * decoCrystal.ContentSize.Height * decoCrystal.ScaleY)
                                 + 50f;

            Scene.BackgroundImage.AddChild(decoCrystal, 3);


            // fish decoration
            CCNodeGrid containerFishL = new CCNodeGrid();
            ASprite decoFishL = new ASprite("crossword/water/decoration/fish-left", false);
            decoFishL.SetEnabled(false);
            containerFishL.AddChild(decoFishL);
            decoFishL.SetWidth(220);
            // The left school's left edge sits 35 points in from the left of the design area, and
            // its bottom is raised 220 points.
            containerFishL.PositionX = iPad_Overlap + Scene.Points[AGameScene.Point.BOTTOM_LEFT].X
                                               + (decoFishL.AnchorPoint.X * decoFishL.ContentSize.Width * decoFishL.ScaleX) + 35F;
            containerFishL.PositionY = Scene.Points[AGameScene.Point.BOTTOM_LEFT].Y
                                               + (decoFishL.AnchorPoint.Y * decoFishL.ContentSize.Height * decoFishL.ScaleY) + 220F;

            decoFishL.Color = new CCColor3B(192, 192, 192);

            ASprite decoFishR = new ASprite("crossword/water/decoration/fish-right", false);
            decoFishR.SetEnabled(false);
            // Both schools share one grid container, so a single wave effect distorts them
            // together.
            containerFishL.AddChild(decoFishR);
            decoFishR.SetWidth(220);

            // This position is relative to the container, so the right school stays 345 points to
            // the right of it wherever the container is placed.
            decoFishR.PositionX = 345;
            decoFishR.Color = new CCColor3B(192, 192, 192);

            // The fish waves run 25 seconds per cycle, against 30 for the plants, so the two
            // effects drift out of step.
            containerFishL.RunAction(new CCRepeatForever(new CCWaves(25, new CCGridSize(5, 5),
               10, 5, true, true)));
            
            Scene.BackgroundImage.AddChild(containerFishL, 1);

            // ocean floor
            var decoOceanFloor = new ASprite("Background_Bottom.png", true);
            decoOceanFloor.Color = new CCColor3B(220, 220, 220);

            decoOceanFloor.SetWidth((float)ScreenConfig.Width);
            // ScaleX is set after SetWidth so the floor stretches across the full screen width.
            // Any vertical scale that SetWidth applied is kept.
            decoOceanFloor.ScaleX = ((float)ScreenConfig.FullWidth) / decoOceanFloor.ContentSize.Width;
            decoOceanFloor.AnchorPoint = CCPoint.AnchorLowerLeft;
            // With a lower-left anchor at (0, 0), the floor hugs the bottom-left corner of the
            // background image.
            decoOceanFloor.Position = new CCPoint(0, 0);

            Scene.BackgroundImage.AddChild(decoOceanFloor, 2);
        }



    }
}
