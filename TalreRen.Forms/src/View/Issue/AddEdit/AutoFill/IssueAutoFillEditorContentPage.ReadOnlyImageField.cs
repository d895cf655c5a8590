/*
 * Builds in code the view tree for a read-only image field in the auto-fill issue editor: an outer
 * content view holds a wrapper, and the wrapper holds a disabled image-based field editor. All
 * bindings are typed against the read-only image field view model. The image editor takes its
 * binding context from the nearest wrapper above it, and its picture comes from a stream-returning
 * delegate.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        private sealed partial class ReadOnlyImageFieldTemplate
        {
            /// <summary>
            /// Each call builds fresh instances, so every use of the template gets its own tree,
            /// rooted at the returned content view.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var fieldEditorWrapper = new AutoFillFieldEditorWrapperContentView();
                var imageFieldEditor = new ImageBasedFieldEditorContentView();
                var contentView = new BaseContentView<IssueAutoFillReadOnlyImageFieldViewModel>();
                // Gives this tree its own name scope, separate from the page's.
                NameScope.SetNameScope(contentView, new NameScope());

                // The wrapper keeps the original value and is read-only; only its editability
                // check command follows the view model's Behavior.
                fieldEditorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                fieldEditorWrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    CreateBinding(viewModel => viewModel.Behavior, "Behavior", new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                fieldEditorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                // Resolves only once the editor sits under an
                // AutoFillFieldEditorWrapperContentView in the visual tree.
                imageFieldEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // Value is a Func<Task<Stream>>; the converter turns that delegate into an image
                // source.
                imageFieldEditor.SetBinding(
                    BaseImageBasedFieldEditorContentView.SourceProperty,
                    CreateBinding<Func<Task<Stream>>>(viewModel => viewModel.Value, "Value", new StreamProviderToImageSourceConverter()));
                imageFieldEditor.SetBinding(
                    BaseImageBasedFieldEditorContentView.FieldLabelProperty,
                    CreateBinding(viewModel => viewModel.FieldLabel, "FieldLabel"));
                imageFieldEditor.SetBinding(
                    BaseImageBasedFieldEditorContentView.IsMandatoryProperty,
                    CreateBinding(viewModel => viewModel.IsMandatory, "IsMandatory"));
                imageFieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

                fieldEditorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, imageFieldEditor);
                contentView.SetValue(ContentView.ContentProperty, fieldEditorWrapper);
                return contentView;
            }

            /// <summary>
            /// The getter yields (value, true) for a non-null view model, otherwise default,
            /// meaning (default, false), so no value is produced. The null setter makes the binding
            /// one-way. The single handler watches the view model itself for changes to the
            /// property named by path, e.g. "FieldLabel".
            /// </summary>
            private static TypedBinding<IssueAutoFillReadOnlyImageFieldViewModel, TProperty> CreateBinding<TProperty>(
                Func<IssueAutoFillReadOnlyImageFieldViewModel, TProperty> getValue,
                string path,
                IValueConverter converter = null)
            {
                return new TypedBinding<IssueAutoFillReadOnlyImageFieldViewModel, TProperty>(
                    viewModel => viewModel != null ? (getValue(viewModel), true) : default,
                    null,
                    new[] { new Tuple<Func<IssueAutoFillReadOnlyImageFieldViewModel, object>, string>(viewModel => viewModel, path) })
                {
                    Converter = converter
                };
            }
        }

        private sealed partial class TeamListFieldTemplate
        {
            internal object[] parentValues;
            internal IssueAutoFillEditorContentPage root;

            public TeamListFieldTemplate()
            {
            }
        }
    }
}
