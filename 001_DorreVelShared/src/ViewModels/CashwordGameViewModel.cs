/*
 * Runs the crossword ("cashword") game inside a CocosSharp view for the game page. When the view
 * is created, the view model loads the sprite sheets, shows a blank InitScene and then triggers
 * ShowGameCommand. That command turns the game's JSON data into a GameScene that is flagged as a
 * prize game unless the mode is FUN. The back, exit, replay and account-history commands always
 * reset the director to a fresh InitScene before handing control back to App.Instance page
 * callbacks. The game view is held in the static InteractiveGameViewModel.MainGameView, so it is
 * shared by every instance.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.ViewModels;

using SOLRANEX.App.Shared.Pages;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Application;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.Services.Game.History;
using SOLRANEX.Core.Services.Entries;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;

using CocosSharp;

using DorreVel.Shared.Helpers;
using DorreVel.Shared.Views;
using DorreVel.Shared.Services.Cashword;
using DorreVel.Shared.Services.Mobile;
using DorreVel.Shared.Renderers.Games;

using Newtonsoft.Json.Linq;
using DorreVel.Shared.Renderers.Games.Crossword;

namespace DorreVel.Shared.ViewModels
{
    public class CashwordGameViewModel : InteractiveGameViewModel
    {

        public CashwordGameViewModel(Double dimensionSize, Boolean isPortrait) : base(dimensionSize, isPortrait)
        {
        }

        protected override Task ExecuteReplayGameCommand()
        {
            // Clears the finished game first. FUN mode then asks the game page for another fun
            // game, and any other mode moves on to the next prize game.
            InteractiveGameViewModel.MainGameView.Director.ReplaceScene(InitScene());
            if (_Mode == MODE.FUN)
            {
                if (App.Instance.GamePage.RequestFunGameCommand != null && App.Instance.GamePage.RequestFunGameCommand.CanExecute("Fun"))
                {
                    App.Instance.GamePage.RequestFunGameCommand.Execute("Fun");
                }
            }
            else
            {
                App.Instance.onGamePagePlayNextPrizeGame();
            }
            // The work is synchronous, so the method returns an already-completed task.
            return Task.FromResult(0);
        }
        protected override void ExecuteBackCommand()
        {
            try
            {
                // Back presses are handed to the running game scene. The page is left only when
                // that scene returns true, and nothing happens when the running scene is not an
                // AGameScene.
                AGameScene customGame = InteractiveGameViewModel.MainGameView.Director.RunningScene as AGameScene;
                if (customGame != null)
                {
                    if (customGame.OnBackButtonPressed())
                    {
                        SOLRANEXApplication.EndTimedEvent("PlayGame");
                        this.ExecuteExitCommand();
                    }
                }
            }
            catch (Exception ex)
            {
                SOLRANEXApplication.LogException(ex);
            }
        }

        protected override void ExecuteExitCommand()
        {
            // Replaces the game with a blank scene and broadcasts onStopMusic through the Monitor
            // before the game page is left.
            InteractiveGameViewModel.MainGameView.Director.ReplaceScene(InitScene());
            Monitor<object>.getInstance().dispatch("onStopMusic");
            App.Instance.onGamePageBack();
        }

        protected override void ExecuteAccHistoryCommand()
        {
            // A running game is ended, along with its PlayGame timed event, before the history
            // page is shown; otherwise the view moves straight to history.
            if (InteractiveGameViewModel.MainGameView.Director.RunningScene as AGameScene != null)
            {
                SOLRANEXApplication.EndTimedEvent("PlayGame");

                this.ExecuteExitCommand();
            }
            App.Instance.onAccountHistoryPageBack();
        }
        protected override void ExecuteShowGameCommand()
        {
            if (this.InteractiveGame.Data != null)
            {
                // InteractiveGame.Data must be a JToken shaped like CustomCrosswordGameData. Its
                // PricePoint is passed to the scene, and the raw token becomes the scene's
                // UserData.
                CustomCrosswordGameData crossword = ((JToken)this.InteractiveGame.Data).ToObject<CustomCrosswordGameData>();
                InteractiveGameViewModel.MainGameView.Director.ReplaceScene(InitScene());
                IApplicationService applicationService = Resolver.Resolve<IApplicationService>();

                CCScene gameScene = null;
                // Both branches build the same scene and differ only in IsPrizeGame, which is
                // false in FUN mode and true otherwise.
                if (_Mode == MODE.FUN)
                {
                    gameScene = new GameScene(InteractiveGameViewModel.MainGameView, crossword.PricePoint);
                    (gameScene as AGameScene).IsPrizeGame = false;
                }
                else
                {
                    gameScene = new GameScene(InteractiveGameViewModel.MainGameView, crossword.PricePoint);
                    (gameScene as AGameScene).IsPrizeGame = true; ;
                }
                
                gameScene.UserData = this.InteractiveGame.Data;

                InteractiveGameViewModel.MainGameView.Director.ReplaceScene(gameScene);

                // Subscribes this view model to the new scene through the shared Monitor.
                Monitor<object>.getInstance().Subscribe(this, gameScene);
            }
            else
            {
                String title = "Alert";
                String message = "Error loading game data. Please, try again.";
                App.Log("CashwordGameViewModel.ExecuteShowGameCommand", "GameData is null. Can't start game.", false, MobilePriority.Error);

                // Without data the game cannot start, so the alert and the return to HomePage are
                // run on the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.Current.MainPage.DisplayAlert(title, message, "Close");
                    await this.Navigation.PushAsync(App.Instance.HomePage, false);
                });
            }
        }

        protected override async Task ExecuteUpdateGameCommand(Object arg)
        {
            // The argument must be an UpdateGameArgs, and any other type throws
            // InvalidCastException. The callback runs only after the service call completes, and
            // it is skipped when no IGamesService resolves.
            UpdateGameArgs args = (UpdateGameArgs)arg;
            IGamesService gameService = Resolver.Resolve<IGamesService>();

            if (gameService != null)
            {
                await gameService?.UpdateGame("cashword", this.InteractiveGame.Id, args.Skipped, true);
                args.Callback();
            }
        }

        protected override void HandleViewCreated(Object sender, System.EventArgs e)
        {
            // Stores the created view in the shared static field, and a sender that is not a
            // CCGameView leaves the setup undone.
            InteractiveGameViewModel.MainGameView = sender as CCGameView;
            if (InteractiveGameViewModel.MainGameView != null)
            {
                InteractiveGameViewModel.MainGameView.DesignResolution = new CCSizeI((Int32)DesignResolution.Width, (Int32)DesignResolution.Height);

                // Starts the view on a blank scene so that it has a running scene before the
                // sprite sheets load.
                InteractiveGameViewModel.MainGameView.RunWithScene(InitScene());

                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-1.plist"
                                                                         , "mi_sunken_treasure-1.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-2.plist"
                                                                         , "mi_sunken_treasure-2.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-3.plist"
                                                                         , "mi_sunken_treasure-3.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-4.plist"
                                                                         , "mi_sunken_treasure-4.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-5.plist"
                                                                         , "mi_sunken_treasure-5.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-6.plist"
                                                                         , "mi_sunken_treasure-6.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-7.plist"
                                                                         , "mi_sunken_treasure-7.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-8.plist"
                                                                         , "mi_sunken_treasure-8.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-9.plist"
                                                                         , "mi_sunken_treasure-9.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("crossword_button_links.plist"
                                                                         , "crossword_button_links.png");

                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure_call_background.plist"
                                                                         , "mi_sunken_treasure_call_background.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure_dialog.plist"
                                                                         , "mi_sunken_treasure_dialog.png");
                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure_menu_buttons.plist"
                                                                         , "mi_sunken_treasure_menu_buttons.png");
                Int32 i;
                // Loads the numbered bonus-game sheets 1 to 19, so a 20th sheet would need the
                // loop bound raised to 21.
                for (i = 1; i < 20; i++)
                {
                    CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFrames("mi_sunken_treasure-bonus-game-" + i.ToString() + ".plist"
                                                                             , "mi_sunken_treasure-bonus-game-" + i.ToString() + ".png");
                }



                // Marks the view as loaded, then refreshes ShowGameCommand so that its CanExecute
                // reflects the new LoadingCount before it is executed.
                LoadingCount--;

                ShowGameCommand.ChangeCanExecute();
                if (ShowGameCommand != null && ShowGameCommand.CanExecute(null))
                {

                    ShowGameCommand.Execute(null);
                }
            }
        }

        public override CCScene InitScene()
        {
            var scene = new InitScene(InteractiveGameViewModel.MainGameView);

            scene.BackgroundImage.SetImage("Background_Blank.png");
            // Tints the blank background grey (192 on each channel) and sets its opacity to 220
            // out of 255.
            scene.BackgroundImage.Color = new CCColor3B(192, 192, 192);
            scene.BackgroundImage.Opacity = 220;

            return scene;
        }
    }
}
