/*
 * Shows the signed-in player's game history, paging it from the games service into an observable
 * list that a list view renders through HistoryCellTemplate cells. Each time the view appears, the
 * view model fetches the history notice once, then runs LoadMoreCommand, which appends the next
 * page whenever CanLoadMore allows it. Taps on a cell reach ExecuteItemTemplateCommand, which
 * branches on the parameter type: an Int32 draw id requests a prize game and returns to the root
 * page, and a Prize opens its coupon page. The general Command opens the web account history in
 * the device browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.Services.Application;
using SOLRANEX.Core.Services.Utilities;
using SOLRANEX.Core.Services.Entries;
using SOLRANEX.Core.Services.Game.History;
using SOLRANEX.Core.Services.Store;
using SOLRANEX.Core.IOC;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.ViewModels;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Core.Collections;
using SOLRANEX.App.Shared.Pages;

using DorreVel.Shared.Views;
using DorreVel.Shared.Views.CellTemplates;
using DorreVel.Shared.Services.Mobile;
using DorreVel.Shared.Services.Cashword;

namespace DorreVel.Shared.ViewModels
{
    internal class AccountHistoryViewModel : ViewModel
    {
        #region Private Vars

        /// <summary>
        /// Built once in the constructor and bound as the view shown when History has no items.
        /// </summary>
        private View _EmptyContent;
        private string _HistoryNotice;
        private bool _IsVisibleHistoryNotice;
        private ObservableCollection<GameHistoryData> _History;
        private DataTemplate _ItemTemplate        = null;
        private Command _ItemTemplateCommand      = null;
        private Command _LoadMoreCommand      = null;
        private Command _Command      = null;

        /// <summary>
        /// One-based number of the next page to request; it advances only after a successful load.
        /// </summary>
        private int _Page = 1;
        /// <summary>
        /// Total page count reported by the last successful load; it starts at 1 so the first page
        /// can be requested.
        /// </summary>
        private int _Pages = 1;
        /// <summary>
        /// Kept as a field so that a failed load can replace its text with a connection message
        /// inside the already-built EmptyContent.
        /// </summary>
        private ExLabel _EmptyMessage;
        #endregion

        #region Public Vars

        public string HistoryNotice
        {
            get => this._HistoryNotice;
            set => this.SetProperty(ref this._HistoryNotice, value);
        }

        public bool IsVisibleHistoryNotice
        {
            get => this._IsVisibleHistoryNotice;
            set => this.SetProperty(ref this._IsVisibleHistoryNotice, value);
        }

        public View EmptyContent
        {
            get => _EmptyContent;
            set => SetProperty(ref _EmptyContent, value);
        }

        public ObservableCollection<GameHistoryData> History
        {
            get => _History;
            set => SetProperty(ref _History, value);
        }

        public DataTemplate ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        public Command ItemTemplateCommand
        {
            get
            {
                // Created lazily, and the same instance is handed to every cell the template
                // builds.
                return this._ItemTemplateCommand ?? (_ItemTemplateCommand = new Command(async (obj) =>
                {
                    await ExecuteItemTemplateCommand(obj);
                }));
            }
        }

        public Command LoadMoreCommand
        {
            get
            {
                // CanLoadMore is evaluated on each CanExecute call, so the page bounds are checked
                // afresh every time the view appears.
                return this._LoadMoreCommand ?? (_LoadMoreCommand = new Command(async () =>
                {
                    await ExecuteLoadCommand();
                }, CanLoadMore));
            }
        }

        public Command Command
        {
            get
            {
                return this._Command ?? (_Command = new Command(async (obj) =>
                {
                    await ExecuteCommand(obj);
                }));
            }
        }

        #endregion

        #region Constructors

        public AccountHistoryViewModel()
        {
            History = new ObservableCollection<GameHistoryData>();

            this._EmptyMessage = new ExLabel
            {
                Text = "No prize games have been entered.",
                TextColor = AppConfig.ColorPurple,
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var layout = new StackLayout();
            layout.Padding = AppConfig.DefaultPadding;
            layout.BackgroundColor = Color.Transparent;
            layout.Children.Add(this._EmptyMessage);
            EmptyContent = layout;

            // Each generated cell gets the shared ItemTemplateCommand, so every cell tap is routed
            // to ExecuteItemTemplateCommand with the parameter the cell supplies.
            ItemTemplate = new DataTemplate(() =>
            {
                var cell = new HistoryCellTemplate();
                cell.Command = ItemTemplateCommand;
                return cell;
            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Allows a load only when none is running and pages remain. For example, after the first
        /// successful load _Page is 2; if the server reported Pages = 1, then 2 &lt;= 1 is false
        /// and no more loads run.
        /// </summary>
        public bool CanLoadMore()
        {
            return IsLoading == false && _Page <= _Pages;
        }

        public async override void OnViewAppearing()
        {
            base.OnViewAppearing();
            
            // The notice is fetched only while it is still null, so a fetched value is reused on
            // later appearances.
            if (this.HistoryNotice == null)
            {
                var res = await Resolver.Resolve<ICashwordService>()?.GetContent("history_notice");

                this.HistoryNotice = res;

                // Any result other than the empty string makes the notice visible.
                if (res != "")
                {
                    this.IsVisibleHistoryNotice = true;
                }
            }

            // Loads the next page on every appearance while pages remain, so the list fills in one
            // page per appearance.
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }

        private async Task ExecuteItemTemplateCommand(Object obj)
        {
            SOLRANEXApplication.TrackEvent("PlayNow", new Dictionary<string, string> { { "Page", "AccountHistory" } });

            App.Log("AccountHistoryViewModel - ExecuteItemTemplate", "Executing template command.", obj, true);

            // An Int32 parameter is a draw id. The prize game is requested on the game page first,
            // and then the navigation stack is popped to the root without animation.
            if (obj is Int32)
            {
                var drawId = (Int32)obj;
                if (App.Instance.GamePage.RequestPrizeGameCommand != null && App.Instance.GamePage.RequestPrizeGameCommand.CanExecute(drawId))
                {
                    App.Instance.GamePage.RequestPrizeGameCommand.Execute(drawId);
                }

                await this.Navigation.PopToRootAsync(false);
            }
            else if (obj is Prize)
            {
                SOLRANEXApplication.PageView("Coupon");

                var prize = obj as Prize;

                var applicationService = Resolver.Resolve<IApplicationService>();

                // Builds a relative coupon address that carries the prize's entry id, for example
                // coupon.html?e=42&app=true&pid=3 for EntryId 42.
                var uri = string.Format("{0}?e={1}&app=true&pid={2}", "coupon.html", prize.EntryId, 3);

                var page = new RemoteCouponContentPage("Coupon", uri, false);
                await this.Navigation.PushAsync(page, true);
            }
        }
        public async Task ExecuteLoadCommand()
        {
            this.IsLoading = true;

            App.Log("AccountHistoryViewModel - ExecuteItemTemplate", "Executing Load command.", true);

            var service = Resolver.Resolve<IGamesService>();

            // Requests page _Page with a page size of 500. A null or unsuccessful result leaves
            // _Page unchanged, so the same page is requested again on the next load.
            var result = await service?.GetHistory(_Page, 500, 3);
            if (result != null && result.Success)
            {
                Pager<GameHistoryData> pager = result.Data;

                // A pager with null Data is treated as an empty page, but the page counters still
                // advance.
                foreach (var item in pager.Data ?? new List<GameHistoryData>())
                {
                    this.History.Add(item);
                }

                this._Page += 1;
                this._Pages = pager.Pages;
            }
            else
            {
                App.Log("AccountHistoryViewModel - LoadHistory", "Unable to load history.", result, true, MobilePriority.Error);

                // Replaces the "no games" text, so an empty list after a failure shows a
                // connection message.
                this._EmptyMessage.Text = "We're currently having difficulties connecting to the server. Please try again.";
            }

            this.IsLoading = false;
        }
        async Task ExecuteCommand(Object obj)
        {
            this.Command.ChangeCanExecute();

            if(obj is string)
            {
                // Only the "history" parameter is handled. Any other string throws, and a
                // non-string parameter does nothing.
                if((obj as string) == "history")
                {
                    var applicationService = Resolver.Resolve<IApplicationService>();

                    // The address is the configured BaseUrl with account_history.html appended
                    // directly, so BaseUrl must end with a separator.
                    var url = string.Format("{0}{1}", applicationService.RetrieveValue<string>("BaseUrl"), "account_history.html");
                    SOLRANEXApplication.TrackEvent("ACCOUNT_HISTORY");
                    Device.OpenUri(new Uri(url));
                }
                else
                {
                    throw new NotImplementedException();
                }
            }

            this.Command.ChangeCanExecute();
        }

        #endregion
    }
}
