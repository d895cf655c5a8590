/*
 * Builds a DataTemplate that shows a process client id field as a read-only, disabled single-line
 * text editor inside an auto-fill wrapper view. The inner editor takes its binding context from
 * the nearest ancestor wrapper and shows that context's Value, FieldLabel and IsMandatory. The
 * wrapper turns the Behavior property into an editability-check command through a converter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    using Common;
    using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
    using Presentation.ViewModel.FormViewer.AutoFill.Field;
    using ReactiveUI;
    using TalreRen.Forms.Controls.Field;
    using TalreRen.Forms.Converters;
    using TalreRen.Forms.View.Base;
    using TalreRen.Toolkit.XF.Controls.Field;
    using System.Linq.Expressions;
    using System.Reactive.Disposables;

    /// <summary>
    /// InlineFormAutoFillEditorControlContentView
    /// </summary>
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
	{
        /// <summary>
        /// Template for a read-only process client id field.
        /// </summary>
        private static DataTemplate CreateProcessClientIdFieldTemplate()
        {
            // The factory runs each time the template is inflated, so each item gets its own
            // converter, editor and wrapper.
            return new DataTemplate(() =>
            {
                BaseContentView<FormAutoFillProcessClientIdFieldViewModel> result;

                // The converter comes from its markup extension by calling ProvideValue directly
                // with no service provider, outside XAML.
                var converter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

                var fieldContentView = new SingleLineTextBasedFieldEditorContentView
                {
                    IsReadOnly = true,
                    IsEnabled = false
                };
                fieldContentView.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // This path and the two below it resolve against the wrapper's context set above,
                // not the editor's original one.
                fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldContentView.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));

                var wrapper = new AutoFillFieldEditorWrapperContentView
                {
                    KeepOriginalValue = true,
                    IsReadOnly = true
                };
                // The wrapper binds against its own inherited context, turning Behavior into the
                // command.
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: converter));
                wrapper.FieldContentView = fieldContentView;

                // Setting the wrapper as content lets the outer view's binding context flow down
                // to it.
                result = new BaseContentView<FormAutoFillProcessClientIdFieldViewModel>
                {
                    Content = wrapper
                };

                return result;
            });
        }
    }
}
