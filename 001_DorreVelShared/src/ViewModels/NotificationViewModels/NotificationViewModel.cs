/*
 * Base for popup view models: exposes one Command with no CanExecute guard, whose lambda hands its
 * argument to the subclass's ExecuteCommand.
 */
using SOLRANEX.Forms.MVVM.ViewModels;
using Xamarin.Forms;
namespace DorreVel.Shared.ViewModels.NotificationViewModels
{
    public abstract class NotificationViewModel : ViewModel
    {
        private Command _Command;

        public Command Command => _Command ?? (_Command = new Command((async obj => ExecuteCommand(obj))));

        public abstract void ExecuteCommand(object obj);
    }
}
