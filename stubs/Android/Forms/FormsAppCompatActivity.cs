// Stand-in of Xamarin.Forms' FormsAppCompatActivity: LoadApplication makes the app current and
// shows its main page; the activity's lifecycle goes on to the app as Xamarin.Forms does on
// Android (start on the first start, sleep on stop, resume on coming back after a stop), and the
// pages shown get IsPlatformEnabled and Appearing/Disappearing as the platform's renderers give them.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int ToolbarResource { get; set; }
        public static int TabLayoutResource { get; set; }

        readonly HashSet<Element> _attached = new HashSet<Element>();
        int _statusBarHeight = -1;
        Application _application;
        bool _started, _sleeping, _resumed;

        /// <summary>
        /// Xamarin.Forms also builds the Android platform here and sets the activity's content to
        /// the rendered main page; this stub makes no view and only wires the app's events to the
        /// lifecycle and to Attach.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            _application = application;
            Application.Current = application;
            application.PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    application.MainPage?.SendDisappearing();
                }
            };
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && _resumed)
                {
                    application.MainPage?.SendAppearing();
                }
            };
            application.DescendantAdded += (s, e) => Attach(e.Element);
            application.ModalPushed += (s, e) =>
            {
                Attach(e.Modal);
                e.Modal.DescendantAdded += (s2, e2) => Attach(e2.Element);
                var stack = application.NavigationProxy.ModalStack;
                (stack.Count > 1 ? stack[stack.Count - 2] : application.MainPage)?.SendDisappearing();
                e.Modal.SendAppearing();
            };
            application.ModalPopped += (s, e) =>
            {
                e.Modal.SendDisappearing();
                TopPage?.SendAppearing();
            };
            if (application.MainPage != null)
            {
                Attach(application.MainPage);
                if (_resumed)
                {
                    application.MainPage.SendAppearing();
                }
            }
        }

        Page TopPage => _application?.NavigationProxy.ModalStack.LastOrDefault() ?? _application?.MainPage;

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else
            {
                SendResumeAfterStop();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            _resumed = true;
            SendResumeAfterStop();
            TopPage?.SendAppearing();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _resumed = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_application != null && !_sleeping)
            {
                _sleeping = true;
                _application.SendSleep();
            }
        }

        void SendResumeAfterStop()
        {
            if (_application != null && _sleeping)
            {
                _sleeping = false;
                _application.SendResume();
            }
        }

        // What a page's renderer does: the page is on the platform, so its alerts are sent, and a
        // navigation page's pushes and pops make pages appear and disappear.
        void Attach(Element element)
        {
            foreach (var e in new[] { element }.Concat(element.Descendants()))
            {
                if (e is Page page)
                {
                    page.IsPlatformEnabled = true;
                }
                if (e is NavigationPage nav && _attached.Add(nav))
                {
                    nav.Pushed += (s, a) =>
                    {
                        var stack = nav.Navigation.NavigationStack;
                        if (stack.Count > 1)
                        {
                            stack[stack.Count - 2].SendDisappearing();
                        }
                        a.Page.SendAppearing();
                    };
                    nav.Popped += (s, a) =>
                    {
                        a.Page.SendDisappearing();
                        nav.CurrentPage?.SendAppearing();
                    };
                    nav.PoppedToRoot += (s, a) =>
                    {
                        foreach (var popped in ((PoppedToRootEventArgs)a).PoppedPages)
                        {
                            popped.SendDisappearing();
                        }
                        nav.CurrentPage?.SendAppearing();
                    };
                }
            }
        }
    }
}
