/*
 * XAML helpers for the inline autofill editor. A template selector chooses a single-line or
 * multi-line field template. Two one-way converters pull a command out of an autofill behavior, or
 * give null. An attached property ties a field wrapper's KeepOriginalValue to the behavior it is
 * given.
 */
using System;
using System.Reactive.Disposables;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using View = Xamarin.Forms.View;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView :
        BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        public Action<DataTemplate> SetEditorsDataTemplateCallback { get; set; }
    }

    public class MultiLineTextFieldDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SingleLineTextFieldDataTemplate { get; set; }
        public DataTemplate MultiLineTextFieldDataTemplate { get; set; }

        /// <summary>
        /// Any item that is not an IMultiLineTextField gets the single-line template, and so does a
        /// null item. A multi-line field whose IsMultiLine is false gets the single-line template
        /// too.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is IMultiLineTextField multiLineTextField &&
                multiLineTextField.IsMultiLine)
            {
                return MultiLineTextFieldDataTemplate;
            }

            return SingleLineTextFieldDataTemplate;
        }
    }

    /// <summary>
    /// Turns a copiable behavior into its SetKeepOriginalValueCommand. Any other value, or null,
    /// gives null, which leaves the bound command empty. ConvertBack throws, so this converter is
    /// only usable in one-way bindings.
    /// </summary>
    public class AutoFillBehaviorSwitchValueCommandConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ICopiableFormFieldAutoFillBehavior switchCommandAutoFillBehavior)
            {
                return switchCommandAutoFillBehavior.SetKeepOriginalValueCommand;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same pattern for non-copiable behaviors: it gives ShowNotCopiableReasonCommand, or null for
    /// anything else. It is also one-way only.
    /// </summary>
    public class AutoFillBehaviorCheckFieldEditabilityCommandConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is INotCopiableFormFieldAutoFillBehavior checkEditabilityCommandAutoFillBehavior)
            {
                return checkEditabilityCommandAutoFillBehavior.ShowNotCopiableReasonCommand;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    
    public static class AutoFillBehaviorKeepOriginalValueBehavior
    {
        #region AutoFillBehavior

        /// <summary>
        /// The default is null and the binding mode is one-way. Every new value runs
        /// OnFieldAutoFillBehaviorPropertyChanged.
        /// </summary>
        public static readonly BindableProperty AutoFillBehaviorProperty =
            BindableProperty.CreateAttached("AutoFillBehavior",
                typeof(IFormFieldAutoFillBehavior), typeof(AutoFillBehaviorKeepOriginalValueBehavior),
                null, propertyChanged: OnFieldAutoFillBehaviorPropertyChanged,
                defaultBindingMode: BindingMode.OneWay);

        public static IFormFieldAutoFillBehavior GetAutoFillBehavior(BindableObject view)
        {
            return (IFormFieldAutoFillBehavior)view.GetValue(AutoFillBehaviorProperty);
        }

        public static void SetAutoFillBehavior(BindableObject view, IFormFieldAutoFillBehavior value)
        {
            view.SetValue(AutoFillBehaviorProperty, value);
        }

        private static void OnFieldAutoFillBehaviorPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            // Only AutoFillFieldEditorWrapperContentView reacts. Any other bindable just stores
            // the value and nothing else happens.
            if (!(bindable is Controls.Field.AutoFillFieldEditorWrapperContentView
                autoFillFieldEditorWrapperContentView))
            {
                return;
            }

            // Reading through the getter here returns the value that was just set, the same as
            // newValue.
            if (GetAutoFillBehavior(bindable) is ICopiableFormFieldAutoFillBehavior
                copiableFormFieldAutoFillBehavior)
            {
                // The binding names its source directly, so the wrapper follows changes to the
                // behavior's KeepOriginalValue whatever its BindingContext is.
                autoFillFieldEditorWrapperContentView.SetBinding(
                    Controls.Field.AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty,
                    new Binding(nameof(ICopiableFormFieldAutoFillBehavior.KeepOriginalValue),
                        source: copiableFormFieldAutoFillBehavior));
            }
            else
            {
                // A non-copiable or null behavior means the original value is always kept, so
                // KeepOriginalValue is forced to true.
                autoFillFieldEditorWrapperContentView.KeepOriginalValue = true;
            }
        }
        
        #endregion
    }
}
