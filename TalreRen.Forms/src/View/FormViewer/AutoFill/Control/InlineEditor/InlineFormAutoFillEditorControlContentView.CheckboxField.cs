/*
 * Builds in code the view for a checkbox field in the inline auto-fill editor. A read-only
 * checkbox shows the field's value and label, and it sits inside a wrapper view that carries the
 * field's auto-fill behavior and its commands. Resources are looked up in this view's own
 * dictionary before the application's.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView
        : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private BaseContentView<FormAutoFillCheckboxFieldViewModel> CreateCheckboxFieldTemplate()
        {
            var checkbox = new CheckboxView();
            // The checkbox takes the BindingContext of its nearest
            // AutoFillFieldEditorWrapperContentView ancestor, so "Value", "FieldLabel" and
            // "IsMandatory" below resolve against the wrapper's context.
            checkbox.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding(
                    "BindingContext",
                    source: new RelativeBindingSource(
                        RelativeBindingSourceMode.FindAncestor,
                        typeof(AutoFillFieldEditorWrapperContentView))));
            checkbox.VerticalOptions = LayoutOptions.Center;
            checkbox.Margin = (Thickness)FindResource("SmallMarginLeftRight");
            checkbox.SetBinding(CheckboxView.IsCheckedProperty, new Binding("Value"));
            // The checkbox is not enabled here; editability is bound on the wrapper through
            // IsEditable.
            checkbox.IsEnabled = false;

            // Joins the label and the converted IsMandatory with a space: if the converter gives
            // "*", the label "Name" shows as "Name *".
            var text = new MultiBinding { StringFormat = "{0} {1}" };
            text.Bindings.Add(new Binding("FieldLabel"));
            text.Bindings.Add(new Binding("IsMandatory", converter: (IValueConverter)FindResource("IsMandatoryConverter")));
            checkbox.SetBinding(BaseCheckboxView.TextProperty, text);

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            // The wrapper binds three properties to "Behavior": the raw value here, then two
            // converters that turn it into commands.
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
            // The checkbox becomes the wrapper's field content.
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, checkbox);

            var fieldView = new BaseContentView<FormAutoFillCheckboxFieldViewModel>
            {
                Style = (Style)FindResource("FieldContentView"),
                Content = wrapper
            };

            return fieldView;
        }

        private object FindResource(string key)
        {
            // A null dictionary or a missing key falls through to the application-wide resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources.Get(key);
        }
    }
}
