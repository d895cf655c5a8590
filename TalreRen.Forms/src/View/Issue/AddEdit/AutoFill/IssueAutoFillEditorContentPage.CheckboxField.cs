/*
 * Builds the data template for a checkbox field in the auto-fill editor and looks up styling
 * resources by key. Each row is a field editor wrapper whose behavior and commands all come from
 * the item's Behavior. The wrapper holds a read-only checkbox that shares the wrapper's binding
 * context.
 */
using Syncfusion.XForms.PDFViewer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
{
    private DataTemplate CreateCheckboxFieldTemplate()
    {
        // The factory runs for each realized item, so every row gets its own wrapper and checkbox.
        return new DataTemplate(() =>
        {
            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding("Behavior", converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null)));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior", converter: ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null)));
            wrapper.SetBinding(IsEnabledProperty, new Binding("IsEditable"));

            var checkbox = new CheckboxView();
            // Finding the wrapper ancestor makes Value and FieldLabel resolve against the same
            // item the wrapper binds to.
            checkbox.SetBinding(BindingContextProperty,
                new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            checkbox.VerticalOptions = LayoutOptions.Center;
            checkbox.Margin = FindResource<Thickness>("SmallMarginLeftRight");
            checkbox.SetBinding(CheckboxView.IsCheckedProperty, new Binding("Value"));
            // The checkbox itself stays disabled, while the wrapper's IsEnabled follows
            // IsEditable.
            checkbox.IsEnabled = false;

            // A label of Signed and a converter output of * give the text Signed *.
            var labelBinding = new MultiBinding { StringFormat = "{0} {1}" };
            labelBinding.Bindings.Add(new Binding("FieldLabel"));
            labelBinding.Bindings.Add(new Binding("IsMandatory", converter: FindResource<IValueConverter>("IsMandatoryConverter")));
            checkbox.SetBinding(BaseCheckboxView.TextProperty, labelBinding);

            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, checkbox);

            return new BaseContentView<IssueAutoFillCheckboxFieldViewModel> { Content = wrapper };
        });
    }

    private T FindResource<T>(string key)
    {
        // Page resources take precedence over application resources for the same key.
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            // The cast throws if the stored value is not a T.
            return (T)value;
        }

        return (T)Application.Current.Resources.Get(key);
    }
}
