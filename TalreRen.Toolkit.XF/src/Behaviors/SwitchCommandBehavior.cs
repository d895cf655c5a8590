/*
 * Runs Command when the user flips a Switch, and keeps the switch enabled only while the command
 * can execute. A toggle is passed on with CommandParameter, or with the new toggle value when that
 * is null; if CanExecute refuses, the switch is flipped back. Toggles that match
 * ExternalSwitchState and toggles while IsEnabled is false are ignored. Toggles on a switch with
 * no binding context are also ignored, unless PropagateValueChangeWhenSwitchBindingContextIsNull
 * is set. The Toggled handler is hooked on attach and removed on detach.
 */
using System.Windows.Input;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class SwitchCommandBehavior : BaseBehavior<Switch>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(ICommand),
                typeof(SwitchCommandBehavior),
                default(ICommand),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                nameof(CommandParameter),
                typeof(object),
                typeof(SwitchCommandBehavior),
                default(object),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ExternalSwitchStateProperty =
            BindableProperty.Create(
                nameof(ExternalSwitchState),
                typeof(bool),
                typeof(SwitchCommandBehavior),
                null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// This behavior's own flag, separate from the Switch's IsEnabled; when false, toggles are
        /// ignored and the Switch's IsEnabled is left as it is.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty =
            BindableProperty.Create(
                nameof(IsEnabled),
                typeof(bool),
                typeof(SwitchCommandBehavior),
                true,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PropagateValueChangeWhenSwitchBindingContextIsNullProperty =
            BindableProperty.Create(
                nameof(PropagateValueChangeWhenSwitchBindingContextIsNull),
                typeof(bool),
                typeof(SwitchCommandBehavior),
                default(bool),
                defaultBindingMode: BindingMode.OneWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool ExternalSwitchState
        {
            get { return (bool)GetValue(ExternalSwitchStateProperty); }
            set { SetValue(ExternalSwitchStateProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public bool PropagateValueChangeWhenSwitchBindingContextIsNull
        {
            get { return (bool)GetValue(PropagateValueChangeWhenSwitchBindingContextIsNullProperty); }
            set { SetValue(PropagateValueChangeWhenSwitchBindingContextIsNullProperty, value); }
        }

        protected override void OnAttachedTo(Switch bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.Toggled += OnSwitchToggled;
        }

        protected override void OnDetachingFrom(Switch bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.Toggled -= OnSwitchToggled;
        }

        /// <summary>
        /// Runs before Command changes, while it still returns the outgoing command, so the
        /// CanExecuteChanged handler is removed from the old command before OnPropertyChanged hooks
        /// the new one.
        /// </summary>
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == CommandProperty.PropertyName && Command != null)
            {
                Command.CanExecuteChanged -= CommandCanExecuteChanged;
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == CommandProperty.PropertyName && Command != null)
            {
                Command.CanExecuteChanged += CommandCanExecuteChanged;

                // Sets the switch's enabled state for the new command right away instead of
                // waiting for its first CanExecuteChanged.
                UpdateSwitchIsEnabled();
            }
        }

        void CommandCanExecuteChanged(object sender, System.EventArgs e)
        {
            UpdateSwitchIsEnabled();
        }

        void OnSwitchToggled(object sender, ToggledEventArgs e)
        {
            // Example: with ExternalSwitchState true, a Toggled event carrying true only brings
            // the switch in line with the external state and runs nothing.
            if (Command == null || e.Value == ExternalSwitchState || !IsEnabled)
            {
                return;
            }

            if (!PropagateValueChangeWhenSwitchBindingContextIsNull
                && sender is BindableObject bindableObject
                && bindableObject.BindingContext == null)
            {
                return;
            }

            // Ensure the use of the proper value
            var actualCommandParameter = CommandParameter ?? e.Value;

            // With CommandParameter null, switching on passes true. If the command refuses,
            // IsToggled is set back, which raises Toggled again with the old value; when
            // ExternalSwitchState holds that value, the first check ends that second call.
            if (!Command.CanExecute(actualCommandParameter))
            {
                View.IsToggled = !e.Value;
                return;
            }

            Command?.Execute(actualCommandParameter);
        }

        /// <summary>
        /// Asks CanExecute about the value the next toggle would produce: for a switch that is off
        /// with no CommandParameter, it calls CanExecute(true). Does nothing when View or Command
        /// is null or IsEnabled is false.
        /// </summary>
        void UpdateSwitchIsEnabled()
        {
            if (View == null || Command == null || !IsEnabled)
            {
                return;
            }

            // Ensure the use of the proper value
            var actualCommandParameter = CommandParameter ?? !View.IsToggled;

            View.IsEnabled = Command.CanExecute(actualCommandParameter);
        }
    }
}
