/*
 * UI tests drive the code-entry and account-history pages through their view models and simulated
 * taps. Open reaches each page either from a fresh launch and sign-in or from the home page
 * already on top. Enter records the alert count before submitting and waits for a new alert, so
 * LastAlert then holds the answer to that submission. Player3History seeds player3's history
 * through GamesApi with three entries when it is empty, and the history tests read the rows in
 * that order. The last test adds a paging service to the resolver's service table and removes it
 * in finally, so later tests see the normal one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views.CellTemplates;
using SOLRANEX.App.Shared.Pages;
using SOLRANEX.App.Shared.Views;
using SOLRANEX.Core.Collections;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.Services.Game.History;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.MVVM.ViewModels;
using Xamarin.Forms;
using Xunit;
using static DorreVel.Tests.Jobs.AppHost;
using Forms = Xamarin.Forms.Platform.Android.Forms;

namespace DorreVel.Tests.Jobs
{
    // player1 enters a code, player2 errs until locked, player3 has a history: coupon, no prize, unplayed.
    public class CodesHistoryTests
    {

        // The texts of the labels and buttons on screen.
        static List<string> Shown(Element e) => e is VisualElement v && !v.IsVisible ? new List<string>()
            : new[] { (e as Label)?.Text ?? (e as Button)?.Text }.Where(t => t != null).Select(t => t.Trim()).Concat(((IElementController)e).LogicalChildren.SelectMany(Shown)).ToList();

        /// <summary>
        /// Compares trimmed text exactly and returns the first match or null; a null here makes
        /// Tap's SendClicked throw, so a label that isn't on screen ends the test.
        /// </summary>
        static Button ButtonOf(Element root, string text) => All(root).OfType<Button>().FirstOrDefault(b => b.Text?.Trim() == text);

        // A tap on the innermost view with recognizers over the text, else on the button (not when disabled).
        static void Tap(Element root, string text)
        {
            // Shown includes a view's descendants' texts, so every ancestor with recognizers also
            // matches and the last match is used. Hidden views yield no text and never match.
            var view = All(root).OfType<View>().LastOrDefault(v => v.GestureRecognizers.Any() && Shown(v).Contains(text));
            // No view with recognizers shows the text, so the text has to name a button.
            if (view == null) ButtonOf(root, text).SendClicked();
            else foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
            Pump();
        }

        // From the start with user signed in (null: from home) to code entry or account history.
        static T Open<T>(string user) where T : Page
        {
            // With a null user the current session is kept, and the page on top must be MainPage
            // because its view model is cast below.
            if (user != null)
            {
                Launch();
                // The password comes from the user name's last character: "player1" gives
                // "Cashword1!".
                SignIn(user, "Cashword" + user.Last() + "!");
                // Waits for the home page and for a session that is not expired before any home
                // command runs.
                Assert.True(Until(() => Top is MainPage && !App.IsExpired));
            }
            var home = (MainPageViewModel)Top.BindingContext;
            // For any T other than these two pages, such as MainPage, nothing is executed and only
            // the readiness wait below applies.
            if (typeof(T) == typeof(EnterCodesPage)) home.PageCommand.Execute("Play4Prizes");
            if (typeof(T) == typeof(AccountHistoryPage))
            {
                // Account history is reached through the menu, so the menu page must be on top
                // before its NavigationCommand runs.
                home.PageCommand.Execute("Menu");
                Assert.True(Until(() => Top is MenuPage));
                ((MenuPageViewModel)Top.BindingContext).NavigationCommand.Execute("AccountHistory");
            }
            // A page counts as ready only when it is not loading and its first data has arrived.
            // For code entry that means a game background colour is set, and for history a notice
            // is set; any other page only needs to be on top and idle.
            Assert.True(Until(() => Top is T page && !((ViewModel)page.BindingContext).IsLoading && page.BindingContext switch
                { EnterCodeViewModel vm => vm.GameBG != default(Color), AccountHistoryViewModel vm => vm.HistoryNotice != null, _ => true }));
            return (T)Top;
        }

        static void Enter(EnterCodesPage page, string game, string code)
        {
            var vm = (EnterCodeViewModel)page.BindingContext;
            vm.GameNumber = game;
            vm.EntryCode = code;
            // The count before the tap lets the wait tell a new alert from older ones. Every
            // submission made through Enter is expected to raise one.
            var alerts = Forms.Alerts.Count;
            Tap(page, "Submit");
            // Waiting for IsLoading to clear as well keeps later checks of borders or lock state
            // from reading the page mid-request.
            Assert.True(Until(() => Forms.Alerts.Count > alerts && !vm.IsLoading));
        }

        /// <summary>
        /// One flag per bordered entry, in page order. The tests expect two: the game number first
        /// and the code second.
        /// </summary>
        static bool[] Borders(Page page) => All(page).OfType<EntryWithBorder>().Select(e => e.IsBorderErrorVisible).ToArray();

        /// <summary>
        /// All four signs must hold together: both fields disabled in the view model, the entry
        /// command refusing to run, and the on-screen Submit button disabled.
        /// </summary>
        static bool Locked(EnterCodesPage page) => page.BindingContext is EnterCodeViewModel vm && !vm.EntryEnabled && !vm.GameEnabled && !vm.EntryCommand.CanExecute(null) && !ButtonOf(page, "Submit").IsEnabled;



        /// <summary>
        /// Reads the cells of the first list view through the templated-items interface, in the
        /// list's item order. The cast throws if any cell is not a HistoryCellTemplate.
        /// </summary>
        static HistoryCellTemplate[] Rows(Page page) => ((ITemplatedItemsView<Cell>)All(page).OfType<ExListView>().First()).TemplatedItems.Cast<HistoryCellTemplate>().ToArray();

        /// <summary>
        /// Gives 0 unless the top page's view model is a game view model with an interactive game,
        /// so a comparison with a real id fails until the game has loaded.
        /// </summary>
        static int Playing => (Top.BindingContext as CashwordGameViewModel)?.InteractiveGame?.Id ?? 0;

        /// <summary>
        /// Asks for page 1 with a limit of 500, so a test user's whole history comes back in one
        /// call.
        /// </summary>
        static List<GameHistoryData> Mine() => Get(GamesApi.GetHistory(1, 500, 3)).Data.Data;

        static List<GameHistoryData> Player3History()
        {
            // Seeds only when the signed-in user has no history, so later runs against the same
            // server reuse the games made before.
            if (Mine().Count == 0)
            {
                // This first entry is left unplayed; its row is the one that shows PLAY.
                Wait(GamesApi.SubmitEntry("cashword", "301", null, null, null, "CW3G7K9M3P"));
                // Each string is split around its space: "501 5QY3RS8U2W" gives game "501" and
                // code "5QY3RS8U2W". Each game is then updated with false, true, the same call the
                // first test uses so that no unplayed game is left.
                foreach (var code in new[] { "501 5QY3RS8U2W", "301 CW3F6J8L2N" })
                    Wait(GamesApi.UpdateGame("cashword", Get(GamesApi.SubmitEntry("cashword", code.Remove(3), null, null, null, code.Substring(4))).Data.Game.Id, false, true));
            }
            // Fetched again so that a freshly seeded history is returned too.
            return Mine();
        }

        [Fact]
        public void EnterCodesAcceptsACodeAndPlaysTheOldestGame()
        {
            var page = Open<EnterCodesPage>("player1");
            var vm = (EnterCodeViewModel)page.BindingContext;
            // Read before the code is entered, so the check after submission can expect exactly
            // one more game.
            var before = vm.PrizeGamesLeft;
            Tap(page, "View Eligible Games");
            Assert.Equal("https://portal.example/cashword#eligible", Forms.OpenedUris.Last());

            // The code is entered in lowercase, yet the history lookup at the end finds it in
            // uppercase.
            Enter(page, "301", "cw3e5h7j9k");
            Assert.Equal("ALERT: Success! | Your code has been accepted. You have a new $3 Cashword game to play. | [Close]", LastAlert);
            Assert.True(Until(() => vm.PrizeGamesLeft == before + 1 && !vm.IsLoading));

            // The oldest unplayed game id, read before Play Game is tapped, is the game that
            // button must open.
            var oldest = Get(GamesApi.Unplayed("cashword")).Data.Oldest;
            Tap(page, "Play Game");
            Assert.True(Until(() => Top is CrosswordGamePage && Playing == oldest));
            // Leaves player1 no unplayed game made here.
            Wait(GamesApi.UpdateGame("cashword", Mine().First(h => h.Code == "CW3E5H7J9K").Entry.Game.Id, false, true));
        }

        [Fact]
        public void EnterCodesMarksTheWrongFieldAndLocksAfterFiveMistakes()
        {
            var page = Open<EnterCodesPage>("player2");
            Assert.False(Locked(page));
            // An empty code leaves Submit off: nothing is sent.
            ((EnterCodeViewModel)page.BindingContext).GameNumber = "301";
            Tap(page, "Submit");
            Assert.Empty(Forms.Alerts);

            // A bad game number marks only the first border; a bad code for a valid game marks
            // only the second.
            Enter(page, "999", "ABCDEFGHJK");
            Assert.StartsWith("ALERT: Invalid Code | The game number you entered is not valid.", LastAlert);
            Assert.Equal(new[] { true, false }, Borders(page));
            Enter(page, "301", "ZZZZZZZZZZ");
            Assert.StartsWith("ALERT: Invalid Code | The code you entered is not valid for this game.", LastAlert);
            Assert.Equal(new[] { false, true }, Borders(page));

            // Together with the two mistakes above, these make five in a row. The fifth gives the
            // locked alert instead of an invalid-code one.
            Enter(page, "301", "ZZZZZZZZZY");
            Enter(page, "301", "ZZZZZZZZZX");
            // Queued before the fifth submission, so the lock alert is answered with its second
            // button, which opens the portal link checked next.
            Forms.Answers.Enqueue("Why is my account locked?");
            Enter(page, "301", "ZZZZZZZZZW");
            Assert.Equal("ALERT: Locked Account | Too many invalid entries in a row: code entry is locked for your account.  | [Close, Why is my account locked?]", LastAlert);
            Assert.True(Until(() => Forms.OpenedUris.LastOrDefault() == "https://portal.example/"));
            Assert.True(Locked(page));
            // The lock holds when the page is opened again.
            Assert.True(Locked(Open<EnterCodesPage>("player2")));
        }

        [Fact]
        public void AccountHistoryListsGamesThatPlayOrOpenTheirCoupon()
        {
            // Player3History calls the API for whoever is signed in, so player3 signs in first.
            Open<MainPage>("player3");
            var history = Player3History();
            // With a null user, history is opened from the home page already on top.
            var page = Open<AccountHistoryPage>(null);
            Assert.Contains(Shown(page), t => t.StartsWith("Unplayed prize games expire 90 days"));
            Tap(page, "View Coupons");
            Assert.Equal("https://portal.example/account_history.html", Forms.OpenedUris.Last());
            var rows = Rows(page);
            // Each row should show today's date, so the check holds only when the entries were
            // made on the day of the run.
            var today = DateTime.Now.ToString("MM/dd/yy");
            // Rows appear newest first: the last code seeded is row 0, and the first one, still
            // unplayed, is row 2.
            Assert.Equal(new[] { "CW3F6J8L2N", today, "VIEW COUPON" }, Shown(rows[0].View));
            Assert.Equal(new[] { "5QY3RS8U2W", today, "No Prize" }, Shown(rows[1].View));
            Assert.Equal(new[] { "CW3G7K9M3P", today, "PLAY" }, Shown(rows[2].View));

            // A coupon row opens the coupon's page; CouponPage shows the prize its caller gives it.
            Tap(rows[0].View, "VIEW COUPON");
            Assert.True(Until(() => Top is RemoteCouponContentPage));
            // The coupon link carries the game id of history[0], which matches row 0 because Mine
            // returns the same order as the list.
            Assert.Equal($"https://portal.example/coupon.html?e={history[0].Entry.Game.Id}&app=true&pid=3", ((RemoteContentViewModel)Top.BindingContext).Source);
            // The page is built by hand from the row's first prize info because the tap above
            // opened remote content. Skip(3).Take(4) passes over the page's first three texts and
            // checks the next four.
            var coupon = new CouponPage { BindingContext = new CouponViewModel(rows[0].History.Entry.PrizeInfo.First()) };
            Top.Navigation.PushAsync(coupon);
            Assert.Equal(new[] { "$5 Off your total Instant Ticket Purchase", "Coupon Number:", "8600301000500012-345", "00417" }, Shown(coupon).Skip(3).Take(4));
            Assert.Contains("We are unable to retrieve your coupon.\nPlease try again later.", Shown(new CouponPage { BindingContext = new CouponViewModel(null) }));
            // Two backs: the first leaves the hand-pushed coupon page, the second the remote
            // coupon page, landing on the same history page instance.
            Tap(coupon, "< BACK");
            Tap(Top, "< BACK");
            Assert.True(Until(() => Top == page));

            Tap(rows[2].View, "PLAY");
            Assert.True(Until(() => Top is CrosswordGamePage && Playing == history[2].Entry.Game.Id));
        }

        // Smaller history pages, so player3's three games take two (the argument keeps AutoLoad off it).
        class SmallPages : GamesService, IGamesService
        {
            /// <summary>
            /// Page size passed to the base call in place of the caller's limit.
            /// </summary>
            readonly int _Size;
            /// <summary>
            /// Page numbers requested, in order, for the test to compare.
            /// </summary>
            public readonly List<int> Asked = new List<int>();
            public SmallPages(int size) { _Size = size; }
            /// <summary>
            /// The explicit interface implementation records and shrinks only calls made through
            /// IGamesService. The inner call goes to the base GetHistory with _Size as the limit.
            /// </summary>
            Task<ApiResult<Pager<GameHistoryData>>> IGamesService.GetHistory(int page, int limit, int projectId) { Asked.Add(page); return GetHistory(page, _Size, projectId); }
        }

        [Fact]
        public void AccountHistoryLoadsTheNextPageOnReturnAndShowsEmptyContentWithoutGames()
        {
            // player2 has no history, so the list footer shows the empty text and there are no
            // rows.
            var list = All(Open<AccountHistoryPage>("player2")).OfType<ExListView>().First();
            Assert.Equal(new[] { "No prize games have been entered." }, Shown(list.Footer as Element));

            Open<MainPage>("player3");
            Player3History();
            // Reads the resolver's private static service table by reflection and takes the list
            // registered for IGamesService. The test relies on an instance added to that list
            // being the one resolved.
            var games = (List<object>)((IDictionary)typeof(Resolver).GetField("_Services", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[typeof(IGamesService)];
            var paged = new SmallPages(2);
            games.Add(paged);
            try
            {
                // The page is opened after the service is added, so its first request already uses
                // pages of two.
                var page = Open<AccountHistoryPage>(null);
                // Back from a coupon the page appears again: it asks for the next page, then for none.
                for (var i = 0; i < 2; i++)
                {
                    // With three games in pages of two, page 1 gives two rows and the first return
                    // asks for page 2, which holds the third. The second return finds nothing left
                    // and asks for no page 3.
                    Tap(Rows(page)[0].View, "VIEW COUPON");
                    Assert.True(Until(() => Top is RemoteCouponContentPage));
                    Tap(Top, "< BACK");
                    Assert.True(Until(() => Top == page && !((ViewModel)page.BindingContext).IsLoading));
                }
                Assert.Equal(new[] { 1, 2 }, paged.Asked);
                Assert.Equal(new[] { "CW3F6J8L2N", "5QY3RS8U2W", "CW3G7K9M3P" }, Rows(page).Select(r => r.History.Code));
            }
            finally
            {
                // Removed in finally so a failed assertion does not leave small pages in place for
                // later tests in the same process.
                games.Remove(paged);
            }
        }
    }
}
