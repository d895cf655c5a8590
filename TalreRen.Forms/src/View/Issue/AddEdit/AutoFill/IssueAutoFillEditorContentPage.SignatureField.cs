/*
 * Builds the template for one signature field on the auto-fill editor page, nesting an image-based
 * editor inside an auto-fill wrapper inside a view typed for the signature field view model. The
 * wrapper and the editor share one binding context, so editability, value, label and mandatory
 * state all come from the item the template is applied to.
 */
using TalreRen.Forms.Converters;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        public IssueAutoFillEditorContentPage()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateSignatureFieldTemplate()
        {
            // The factory runs once per created item, so each field gets its own views and
            // converter instances.
            return new DataTemplate(() =>
            {
                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                // A non-editable item disables the wrapper, and with it the nested editor.
                wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var imageEditor = new ImageBasedFieldEditorContentView();
                // The ancestor search finds the wrapper only once the editor has been set as the
                // wrapper's field content below.
                imageEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // Value holds a stream provider, which the converter turns into a displayable
                // image source.
                imageEditor.SetBinding(
                    BaseImageBasedFieldEditorContentView.SourceProperty,
                    new Binding("Value", converter: new StreamProviderToImageSourceConverter()));
                imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, imageEditor);

                var fieldView = new BaseContentView<IssueAutoFillSignatureFieldViewModel>();
                fieldView.SetValue(ContentView.ContentProperty, wrapper);
                return fieldView;
            });
        }
    }
}
