/*
 * Crossword games are played inside the CocosSharp scene. The helpers find nodes in the running
 * scene, send touches to the view at those nodes' world positions, and advance the game clock in
 * 0.1 s steps while pumping the Android main thread. Playing waits until the game page's view
 * model holds the wanted game. PlayToEnd finishes a game and returns its end dialog, and
 * PlayFromHistory starts a game by id. Prize games come from codes submitted through GamesApi,
 * while the fun game starts from the home page's Try It. Tests that change the portal address or
 * the cached sound settings restore them in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CocosSharp;
using DorreVel.Shared.Audio;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.ViewModels;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Forms.Android.Services.Sound;
using Xunit;
using static DorreVel.Tests.Jobs.AppHost;
using Forms = Xamarin.Forms.Platform.Android.Forms;

namespace DorreVel.Tests.Jobs
{
    // Crossword games played by touches and steps of time.
    public class CrosswordPlayTests
    {
        /// <summary>
        /// Read afresh on each call, because the running scene changes when a game restarts or a
        /// bonus round begins.
        /// </summary>
        static CCScene Scene => View.Director.RunningScene;
        /// <summary>
        /// Searches the running scene by default, or only the subtree under a given node such as a
        /// dialog.
        /// </summary>
        static IEnumerable<T> All<T>(CCNode n = null) => Nodes(n ?? Scene).OfType<T>();
        /// <summary>
        /// Blank labels are dropped, so the header's two numbers can be compared as a short array.
        /// </summary>
        static string[] Texts(CCNode n) => All<CCLabel>(n).Select(l => l.Text.Trim()).Where(t => t != "").ToArray();
        static HeaderComponent Header => All<HeaderComponent>().Single();
        static void Back() => Xamarin.Forms.Application.Current.MainPage.SendBackButtonPressed();

        // Steps time by 0.1 s, pumping the main thread, until done holds.
        static bool Run(float seconds, Func<bool> done = null)
        {
            // The condition is checked before each step, so Run returns at once if it already
            // holds. For 0.1 seconds it takes one step, since t goes from 0 to 0.1 and the loop
            // stops.
            for (float t = 0; t < seconds && done?.Invoke() != true; t += 0.1f)
            {
                View.Step(0.1f);
                // Each step pumps the main thread for 2 ms so that view-model work posted by the
                // scene can run between frames.
                Forms.Pump(TimeSpan.FromMilliseconds(2));
            }
            // With no condition Run returns true after the full time; otherwise it returns the
            // last check, so a timeout makes Assert.True fail.
            return done?.Invoke() ?? true;
        }

        /// <summary>
        /// One step after each touch lets the scene's handlers and button frames update between the
        /// touch beginning and ending.
        /// </summary>
        static void Tap(CCNode n) { View.TouchBegan(n.PositionWorldspace); Run(0.1f); View.TouchEnded(n.PositionWorldspace); Run(0.1f); }

        /// <summary>
        /// A button matches by its upper-cased name, by one of its label texts, or by its sprite
        /// frame's name. "PlayNew" therefore finds a button named PLAYNEW, and an image file name
        /// finds an icon button. The first match is tapped.
        /// </summary>
        static void Press(string button, CCNode within = null) => Tap(All<ButtonSprite>(within).First(b => b.Name == button.ToUpper()
            || Texts(b).Contains(button) || b.SpriteFrame?.Name == button));

        static GameScene Playing(int id)
        {
            var vm = (CashwordGameViewModel)App.GamePage.BindingContext;
            // Ready means the scene is a GameScene, the view model's interactive game has the
            // expected id, and loading has finished.
            Assert.True(Until(() => Scene is GameScene && vm.InteractiveGame?.Id == id && !vm.IsLoading));
            // Four seconds of scene time run before the scene is returned, before any test touch.
            Run(4);
            return (GameScene)Scene;
        }

        // Taps a call letter, swipes over the rest, taps each grid letter left, then presses CONTINUE.
        static ButtonDialog PlayToEnd(bool byTouch = true)
        {
            // The first call letter is tapped. The rest are swept in one touch that starts on the
            // second and moves over each later one, with one step between moves.
            var calls = All<CallLetterSprite>().ToList();
            if (byTouch)
            {
                Tap(calls[0].Top);
                View.TouchBegan(calls[1].Top.PositionWorldspace);
                calls.Skip(2).ToList().ForEach(c => { Run(0.1f); View.TouchMoved(c.Top.PositionWorldspace); });
                View.TouchEnded(calls.Last().Top.PositionWorldspace);
                // Blank squares are skipped; every other grid letter is tapped, whether or not a
                // call already revealed it.
                All<GridLetterSprite>().Where(g => !g.Letter.IsBlank()).ToList().ForEach(g => Tap(g.Top));
            }
            // With byTouch false, the game must already be finishing another way, such as the
            // REVEAL used before the call. Up to 30 s of steps wait for CONTINUE to appear.
            Assert.True(Run(30, () => All<ButtonSprite>().Any(b => b.Name == "CONTINUE")));
            Run(3);
            // After three more seconds the letters-remaining count must read 0.
            Assert.Equal("0", Texts(All<LettersRemainingComponent>().Single()).Single());
            Press("CONTINUE");
            // The end dialog must appear within 10 s of CONTINUE, and Single fails if more than
            // one is open.
            Assert.True(Run(10, () => All<ButtonDialog>().Any()));
            return All<ButtonDialog>().Single();
        }

        // As a history row's PLAY does.
        static GameScene PlayFromHistory(int id, bool fails = false)
        {
            // Runs the game page's prize-game command with the id, then pops the navigation stack
            // to its root without animation.
            App.GamePage.RequestPrizeGameCommand.Execute(id);
            Top.Navigation.PopToRootAsync(false);
            // With fails set, the caller checks the alert and the home page itself, so nothing
            // waits for a scene.
            return fails ? null : Playing(id);
        }

        /// <summary>
        /// Submits a code for a game number and returns the id of the game the server created for
        /// it.
        /// </summary>
        static int Entry(string game, string code) => Get(GamesApi.SubmitEntry("cashword", game, null, null, null, code)).Data.Game.Id;

        static Droid.MainActivity StartFun()
        {
            var activity = Launch();
            ((MainPageViewModel)App.HomePage.BindingContext).PageCommand.Execute("TryIt");
            // Try It must open game 204 as a game that is not a prize game. The activity is
            // returned for lifecycle calls.
            Assert.False(Playing(204).IsPrizeGame);
            return activity;
        }

        [Fact]
        public void FunGamePlaysFromTryItToTheEndDialog()
        {
            StartFun();
            // A grid letter not called yet gives the harmless mistake.
            var grid = All<GridLetterSprite>().First(g => !g.Letter.IsBlank());
            Tap(grid.Top);
            // The tapped letter stays hidden and gets negative feedback.
            Assert.False(grid.Letter.IsRevealed() || grid.NegativeFeedback == null);
            Assert.Equal("0013_wrong_selection_10.mp3", SoundService.Played.Last());

            var dialog = PlayToEnd();
            // The header shows two counts after the game, here 5 and 3.
            Assert.Equal(new[] { "5", "3" }, Texts(Header));
            Assert.Equal(new[] { "Well Played!", "You completed 5 words.", "Enter the code from a ticket to play for prizes." }, Texts(dialog));
            Assert.Equal(new[] { "PLAYNEW", "RETURNHOME" }, All<ButtonSprite>(dialog).Select(b => b.Name));
            var first = Scene;
            Press("PlayNew", dialog);
            // Play New builds a new scene for the same game 204, so NotSame tells a restart from
            // the old scene.
            Assert.NotSame(first, Playing(204));
            Back();
            // Leaving the game returns home, where the app's own music player plays again.
            Assert.True(Until(() => Top is MainPage && App.MusicPlayer.IsPlaying));

            // Try It while the server can't be reached: its alert, then home.
            var api = Environment.GetEnvironmentVariable("PORTAL_API_URL");
            // The earlier value, null included, is restored in finally so later tests reach the
            // usual portal.
            Environment.SetEnvironmentVariable("PORTAL_API_URL", "http://127.0.0.1:9/");
            try
            {
                ((MainPageViewModel)App.HomePage.BindingContext).PageCommand.Execute("TryIt");
                Assert.True(Until(() => Top is MainPage && LastAlert?.StartsWith("ALERT: Error | We're currently having difficulties") == true));
            }
            finally { Environment.SetEnvironmentVariable("PORTAL_API_URL", api); }
        }

        [Fact]
        public void PrizeGameFromCodeEntryHintsRevealsAllAndIsReported()
        {
            Launch();
            SignIn("player11", "Cashword11!");
            // Waits for a session that is not expired before the home command runs.
            Assert.True(Until(() => !App.IsExpired));
            ((MainPageViewModel)App.HomePage.BindingContext).PageCommand.Execute("Play4Prizes");
            // SubmitEnabled is taken as the sign that the code page has loaded.
            Assert.True(Until(() => Top.BindingContext is EnterCodeViewModel vm && vm.SubmitEnabled));
            var codes = (EnterCodeViewModel)Top.BindingContext;
            codes.GameNumber = "501";
            codes.EntryCode = "5P11PLAYQR";
            codes.Command.Execute("Submit");
            // A successful submission shows Play Now, and the view model is idle again.
            Assert.True(Until(() => codes.PlayNowVisible && !codes.IsBusy));
            // The oldest unplayed game is the one Play must open; PricePoint 5 confirms it is the
            // game just entered.
            var id = Get(GamesApi.Unplayed("cashword")).Data.Oldest;
            codes.Command.Execute("Play");
            Assert.Equal(5, Playing(id).PricePoint);

            // The hint comes with the press; one that the system then cancels doesn't leave the button down.
            var hint = All<ButtonSprite>().First(b => b.Name == "HINT");
            // Frame name of the unpressed button, used to tell the pressed frame apart.
            var up = hint.SpriteFrame?.Name;
            View.TouchBegan(hint.PositionWorldspace);
            Run(0.1f);
            Assert.NotEqual(up, hint.SpriteFrame?.Name);
            // A cancelled touch must bring back the up frame, just as an ended touch would.
            View.TouchCancelled();
            Run(0.1f);
            Assert.Equal(up, hint.SpriteFrame?.Name);
            // After the hint press exactly one call letter is in the HINT state. Tapping it
            // reveals it and clears that state.
            var call = All<CallLetterSprite>().Single(c => c.Letter.IsState("HINT"));
            Tap(call.Top);
            Assert.True(call.Letter.Character == 'F' && call.Letter.IsRevealed() && !call.Letter.IsState("HINT"));
            // A second hint marks a grid letter with the same character as the call letter just
            // revealed.
            Press("HINT");
            Assert.Equal('F', All<GridLetterSprite>().Single(g => g.Letter.IsState("HINT")).Letter.Character);

            // REVEAL asks for confirmation, and Yes reveals the rest, so PlayToEnd is called
            // without touches.
            Press("REVEAL");
            Press("Yes");
            var dialog = PlayToEnd(false);
            Assert.Equal(new[] { "2", "3" }, Texts(Header));
            // Both multiplier gems reached the meter (step 2).
            Assert.Equal(362f, All<MultiplierMeterComponent>().Single()._Fish.PositionX);
            Assert.Equal(new[] { "Sorry!", "You completed 2 words.", "This game is not a winner." }, Texts(dialog).Take(3));
            // Finishing the only unplayed game leaves the unplayed count at zero.
            Assert.Equal(0, Get(GamesApi.Unplayed("cashword")).Data.Count);
            Press("ReturnHome", dialog);
            Assert.True(Until(() => Top is MainPage));
        }

        [Fact]
        public void PrizeGamesEndAsTheirDataSaysAndLeadOn()
        {
            Launch();
            SignIn("player12", "Cashword12!");
            // All three entries are made before any play, and each id is the server's game id.
            int coupon = Entry("301", "CW3P12PLAY"), treasure = Entry("110", "TEN12PLAYX"), word = Entry("120", "TWENTY12PL");
            PlayFromHistory(coupon);
            var dialog = PlayToEnd();
            Assert.Equal(new[] { "3", "2" }, Texts(Header));
            Assert.Equal(new[] { "Congratulations!", "You completed 3 words.", "You won a $5 coupon!" }, Texts(dialog).Take(3));
            // The coupon dialog's button leads to account history.
            Press("View Coupon", dialog);
            Assert.True(Until(() => Top is AccountHistoryPage));

            // Play Next opens the oldest game left, the $10 one, whose treasure word earns the bonus offer.
            PlayFromHistory(coupon);
            Press("PlayNext", PlayToEnd());
            Playing(treasure);
            Assert.Equal(new[] { "Bonus Round!", "You completed the Treasure Word GOLD." }, Texts(PlayToEnd()).Take(2));
            Assert.Equal((2, 1), (Header.WordsScore.Score, Header.TreasureFound.Score));
            // $20: four words and the bonus word's six letters.
            PlayFromHistory(word);
            dialog = PlayToEnd();
            // After the $20 game the header has 4 words, and the instant-win board has 6 letters
            // found.
            Assert.Equal((4, 6), (Header.WordsScore.Score, Header.InstantWinBoard._LettersFound));
            Assert.Equal(new[] { "Bonus Round!", "You completed 4 words." }, Texts(dialog).Take(2));
            Press("Continue", dialog);
            // Continue from this dialog switches to the bonus game's scene, a different GameScene
            // type.
            Assert.IsType<DorreVel.Shared.Renderers.Games.Bonus.GameScene>(Scene);

            // With the other games played elsewhere meanwhile, Play Next opens code entry.
            PlayFromHistory(coupon);
            dialog = PlayToEnd();
            // The other two games are updated on the server while the dialog is open, so Play Next
            // finds none left.
            Wait(GamesApi.UpdateGame("cashword", treasure, false, true));
            Wait(GamesApi.UpdateGame("cashword", word, false, true));
            Press("PlayNext", dialog);
            Assert.True(Until(() => Top is EnterCodesPage));
            // Code entry is pushed directly above the home page, which is second from the top of
            // the stack.
            Assert.IsType<MainPage>(Stack[Stack.Length - 2]);

            // A game the server can't give: its alert, then home.
            PlayFromHistory(4242, true);
            // After the failure the app returns home, and the connection alert is the last one
            // shown.
            Assert.True(Until(() => Top is MainPage));
            Assert.StartsWith("ALERT: Error | We're currently having difficulties connecting to the server.", LastAlert);
        }

        [Fact]
        public void MenuTogglesSoundShowsPrizesAndHowToPlayAndQuits()
        {
            var activity = StartFun();
            var cache = Resolver.Resolve<ICachingService>();
            // The game's own music player is read from GameAudioService's private _Music field by
            // reflection.
            var music = (SoundService)typeof(GameAudioService).GetField("_Music", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameAudioService.Instance);
            // The game's track plays alone; leaving the app pauses it and coming back resumes it.
            Assert.Equal(("129_loop4_deep-in-the-ocean_0020.mp3", true, false), (music.CurrentFile, music.IsPlaying, App.MusicPlayer.IsPlaying));
            // Pause then stop stands for leaving the app; start then resume below stands for
            // coming back.
            activity.PerformPause();
            activity.PerformStop();
            Assert.False(music.IsPlaying || App.MusicPlayer.IsPlaying);
            activity.PerformStart();
            activity.PerformResume();
            Assert.Equal((true, false), (music.IsPlaying, App.MusicPlayer.IsPlaying));
            try
            {
                Press("MENU");
                var menu = All<InGameMenuDialog>().Single();
                Press("btn_sound_on.png", menu);
                Press("btn_music_on.png", menu);
                // Both toggles are cached as false, and neither player is playing.
                Assert.Equal((false, false, false, false), (cache.Get("SfxToggle", true), cache.Get("MusicToggle", true), music.IsPlaying, App.MusicPlayer.IsPlaying));
                // Back closes the menu; the game goes on without sound effects.
                Back();
                Assert.Empty(All<InGameMenuDialog>());
                var count = SoundService.Played.Count;
                var call = All<CallLetterSprite>().First();
                Tap(call.Top);
                // The call letter is revealed while the played-sounds count stays the same, which
                // shows sound effects are off.
                Assert.True(call.Letter.IsRevealed() && SoundService.Played.Count == count);

                Press("MENU");
                menu = All<InGameMenuDialog>().Single();
                Press("btn_logout.png", menu);
                // No on the quit question keeps the game and the menu open.
                Press("No");
                Press("btn_prize_table.png", menu);
                // Exactly one sprite in the scene uses the prize table texture.
                Assert.Single(All<ASprite>(), s => s.Texture?.Name == "prize_table_3.png");
                Tap(All<ButtonDialog>().Last().CloseButton);
                Press("btn_how_to_play.png", menu);
                Assert.Contains(Texts(Scene), t => t.Contains("Matching a letter may reveal a Bonus Token."));
                Tap(All<ButtonDialog>().Last().CloseButton);
                // This press searches the whole scene, not only the menu, and Yes quits to home.
                Press("btn_logout.png");
                Press("Yes");
                // Home after quitting with music off: its button says off and nothing plays.
                Assert.True(Until(() => Top is MainPage));
                Assert.Equal(("btn_music_off.png", false, false), (Home.MusicImageSource, App.MusicPlayer.IsPlaying, music.IsPlaying));
            }
            finally
            {
                // Both settings are turned back on even when an assertion fails, so later tests
                // start with sound.
                cache.Set("SfxToggle", true);
                cache.Set("MusicToggle", true);
            }
        }
    }
}
