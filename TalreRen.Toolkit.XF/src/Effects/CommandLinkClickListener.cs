/*
 * Routes a clicked link to a bindable ICommand, passing the link string as the command parameter.
 * It fits the ILinkClickListener slot that TextAutoLinkEffect carries.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class CommandLinkClickListener : BindableObject, ILinkClickListener
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(ICommand),
                typeof(CommandLinkClickListener),
                default(ICommand),
                BindingMode.OneWay);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Returns false when no command is bound, so the caller can tell the click went unhandled.
        /// Otherwise it executes the command with the link and reports the click as handled.
        /// </summary>
        public bool OnLinkClicked(string link)
        {
            var command = Command;
            if (command is null)
            {
                return false;
            }

            command.Execute(link);
            return true;
        }
    }
}
