/*
 * A markup extension that returns a plain Binding unless the path ends in CanExecute. In that case
 * it binds a private CommandState to the command part of the path and returns a binding to that
 * object's CanExecute, which raises a change whenever the command is replaced or raises
 * CanExecuteChanged. With no Source given, CommandState has no parent to inherit a BindingContext
 * from, so it copies the target's context and follows its later changes.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Markups
{
    /// <summary>
    /// A binding whose path may end in a command's CanExecute ("RemoveCommand.CanExecute"): that
    /// part follows the command's CanExecuteChanged.
    /// </summary>
    [ContentProperty(nameof(Path))]
    public class BindExtension : IMarkupExtension<BindingBase>
    {
        private const string CanExecuteName = "CanExecute";

        public string Path { get; set; } = ".";
        public object Source { get; set; }
        public IValueConverter Converter { get; set; }
        public object FallbackValue { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            if (Path != CanExecuteName && !Path.EndsWith("." + CanExecuteName))
                return new Binding(Path, converter: Converter, source: Source) { FallbackValue = FallbackValue };

            // Strips the trailing ".CanExecute", which is 11 characters: for example,
            // "RemoveCommand.CanExecute" (24 characters) gives "RemoveCommand" (13). A bare
            // "CanExecute" binds the binding context itself as the command.
            var commandPath = Path == CanExecuteName ? "." : Path.Substring(0, Path.Length - CanExecuteName.Length - 1);
            var state = new CommandState();
            state.SetBinding(CommandState.CommandProperty, new Binding(commandPath, source: Source));
            // With no BindableObject target, such as when there is no service provider, state
            // keeps a null context and CanExecute stays false. The event handler holds a reference
            // to state for as long as the target lives.
            if (Source == null && (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject is BindableObject target)
            {
                state.BindingContext = target.BindingContext;
                target.BindingContextChanged += (s, e) => state.BindingContext = target.BindingContext;
            }

            return new Binding(nameof(CommandState.CanExecute), converter: Converter, source: state) { FallbackValue = FallbackValue };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        /// <summary>
        /// Tells whether the bound command can execute, again on each CanExecuteChanged.
        /// </summary>
        private class CommandState : BindableObject
        {
            public static readonly BindableProperty CommandProperty = BindableProperty.Create(
                nameof(Command), typeof(ICommand), typeof(CommandState), propertyChanged: OnCommandChanged);

            public ICommand Command => (ICommand)GetValue(CommandProperty);

            /// <summary>
            /// Always asks with a null parameter, so commands that need a parameter are judged by
            /// CanExecute(null); when there is no command, the result is false.
            /// </summary>
            public bool CanExecute => Command?.CanExecute(null) ?? false;

            private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
            {
                var state = (CommandState)bindable;
                if (oldValue is ICommand oldCommand)
                    oldCommand.CanExecuteChanged -= state.OnCanExecuteChanged;
                if (newValue is ICommand newCommand)
                    newCommand.CanExecuteChanged += state.OnCanExecuteChanged;
                // Raised after the rewiring so that the outer binding reads CanExecute again for
                // the new command.
                state.OnPropertyChanged(nameof(CanExecute));
            }

            private void OnCanExecuteChanged(object sender, EventArgs e) => OnPropertyChanged(nameof(CanExecute));
        }
    }
}
