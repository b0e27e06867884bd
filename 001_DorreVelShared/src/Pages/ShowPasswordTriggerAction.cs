/*
 * A button trigger action that, on each tap, flips its own HideIcon flag, relabels the button to
 * match and toggles HidePassword on the button's LoginViewModel.
 */
using DorreVel.Shared.ViewModels;
using Xamarin.Forms;
using System.ComponentModel;

namespace DorreVel.Shared.Pages
{
    public class ShowPasswordTriggerAction : TriggerAction<Button>, INotifyPropertyChanged
    {
        bool _hideIcon;
        
        public bool HideIcon
        {
            get
            {
                return _hideIcon;
            }
            set
            {
                // Only a real change raises PropertyChanged, so repeated equal assignments notify
                // nobody.
                if (_hideIcon != value)
                {
                    _hideIcon = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HideIcon)));
                }
            }
        }
        
        protected override void Invoke(Button sender)
        {
            HideIcon = !HideIcon;
            // The first tap turns HideIcon from false to true and shows "HIDE".
            sender.Text = HideIcon ? "HIDE" : "SHOW";
            // The button's BindingContext must be a LoginViewModel for the next line to work.
            var vm = sender.BindingContext as LoginViewModel;
            vm.HidePassword = !vm.HidePassword;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
