using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CocosSharp;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Renderers.Games.Bonus.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.ViewModels;
using Newtonsoft.Json.Linq;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Forms.MVVM.ViewModels;
using Xunit;
using static DorreVel.Tests.Jobs.AppHost;
using BonusScene = DorreVel.Shared.Renderers.Games.Bonus.GameScene;
using CrosswordScene = DorreVel.Shared.Renderers.Games.Crossword.GameScene;

namespace DorreVel.Tests.Jobs
{
    // The bonus round: player1 plays game 110 ($10, multiplier letter B, chunks "2" and "$10" -> "$20").
    public class BonusRoundTests
    {
        static IEnumerable<CCNode> All => Nodes(View.Director.RunningScene);
        static CCSprite Sprite(string frame) => All.OfType<CCSprite>().Last(s => s.SpriteFrame?.Name == frame);
        static CCLabel Label(string text) => All.OfType<CCLabel>().FirstOrDefault(l => l.Text.Trim() == text);
        static CCPoint Mid(CCNode n) { var b = n.BoundingBoxTransformedToWorld; return new CCPoint(b.MinX + b.Size.Width / 2, b.MinY + b.Size.Height / 2); }
        static void Press(CCNode n) { View.TouchBegan(Mid(n)); Run(0.1f); }
        static void Tap(CCNode n) { Press(n); View.TouchEnded(Mid(n)); Run(0.1f); }

