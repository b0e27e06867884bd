/*
 * Closes the session-end popup: when the inherited Command receives the string "Ok", the top popup
 * is popped through PopupNavigation, and any other argument changes nothing.
 */
using System;
using Rg.Plugins.Popup.Services;
using SOLRANEX.Forms;
using Xamarin.Forms;
namespace DorreVel.Shared.ViewModels.NotificationViewModels
{
    public class SessionEndNotificationViewModel : NotificationViewModel
    {
        public override void ExecuteCommand(object obj)
        {
            var _Value = obj as string;

            if (obj is string)
            {
                Command.ChangeCanExecute();

                if (_Value == "Ok")
                {
                    OnSessionEnd();
                }
                Command.ChangeCanExecute();
            }
        }

        private async void OnSessionEnd()
        {
            await PopupNavigation.Instance.PopAsync();
        }
        
    }
}
