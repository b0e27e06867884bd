/*
 * Backs a web content page. Setting Source marks the page as loading; _Navigated clears that on
 * success, or pops the page and shows an error alert on failure. Script messages arrive through
 * ReceivedCommand as JSON with name and info fields. They open an external link, save a base64 PNG
 * to the Downloads folder after a prompt and a storage-permission check, or replace this page with
 * another app page. Work started from script messages and failed loads is posted to the main
 * thread.
 */
using SOLRANEX.Forms;
using SOLRANEX.Forms.Data;
using SOLRANEX.Forms.Data.Web;
using SOLRANEX.Forms.MVVM.ViewModels;
using DorreVel.Shared.Pages;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Core.IOC;
using Xamarin.Forms;
using System.IO;
using WebNavigatedEventArgs = SOLRANEX.Forms.Data.Web.WebNavigatedEventArgs;

namespace DorreVel.Shared.ViewModels
{
    public class RemoteContentViewModel : ViewModel
    {
        /// <summary>
        /// Set by GetPermissions; DownloadImage awaits that call before reading this field.
        /// </summary>
        private bool Permissions = false;
        #region Declare

        private EvalRequester _Javascript;
        private Command<WebNavigatedEventArgs> _NavigatedCommand;
        private Command<JavascriptResponse> _ReceivedCommand;
        private string _Source;

        #endregion Declare

        #region Public Access

        public EvalRequester JavascriptRequest => _Javascript ?? (_Javascript = new EvalRequester());

        public Command<WebNavigatedEventArgs> NavigatedCommand => _NavigatedCommand ?? (_NavigatedCommand = new Command<WebNavigatedEventArgs>(_Navigated));

        public Command<JavascriptResponse> ReceivedCommand => _ReceivedCommand ?? (_ReceivedCommand = new Command<JavascriptResponse>(_ExecuteReceivedCommand));

        public string Source
        {
            get
            {
                return _Source;
            }

            set
            {
                SetProperty(ref _Source, value, _SourcePropertyChanged);
            }
        }
        #endregion Public Access

        #region Private Methods

        private void _ExecuteReceivedCommand(JavascriptResponse obj)
        {
            JToken _Name = "";
            JToken _Info = "";

            // Both the name and info keys must be present, or the message is ignored.
            if (obj != null && obj.Data != null && obj.Data.TryGetValue("name", out _Name) && obj.Data.TryGetValue("info", out _Info))
            {
                switch (_Name.ToString())
                {
                    case "link":
                        string url = _Info.ToString();

                        if (!String.IsNullOrEmpty(url))
                        {
                            // A malformed link throws from the Uri constructor and is dropped
                            // without notice.
                            try { Device.OpenUri(new Uri(url)); }
                            catch (Exception) { }
                        }

                        break;
                    case "download":
                        // DownloadImage treats info as base64 PNG data, with or without the PNG
                        // data URI header.
                        string downloadUrl = _Info.ToString();
                        // IsLoading is cleared once the prompt and the save finish.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // show download incatior
                            IsLoading = true;
                            await DownloadImage(downloadUrl);
                            // hide
                            IsLoading = false;

                        });
                        break;
                    case "page":
                        string info = _Info.ToString();
                        if (String.IsNullOrEmpty(info)) return;
                        NavigationPage _NavPage;

                        // Page switches need the app's root to be a NavigationPage to find the
                        // current page; otherwise the message is dropped.
                        if (Xamarin.Forms.Application.Current.MainPage is NavigationPage)
                        {
                            _NavPage = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
                        }
                        else
                        {
                            return;
                        }

                        switch (info)
                        {
                            case "feedback":
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsLoading = true;
                                    // The target is inserted beneath the current page and the
                                    // current page is popped, so it takes the current page's
                                    // place; e.g. a stack of Menu, Content becomes Menu, Feedback.
                                    Navigation.InsertPageBefore(new FeedbackPage(), _NavPage.CurrentPage);
                                    await Navigation.PopAsync(true);
                                    await Task.Delay(500);
                                    IsLoading = false;
                                });
                                break;

