/*
 * Builds the in-game pause menu as a vertical column of image buttons: sound-effect and music
 * toggles first, then two or three caller-supplied actions, with the close button wired to a
 * caller callback. Each button is registered in the inherited _callbacks map against its action
 * and subscribes this dialog for input. The returned handles are kept so UnSubscribeAll can
 * release them. Toggle states are read from and written back to the caching service and broadcast
 * as Monitor events. The switch methods open a secondary dialog on a new layer, hide this menu,
 * hand the new dialog back through a ref parameter, and their close actions undo this.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;
using SOLRANEX.Forms;
using SOLRANEX.Games.Monitor;
using System;
using System.Collections.Generic;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
    public class InGameMenuDialog : ButtonDialog
    {
        private Layouts.VerticalLayout _buttons { get; set; }

        private Layouts.HorizontalLayout _AudioButtons { get; set; }

        private bool _MusicEnabled { get; set; }

        private bool _SfxEnabled { get; set; }

        private ButtonSprite _MusicButton { get; set; }

        private ButtonSprite _SfxButton { get; set; }

        private Action _CloseAction { get; set; }

        /// <summary>
        /// When true, the how-to-play text describes the bonus round instead of the price-point
        /// rules, in a larger font.
        /// </summary>
        public bool BONUS;

        /// <summary>
        /// Selects the price-point bullets in generateHowToPlayLabel and the prize-table frame
        /// name. Only the first constructor sets it, so the other leaves it at 0.
        /// </summary>
        private int _PricePoint { get; set; }

        /// <summary>
        /// Subscription handles from every button this class creates, disposed together by
        /// UnSubscribeAll.
        /// </summary>
        private List<IDisposable> _Unsubscribers;

        /// <summary>
        /// The three callback and image pairs become buttons in that order, below the two audio
        /// toggles. _callbacks and _Unsubscribers must exist before any AddCustomMenuButton call,
        /// because each call adds to both.
        /// </summary>
        public InGameMenuDialog(int pricePoint, Action callback1, string button1Image, Action callback2, string button2Image, Action callback3, string button3Image, Action closecallback, string button4Image) : base(true)
        {
            _PricePoint = pricePoint;
            _buttons = new Layouts.VerticalLayout();
            _AudioButtons = new Layouts.HorizontalLayout();
            initAudioButtons();




            _CloseAction = closecallback;




            _callbacks = new Dictionary<ButtonSprite, Action>();
            _Unsubscribers = new List<IDisposable>();

            var service = Resolver.Resolve<ICachingService>();
            // Both toggles default to on when nothing is cached, and the stored state picks the on
            // or off frame for each button.
            _MusicEnabled = service.Get("MusicToggle", true);
            _SfxEnabled = service.Get("SfxToggle", true);
            _SfxButton = AddCustomMenuButton("crossword/menu/sfx/" + (_SfxEnabled ? "on" : "off"), _ToggleSfx, _buttons);
            _MusicButton = AddCustomMenuButton("crossword/menu/music/" + (_MusicEnabled ? "on" : "off"), _ToggleMusic, _buttons);

            AddCustomMenuButton(button1Image, callback1, _buttons);
            AddCustomMenuButton(button2Image, callback2, _buttons);
            AddCustomMenuButton(button3Image, callback3, _buttons);

            AddDialogElements(addButtons: true);
            AddBackground();
            SetCloseButton();
        }

        /// <summary>
        /// Two-action variant. _PricePoint stays 0, so how-to-play shows only the general rules and
        /// the prize-table frame name ends in 0.
        /// </summary>
        public InGameMenuDialog(Action callback1, string button1Image, 
                                Action callback2, string button2Image, 
                                Action Closecallback, string button3Image) : base(true)
        {
            _buttons = new Layouts.VerticalLayout();
            _AudioButtons = new Layouts.HorizontalLayout();
            initAudioButtons();




            _CloseAction = Closecallback;      




            _callbacks = new Dictionary<ButtonSprite, Action>();
            _Unsubscribers = new List<IDisposable>();

            var service = Resolver.Resolve<ICachingService>();
            _MusicEnabled = service.Get("MusicToggle", true);
            _SfxEnabled = service.Get("SfxToggle", true);
            _SfxButton = AddCustomMenuButton("crossword/menu/sfx/" + (_SfxEnabled ? "on" : "off"), _ToggleSfx, _buttons);
            _MusicButton = AddCustomMenuButton("crossword/menu/music/" + (_MusicEnabled ? "on" : "off"), _ToggleMusic, _buttons);

            AddCustomMenuButton(button1Image, callback1, _buttons);
            AddCustomMenuButton(button2Image, callback2, _buttons);

            AddDialogElements(addButtons: true);
            AddBackground();
            SetCloseButton();
        }

        public override void CloseDialog()
        {
            base.CloseDialog();
        }
        /// <summary>
        /// Flips the state, then persists it under the key the constructors read. Next it notifies
        /// listeners with the new value, swaps the button frame to match, and tracks the change
        /// tagged as prize or fun game.
        /// </summary>
        private void _ToggleMusic()
        {

            var service = Resolver.Resolve<ICachingService>();
            _MusicEnabled = !_MusicEnabled;
            service.Set("MusicToggle", _MusicEnabled);

            Monitor<object>.getInstance().dispatch("onMusicToggled", _MusicEnabled);

            _MusicButton.SetSpriteFrame(ThemeManager.Map("crossword/menu/music/" + (_MusicEnabled ? "on" : "off")));
            SOLRANEXApplication.TrackEvent("MusicToggle",
                new Dictionary<string, string>
                {
                    {"Page", (Scene as AGameScene).IsPrizeGame ? "PrizeGame" : "FunGame"},
                    {"State", (_MusicEnabled? "On" : "Off")}
                });

        }

        /// <summary>
        /// Same sequence as _ToggleMusic for sound effects, using the SfxToggle key and the
        /// onSoundEffectsToggled event.
        /// </summary>
        private void _ToggleSfx()
        {
            var service = Resolver.Resolve<ICachingService>();
            _SfxEnabled = !_SfxEnabled;
            service.Set("SfxToggle", _SfxEnabled);

            Monitor<object>.getInstance().dispatch("onSoundEffectsToggled", _SfxEnabled);

            _SfxButton.SetSpriteFrame(ThemeManager.Map("crossword/menu/sfx/" + (_SfxEnabled ? "on" : "off")));
            SOLRANEXApplication.TrackEvent("SfxToggle",
                new Dictionary<string, string>
                {
                    {"Page", (Scene as AGameScene).IsPrizeGame ? "PrizeGame" : "FunGame"},
                    {"State",  _SfxEnabled ? "On" : "Off" }
                });
        }

        /// <summary>
        /// Maps the inherited close button to the caller's close action. Dictionary.Add throws if
        /// that button is already a key, so this can run only once per dialog.
        /// </summary>
        public void SetCloseButton()
        {
            _callbacks.Add(CloseButton, _CloseAction);
        }

        public void initAudioButtons()
        {

        }

        /// <summary>
        /// With addButtons false nothing is added. With true, the button column gets padding and is
        /// pushed into the inherited element list.
        /// </summary>
        protected void AddDialogElements(bool addButtons)
        {
            if (addButtons)
            {
                _buttons.Padding(10f, 5f, 10f, 5f);
                _elements.Push(_buttons);
            }
        }
        /// <summary>
        /// Opens a how-to-play dialog on its own layer at the scene's middle point and hides this
        /// menu. Its close action hides and detaches that layer, resumes listeners on this menu's
        /// parent and shows the menu again. The dialog is returned through openDialog so the caller
        /// can track what is on screen.
        /// </summary>
        public void switchToHowToPlay(AGameScene gameScene, ref GameDialog openDialog)
        {
            SOLRANEXApplication.TrackEvent("HowToPlay");
            var currDialog = new ButtonDialog(true);
            currDialog.InitDialog();
            CCLabel currLabel = generateHowToPlayLabel();
            currLabel.Color = new CCColor3B(0, 0, 0);
            currDialog.Push(currLabel);
            Action CloseAction = delegate ()
            {
                currDialog.Visible = false;
                // currDialog's parent is the layer created below, so this removes that whole layer
                // from the scene.
                currDialog.Parent.RemoveFromParent();
                base.Parent.ResumeListeners(true);

                Visible = true;
            };
            currDialog.AddBackground();
            currDialog.Position = gameScene.Points[AGameScene.Point.MIDDLE];
            CCLayer layer = new CCLayer();
            layer.AddChild(currDialog, z: 0);
            gameScene.AddLayer(layer);
            currDialog._callbacks.Add(currDialog.CloseButton, CloseAction);

            // Must be after dialog created
            Visible = false;
            openDialog = currDialog;
        }

        /// <summary>
        /// Assembles the rules text. With BONUS set it uses the bonus-round text at 25pt. Otherwise
        /// it uses a general introduction plus bullets chosen by _PricePoint, at 20pt. Price points
        /// 3, 5, 10 and 20 each add their own bullets, and any other value, such as 0, adds none.
        /// </summary>
        public CCLabel generateHowToPlayLabel()
        {
            CCLabel answerLabel;
            string msg = "";

            if (BONUS)
            {
                msg += $" ●\tWait for the submarine to appear.\n"
                    + " ●\tThen tap the box or submarine\n        to reveal your prize multiplier.\n\n";
                msg += "\t○\tPlease note that multipliers do\n          not apply to the “Bonus Word”.\n";

                answerLabel = new CCLabel(msg, "Arial", 25f, CCLabelFormat.SystemFont);
            }
            else
            {
                msg += $"\n    Every Cashword game begins with hidden\n      Call Letters and one crossword puzzle.\n\n";
                msg += $" ●\tSelect any of the Call Letters\n        to reveal a hidden letter.\n"
                    + " ●\tSelect the matching letters found\n        in the puzzle to try to complete words.\n"
                    + " ●\tIf you are stuck, select the HINT button\n        to highlight your next possible move.\n";
                switch (_PricePoint)
                {
                    case 3:

                        msg += " ●\tMatching a letter may reveal a Bonus Token.\n       " +
                                "Revealing bonus tokens will potentially\n        increase your prizing according to\n        the prize table.\n";
                        msg += " ●\tIf you complete three or more words,\n         " +
                                "you win the corresponding prize\n         in the Prize Table.\n";
                        break;
                    case 5:
                        msg += " ●\tMatching a letter may reveal a Bonus Token.\n        " +
                                "Revealing bonus tokens will potentially\n        increase your prizing according\n        to the prize table.\n";
                        msg += " ●\tIf you complete three or more words, \n       " +
                                "you win the corresponding prize in\n        the Prize Table. \n";
                        msg += " ●\tUncovering Call Letters may reveal\n       “power ups,” " +
                                "which will increase the value of\n        your total prize. \n";
                        break;
                    case 10:
                        msg += " ●\tIf you complete three or more words,\n        you win the corresponding prize" +
                                "\n        in the Prize Table.\n";
                        msg += " ●\tIf you complete three or more words,\n        " +
                                "including a Treasure Word, you get to play\n        " +
                                "a “bonus game” for a chance to\n        increase your total prize.\n";
                        break;
                    case 20:
                        msg += " ●\tIf you complete three or more words,\n        you win the corresponding prize" +
                                "\n        in the Prize Table and have\n        " +
                                "an opportunity to play a bonus game for a\n        chance to increase your total prize.\n";
                        msg += " ●\tIf you complete the “Bonus Word”\n        found on the puzzle board, " +
                                "you will\n        instantly win the corresponding prize\n        in the Prize Table.\n";
                        break;
                }

                answerLabel = new CCLabel(msg, "Arial", 20f, CCLabelFormat.SystemFont);
            }
            return answerLabel;

        }

        /// <summary>
        /// Adds a close-image button to another dialog, but registers its action in this menu's
        /// _callbacks and subscribes this menu, so the press is handled here. The action hides that
        /// dialog, detaches its parent and shows this menu. Unlike the other close actions, it
        /// calls ResumeListeners with no argument.
        /// </summary>
        public void createBackButton(ButtonDialog currDialog)
        {
            Action CloseAction = delegate ()
            {
                currDialog.Visible = false;
                currDialog.Parent.RemoveFromParent();
                base.Parent.ResumeListeners();

                Visible = true;
            };
            ButtonSprite backButton = new ButtonSprite(ThemeManager.Map("crossword/menu/close"));
            sizeButtonForEndOfGameDialog(backButton);
            _Unsubscribers.Add(backButton.Subscribe(this));
            currDialog.Push(backButton);
            _callbacks.Add(backButton, CloseAction);
        }

        /// <summary>
        /// Shows the prize-table image for the current price point, scaled to 550 wide, in a dialog
        /// built like the how-to-play one. Its background is then hidden and its close button moved
        /// 113 right and 30 down. These adjustments come after AddBackground and the layer setup.
        /// </summary>
        public void switchToPrizeTable(AGameScene gameScene, ref GameDialog openDialog)
        {
            SOLRANEXApplication.TrackEvent("PrizeTable");
            var currDialog = new ButtonDialog(true);
            currDialog.InitDialog();
            var prizetable = new ASprite(ThemeManager.Map("crossword/menu/prizetable/" + _PricePoint), true);
            prizetable.SetWidth(550f);
            AnimationUtil.fixSpriteTransparencyIssue(prizetable);
            currDialog.Push(prizetable);
            Action CloseAction = delegate ()
            {
                currDialog.Visible = false;
                currDialog.Parent.RemoveFromParent();
                base.Parent.ResumeListeners(true);

                Visible = true;
            };
            currDialog.AddBackground();
            currDialog.Position = gameScene.Points[AGameScene.Point.MIDDLE];
            CCLayer layer = new CCLayer();
            layer.AddChild(currDialog, z: 0);
            gameScene.AddLayer(layer);
            currDialog._callbacks.Add(currDialog.CloseButton, CloseAction);

            // Must be after dialog created
            Visible = false;
            currDialog.SetBackgroundVisibility(false);
            currDialog.CloseButton.PositionX = currDialog.CloseButton.PositionX + 113f;
            currDialog.CloseButton.PositionY = currDialog.CloseButton.PositionY - 30f;
            openDialog = currDialog;
        }

        public void SwitchToQuitDialog(AGameScene gameScene, ref GameDialog openDialog)
        {

            var layer = new CCLayer();

            // Defined the action after to compute the dialog reference
            ButtonDialog dialog = null;
            // The lambda captures the variable dialog, not its current null value, so by the time
            // No is pressed it refers to the ButtonDialog assigned below.
            var NoAction = new Action(() =>
            {
                SOLRANEXApplication.TrackEvent("QuitGame", new Dictionary<string, string>
                    {
                        {"Page", (Scene as AGameScene).IsPrizeGame? "PrizeGame": "FunGame" },
                        {"Response", "No"}
                    });

                // Close the dialog
                dialog.Visible = false;
                dialog.Parent.RemoveFromParent();

                // Make the menu dialog visible again
                Visible = true;
                base.Parent.ResumeListeners(true);

            });
            // Yes tracks the answer and goes through _ExitGame, so on this path the menu is never
            // made visible again.
            dialog = new ButtonDialog("Quit Game?", "Are you sure you want to quit?\n", "Yes", () =>
            {
                SOLRANEXApplication.TrackEvent("QuitGame", new Dictionary<string, string>
                    {
                        {"Page", (Scene as AGameScene).IsPrizeGame? "PrizeGame": "FunGame"},
                        {"Response", "Yes"}
                    });
                _ExitGame(gameScene);
            }, "No", NoAction, false);

            dialog.Position = gameScene.Points[AGameScene.Point.MIDDLE];
            layer.AddChild(dialog, z: 0);
            // Unlike the other sub-dialogs, this one is also given a reference to its layer.
            dialog.Layer = layer;
            gameScene.AddLayer(layer);
            Visible = false;
            openDialog = dialog;

        }
        /// <summary>
        /// Text-labelled counterpart of AddCustomMenuButton on the blank frame. It also applies
        /// initializeEndOfGameButtonBehaviour.
        /// </summary>
        public void AddButton(string text, Action callback, Layouts.FlowLayout layout)
        {
            var button = new ButtonSprite(ThemeManager.Map("BlankButton"));
            sizeButtonForEndOfGameDialog(button);
            initializeEndOfGameButtonBehaviour(button);
            button.AddLabel(text, "Arial", 25f, CCColor3B.White);
            _Unsubscribers.Add(button.Subscribe(this));
            layout.Push(button);
            _callbacks.Add(button, callback);
        }

        /// <summary>
        /// Creates a button from the themed frame at the fixed width, subscribes this dialog and
        /// keeps the handle. It then appends the button to the given layout and maps it to the
        /// callback. The button is returned so the toggles can swap its frame later.
        /// </summary>
        public ButtonSprite AddCustomMenuButton(string frameName, Action callback, Layouts.FlowLayout layout)
        {
            var button = new ButtonSprite(ThemeManager.Map(frameName));
            sizeButtonForEndOfGameDialog(button);
            _Unsubscribers.Add(button.Subscribe(this));
            layout.Push(button);
            _callbacks.Add(button, callback);
            return button;
        }

        /// <summary>
        /// Sets every button this menu sizes through this override to a width of 290.
        /// </summary>
        public override void sizeButtonForEndOfGameDialog(ButtonSprite button)
        {
            button.SetWidth(290f);
        }
        /// <summary>
        /// Disposes each stored subscription in insertion order.
        /// </summary>
        public void UnSubscribeAll()
        {
            foreach (IDisposable unsubscriber in _Unsubscribers)
            {
                unsubscriber.Dispose();
            }
        }

        /// <summary>
        /// Sends the onStopMusic event before telling the scene to exit.
        /// </summary>
        private void _ExitGame(AGameScene scene)
        {
            Monitor<object>.getInstance().dispatch("onStopMusic");
            
            scene.Exit();

        }







    }
}
