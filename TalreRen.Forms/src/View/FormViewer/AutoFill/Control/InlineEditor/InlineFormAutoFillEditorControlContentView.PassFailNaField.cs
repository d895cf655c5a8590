/*
 * Builds, in code, the view for a pass/fail/NA auto-fill field. An outer styled content view holds
 * an editor wrapper whose bindable properties follow the field view model's Behavior and
 * IsEditable, and the wrapper hosts a disabled tri-state checkbox. The checkbox borrows the
 * wrapper's binding context, shows Value through a converter and labels itself from FieldLabel
 * plus a mandatory marker. Styles, margins and converters come from this view's resources first,
 * then the application's.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        /// <summary>
        /// No BindingContext is set here, so every path binding resolves against whatever context
        /// the caller gives the returned view.
        /// </summary>
        private object CreatePassFailNaFieldView()
        {
            var fieldContentView = new BaseContentView<FormAutoFillPassFailNaFieldViewModel>
            {
                Style = FindResource<Style>("FieldContentView")
            };

            var editorWrapper = new AutoFillFieldEditorWrapperContentView();
            // Behavior is bound three times: once as the attached property of the behavior class,
            // and twice through converters that turn it into the wrapper's switch-value and
            // editability commands.
            editorWrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty,
                new Binding(nameof(FormAutoFillPassFailNaFieldViewModel.Behavior)));
            editorWrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding(nameof(FormAutoFillPassFailNaFieldViewModel.Behavior),
                    converter: ProvideConverter(new AutoFillBehaviorSwitchValueCommandConverter())));
            editorWrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(nameof(FormAutoFillPassFailNaFieldViewModel.Behavior),
                    converter: ProvideConverter(new AutoFillBehaviorCheckFieldEditabilityCommandConverter())));
            editorWrapper.SetBinding(VisualElement.IsEnabledProperty,
                new Binding(nameof(FormAutoFillPassFailNaFieldViewModel.IsEditable)));
            editorWrapper.Style = FindResource<Style>("FieldContentView");

            var checkbox = new PassFailNACheckboxView
            {
                VerticalOptions = LayoutOptions.Center
            };
            checkbox.SetBinding(BindableObject.BindingContextProperty,
                new Binding("BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            checkbox.Margin = FindResource<Thickness>("SmallMarginLeftRight");
            checkbox.SetBinding(PassFailNACheckboxView.ValueProperty,
                new Binding(nameof(FormAutoFillPassFailNaFieldViewModel.Value),
                    converter: ProvideConverter(new PassFailNaConverter())));
            // Set directly rather than bound, so the checkbox stays disabled whatever IsEditable
            // is.
            checkbox.IsEnabled = false;

            // For example, FieldLabel "Pressure" and a converted marker "*" give "Pressure *".
            var textBinding = new MultiBinding
            {
                StringFormat = "{0} {1}"
            };
            textBinding.Bindings.Add(new Binding("FieldLabel"));
            textBinding.Bindings.Add(new Binding("IsMandatory",
                converter: FindResource<IValueConverter>("IsMandatoryConverter")));
            checkbox.SetBinding(BaseCheckboxView.TextProperty, textBinding);

            editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, checkbox);
            fieldContentView.Content = editorWrapper;

            return fieldContentView;
        }

        private static IValueConverter ProvideConverter(IMarkupExtension<IValueConverter> converterExtension)
        {
            // ProvideValue gets a null service provider, so this only suits converter extensions
            // that ignore it.
            return converterExtension.ProvideValue(null);
        }

        /// <summary>
        /// A missing key returns default (null for Style, an all-zero Thickness) instead of
        /// throwing, but a stored value of another type makes the cast throw.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }

            return default;
        }
    }
}
