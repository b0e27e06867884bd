/*
 * Popup view model that, after lifeTime seconds or earlier when the user taps Ok, closes the top
 * popup and asks the session service to keep the session alive. The constructor starts the wait
 * without awaiting it. ExecuteCommand cancels the token, which ends the delay early so the same
 * close-and-keep-alive path runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Support;
using SOLRANEX.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace DorreVel.Shared.ViewModels.NotificationViewModels
{
    public class SessionWarningNotificationViewModel : NotificationViewModel
    {
        CancellationTokenSource cancelWaitingSource;
        public SessionWarningNotificationViewModel(double lifeTime)
        {
            cancelWaitingSource = new CancellationTokenSource();
            LifeTimeInitialize(lifeTime);
        }

        async void LifeTimeInitialize(double lifeTime)
        {
            // The empty continuation absorbs the cancellation, so both Ok and the timeout reach
            // the next step instead of the cancel throwing.
            await Task.Delay(TimeSpan.FromSeconds(lifeTime), cancelWaitingSource.Token).ContinueWith((task) =>
            {
            });

            await OnApiResponseRecievedInvoke();
        }

        async Task OnApiResponseRecievedInvoke()
        {
            // The popup stack is popped only when it holds a popup, so an already-closed stack is
            // not touched.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }

           await Resolver.Resolve<ISessionService>()?.KeepAlive();
        }

        public override void ExecuteCommand(object obj)
        {
            if (!(obj is string parameter))
            {
                return;
            }

            Command.ChangeCanExecute();

            switch (parameter)
            {
                case ("Ok"):
                    OnSessionContinue();
                    break;
            }

            Command.ChangeCanExecute();
        }

        void OnSessionContinue()
        {
            cancelWaitingSource.Cancel();
        }
    }
}
