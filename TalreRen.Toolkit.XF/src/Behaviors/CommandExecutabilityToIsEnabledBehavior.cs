/*
 * Keeps a visual element's IsEnabled in step with whether its bound command can execute.
 * UpdateCommand subscribes to the command's can-execute stream, optionally passes each value
 * through a converter and writes the result to IsEnabled. A change of command, converter or
 * fallback replaces the subscription through a SerialDisposable tied to the base behavior's
 * Disposables. With no command, IsEnabled takes FallbackValue.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Reactive.Disposables;
using ReactiveUI;
using TalreRen.Toolkit.XF.Extensions;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class CommandExecutabilityToIsEnabledBehavior : BaseBehavior<VisualElement>
	{
        #region Bindable Properties

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandExecutabilityToIsEnabledBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty ExecutabilityToIsEnabledConverterProperty = BindableProperty.Create(
            nameof(CommandExecutabilityToIsEnabledConverter), typeof(IValueConverter), typeof(CommandExecutabilityToIsEnabledBehavior));

        public IValueConverter CommandExecutabilityToIsEnabledConverter
        {
            get => (IValueConverter)GetValue(ExecutabilityToIsEnabledConverterProperty);
            set => SetValue(ExecutabilityToIsEnabledConverterProperty, value);
        }

        /// <summary>
        /// Used only while Command is null; it defaults to true, so a missing command leaves the
        /// element enabled.
        /// </summary>
        public static readonly BindableProperty FallbackValueProperty = BindableProperty.Create(
            nameof(FallbackValue), typeof(bool), typeof(CommandExecutabilityToIsEnabledBehavior), true);

        public bool FallbackValue
        {
            get => (bool)GetValue(FallbackValueProperty);
            set => SetValue(FallbackValueProperty, value);
        }

        #endregion

        /// <summary>
        /// Holds the current can-execute subscription; it is created in OnAttachedTo, which is why
        /// property changes before attachment are ignored.
        /// </summary>
        private SerialDisposable _commandSerialDisposable;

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
                || propertyName == ExecutabilityToIsEnabledConverterProperty.PropertyName
                || propertyName == FallbackValueProperty.PropertyName)
            {
                UpdateCommand();
            }
        }

        private void UpdateCommand()
        {
            _commandSerialDisposable.Disposable?.Dispose();

            if (Command != null)
            {
                // ReactiveUI commands expose CanExecute directly; other commands get the toolkit's
                // CanExecuteObservable extension.
                var canExecuteObservable = Command is IReactiveCommand reactiveCommand ? reactiveCommand.CanExecute : Command.CanExecuteObservable();
                
                _commandSerialDisposable.Disposable = canExecuteObservable.Subscribe(canExecute =>
                {
                    // With no converter, or a converter result that is not a bool, the raw value
                    // is used. An inverting converter would turn true into false and disable the
                    // element.
                    var isEnabled = CommandExecutabilityToIsEnabledConverter?.Convert(canExecute, typeof(bool), null, null) as bool? ?? canExecute;

                    View.IsEnabled = isEnabled;
                });
            }
            else
            {
                View.IsEnabled = FallbackValue;
            }
        }
    }
}