        // Moves the game's time in 0.05 s frames, running the main thread's work between them.
        static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.05f); i++) { View.Step(0.05f); Xamarin.Forms.Platform.Android.Forms.Pump(); }
        }

        static bool Run(float seconds, Func<bool> done)
        {
            for (float t = 0; t < seconds && !done(); t += 0.05f) Run(0.05f);
            return done();
        }

        static int Unplayed() => Get(GamesApi.Unplayed("cashword")).Data.Count;

        static void ShowRules() => Resolver.Resolve<ICachingService>().Set("ShowInstructions", true);

        [Fact]
        public void CrosswordContinuesIntoABonusRoundThatMultipliesThePrize()
        {
            Launch();
            ShowRules();
            SignIn();
            Assert.True(Until(() => Top is MainPage && !App.IsExpired));
            // Another test's unplayed games of player1 would be played first: they are closed.
            for (int id; (id = Get(GamesApi.Unplayed("cashword")).Data.Oldest) != 0;)
                Wait(GamesApi.UpdateGame("cashword", id, false, true));
            // The code goes in as the code entry page's Submit sends it.
            Assert.True(Get(GamesApi.SubmitEntry("cashword", "110", null, null, "TENX4K8M", null)).Success);
            ((MainPageViewModel)Top.BindingContext).PageCommand.Execute("Play4Prizes");
            Assert.True(Until(() => Top is EnterCodesPage p && ((EnterCodeViewModel)p.BindingContext).PlayNowVisible && !((ViewModel)p.BindingContext).IsBusy));
            ((EnterCodeViewModel)Top.BindingContext).Command.Execute("Play");
            Assert.True(Until(() => View?.Director.RunningScene is CrosswordScene s && s.PricePoint == 10));

            // The crossword: every call letter, every grid letter they call, then Continue at its end.
            Run(5);
            foreach (var call in All.OfType<CallLetterSprite>().ToList()) { Tap(call.Top); Run(0.5f); }
            foreach (var grid in All.OfType<GridLetterSprite>().Where(g => !g.Letter.IsBlank()).ToList()) Tap(grid.Top);
            Assert.True(Run(30, () => All.OfType<ButtonSprite>().Any(b => b.Name == "CONTINUE")));
            Run(1);
            Tap(All.OfType<ButtonSprite>().First(b => b.Name == "CONTINUE"));
            Run(3);
            Assert.NotNull(Label("Bonus Round!"));
            Assert.Equal(1, Unplayed());
            Tap(Label("Continue").Parent);
            var scene = Assert.IsType<BonusScene>(View.Director.RunningScene);
            Assert.False(scene.Skipped);

            // How to play, then the submarine comes in; a press on the target steps the meter, the release fires.
            Run(0.5f);
            Tap(Label("Continue").Parent);
            Assert.Null(Label("How to Play"));
            Run(3.5f);
            var sub = All.OfType<Submarine>().Single();
            var box = Sprite("bonus/box/blank");
            var target = Sprite("bonus/target");
            Press(target);
            Run(1);
            Assert.Equal(3, sub.BoomMeter.CurrentPos);
            View.TouchEnded(Mid(target));
            Assert.Null(Label("$20"));
            Assert.True(Run(1, () => sub.Missile.Visible));
            Assert.True(Run(3, () => !box.Visible));
            Assert.Equal("Full box FPO_00048.png", ((CCSprite)box.Parent.Children.Last()).SpriteFrame.Name);

            // The box bursts on the letter B's 2X, the winnings show 2X and $20, the submarine leaves, the game is reported.
            Run(5);
            Assert.True(Sprite("2XB.png").Visible);
            Assert.NotNull(Label("2X"));
            Assert.NotNull(Label("$20"));
            Assert.True(sub.PositionX > View.DesignResolution.Width);
            Assert.True(Until(() => Label("Congratulations!") != null));
            Assert.Equal(0, Unplayed());
            Assert.NotNull(Label("$10 x 2 = a $20 coupon!"));
            Assert.NotNull(Label("View Coupon"));
            Tap(Sprite("ReturnHome.png"));
            Assert.True(Until(() => Top is MainPage));
            SignOut();
        }

        static JObject GameData(string num) => (JObject)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "portal-data.json")))["games"][num]["data"];

        // A bonus scene with a game's data, as the crossword's Continue makes it.
        static Submarine StartBonus(string num)
        {
            View.Director.ReplaceScene(new BonusScene(View) { UserData = GameData(num) });
            Run(0.5f);
            return All.OfType<Submarine>().Single();
        }

        [Fact]
        public void CannonAnswersOnlyItsPressesAndTheRulesCanBeTurnedOff()
        {
            Launch();
            ShowRules();
            Assert.True(Until(() => Top is MainPage));
            ((MainPageViewModel)Top.BindingContext).PageCommand.Execute("TryIt");
            Assert.True(Until(() => View?.Director.RunningScene is CrosswordScene));
            var sub = StartBonus("110");
            var target = Sprite("bonus/target");

            // While the rules show, a press on the target does nothing.
            Press(target); Run(1); View.TouchEnded(Mid(target)); Run(1);
            Assert.Equal(0, sub.BoomMeter.CurrentPos);
            Tap(Sprite("empty-checkbox"));
            Tap(Label("Continue").Parent);
            Run(3.5f);
            Assert.False(Resolver.Resolve<ICachingService>().Get("ShowInstructions", true));

            // A tap on open water while the cannon is idle is harmless.
            View.TouchBegan(new CCPoint(60, 900)); Run(1); View.TouchEnded(new CCPoint(60, 900)); Run(1);
            Assert.Equal(0, sub.BoomMeter.CurrentPos);
            Assert.False(sub.Missile.Visible);

            // Held past its top step (one each 0.3 s), the meter starts again from one empty bar.
            View.TouchBegan(Mid(target));
            Run(1.65f);
            Assert.Equal(5, sub.BoomMeter.CurrentPos);
            Run(0.6f);
            Assert.Equal(1, sub.BoomMeter.CurrentPos);
            Assert.Equal(new[] { "bonus/meter/empty", "bonus/meter/full" }, sub.BoomMeter.Children.Select(c => ((CCSprite)c).SpriteFrame.Name));
            View.TouchEnded(Mid(target));
            Run(1);
            Assert.True(sub.Missile.Visible);

            // Ticked, the rules don't show in the next round, and the cannon answers at once.
            sub = StartBonus("110");
            Run(3);
            Assert.Null(Label("How to Play"));
            Press(Sprite("bonus/target"));
            Run(0.4f);
            Assert.Equal(1, sub.BoomMeter.CurrentPos);
            ShowRules();
        }
    }
}
