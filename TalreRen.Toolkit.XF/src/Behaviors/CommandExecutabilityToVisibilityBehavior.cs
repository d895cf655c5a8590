/*
 * Shows or hides a visual element according to whether its bound command can execute.
 * UpdateCommand subscribes to the command's can-execute stream, maps each value through an
 * optional converter and writes it to IsVisible. Changing the command or converter disposes the
 * old subscription and starts a new one through a SerialDisposable tied to the base behavior's
 * Disposables.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Reactive.Disposables;
using ReactiveUI;
using TalreRen.Toolkit.XF.Extensions;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class CommandExecutabilityToVisibilityBehavior : BaseBehavior<VisualElement>
    {
        #region Bindable Properties

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandExecutabilityToVisibilityBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty ExecutabilityToVisibilityConverterProperty = BindableProperty.Create(
            nameof(ExecutabilityToVisibilityConverter), typeof(IValueConverter), typeof(CommandExecutabilityToVisibilityBehavior));

        public IValueConverter ExecutabilityToVisibilityConverter
        {
            get => (IValueConverter)GetValue(ExecutabilityToVisibilityConverterProperty);
            set => SetValue(ExecutabilityToVisibilityConverterProperty, value);
        }

        #endregion
        
        /// <summary>
        /// Current can-execute subscription; it exists only after OnAttachedTo, hence the
        /// IsAttached check before UpdateCommand.
        /// </summary>
        private SerialDisposable _commandSerialDisposable;

        #region Overrides of BaseBehavior<VisualElement>

        protected override void OnAttachedTo(VisualElement view)
        {
            base.OnAttachedTo(view);

            _commandSerialDisposable = new SerialDisposable()
                .DisposeWith(Disposables);
            
            UpdateCommand();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (!IsAttached)
                return;

            if (propertyName == CommandProperty.PropertyName
                || propertyName == ExecutabilityToVisibilityConverterProperty.PropertyName)
            {
                UpdateCommand();
            }
        }

        #endregion

        private void UpdateCommand()
        {
            _commandSerialDisposable.Disposable?.Dispose();

            if (Command != null)
            {
                var canExecuteObservable = Command is IReactiveCommand reactiveCommand ? reactiveCommand.CanExecute : Command.CanExecuteObservable();

                _commandSerialDisposable.Disposable = canExecuteObservable.Subscribe(canExecute =>
                {
                    // With no converter, or a result that is not a bool, the raw value is kept, so
                    // a command that can execute shows the element.
                    var isVisible = ExecutabilityToVisibilityConverter?.Convert(canExecute, typeof(bool), null, null) as bool? ?? canExecute;

                    View.IsVisible = isVisible;
                });
            }
            else
            {
                // Without a command the element is hidden; unlike
                // CommandExecutabilityToIsEnabledBehavior, there is no fallback property.
                View.IsVisible = false;
            }
        }
    }
}