                            case "rules":
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsLoading = true;
                                    Navigation.InsertPageBefore(new RemoteContentPage("Rules", "rules_3&p=3", true), _NavPage.CurrentPage);
                                    await Navigation.PopAsync(true);
                                    await Task.Delay(500);
                                    IsLoading = false;
                                });
                                break;

                            case "history":
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    var _UserService = Resolver.Resolve<IUserService>();

                                    // Account history opens only for an authenticated user; anyone
                                    // else gets an alert and stays on this page.
                                    if (_UserService != null && _UserService.Authenticated)
                                    {
                                        IsLoading = true;
                                        Navigation.InsertPageBefore(new AccountHistoryPage(), _NavPage.CurrentPage);
                                        await Navigation.PopAsync(true);
                                        await Task.Delay(500);
                                        IsLoading = false;
                                    }
                                    else
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Error", "Please sign in to view your account history.", "Close");
                                    }
                                });
                                break;

                            case "faq":
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsLoading = true;
                                    Navigation.InsertPageBefore(new RemoteContentPage("FAQ", "faq&p=3", true), _NavPage.CurrentPage);
                                    await Navigation.RemoveAsync(this);
                                    await Task.Delay(500);
                                    IsLoading = false;
                                });
                                break;
                        }
                        break;
                }
            }
        }

        private void _Navigated(WebNavigatedEventArgs status)
        {
            if (status.Result == WebNavigationResult.Success)
            {
                IsLoading = false;
            }
            else
            {
                // On failure the page is popped first, then the alert is shown over the page that
                // is now on top.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync(true);
                    await Application.Current.MainPage.DisplayAlert("Error", "We are currently having difficulty connecting to the server. Please try again soon.", "Close");
                });
            }
        }

        /// <summary>
        /// Passed to the Source setter; IsLoading stays true until _Navigated reports a successful
        /// load.
        /// </summary>
        private void _SourcePropertyChanged()
        {
            IsLoading = true;
        }

        public async Task DownloadImage(string URL)
        {
            
            // DisplayAlert returns true for the accept button, which is labelled No here, so the
            // save runs only when the user taps Yes.
            if (!await Application.Current.MainPage.DisplayAlert("Download", "Do you want to save image? ", "No", "Yes"))
            {
                try
                {
                    // Whole seconds since the Unix epoch make the file name differ from second to
                    // second; e.g. a value of 12345 gives Download_12345.png.
                    var id = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

                    string localPath = Android.OS.Environment.GetExternalStoragePublicDirectory
                    (Android.OS.Environment.DirectoryDownloads).AbsolutePath;

                    string localFilename = "Download_" + id.ToString() + ".png";
                    string localPathDir = System.IO.Path.Combine(localPath, localFilename);
                    // Strips the PNG data URI header so only the base64 payload remains; any other
                    // payload reaches the decoder unchanged and lands in the catch if it is not
                    // valid base64.
                    string base64 = URL.Replace("data:image/png;base64,", string.Empty);

                    // base64 images are sometimes cut off at the end; pad them with '=' to a multiple of four

                    if (base64.Length % 4 != 0)
                    {
                        for(int i=0; i<base64.Length% 4; i++)
                        {
                            base64 += "=";
                        }
                    }
                    byte[] data = Convert.FromBase64String(base64);

                    // check permission before write

                    await GetPermissions();

                    if (Permissions)
                    {
                        // The file is written first, then registered with the system
                        // DownloadManager as a completed download, with its size read back from
                        // disk.
                        File.WriteAllBytes(localPathDir, data);
                        Android.App.DownloadManager dm = Android.App.DownloadManager.FromContext(Android.App.Application.Context);
                        long id2 = dm.AddCompletedDownload(localFilename, "Coupon Image Downloaded Successfully", true, "image/png", localPathDir, File.ReadAllBytes(localPathDir).Length, true);
                        await Application.Current.MainPage.DisplayAlert("Success", "Successfully downloaded", "Close");
                    }

                    else
                    {
                        SOLRANEXApplication.DisplayAlert("Error", "The download was unable to complete. Please try again.", "Close");
                    }   
                }
                catch (Exception ex)
                {
                    // A failure while decoding, writing or registering the file shows the same
                    // generic error as a denied permission.
                    SOLRANEXApplication.DisplayAlert("Error", "The download was unable to complete. Please try again.", "Close");
                }
            }
        }

        /// <summary>
        /// Checks the storage permission, shows a rationale first when the plugin says one is due,
        /// requests the permission if it is not already granted, and stores whether the final
        /// status is Granted in Permissions.
        /// </summary>
        public async Task GetPermissions()
        {
            var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Storage))
                {
                    await Application.Current.MainPage.DisplayAlert("Permissions", "This app requires storage permissions in order to save coupon image.", "OK");
                }
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                status = results[Plugin.Permissions.Abstractions.Permission.Storage];
            }

            if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                Permissions = true;
            }
            else
            {
                Permissions = false;
            }
        }
        #endregion Private Methods
        
    }
}
