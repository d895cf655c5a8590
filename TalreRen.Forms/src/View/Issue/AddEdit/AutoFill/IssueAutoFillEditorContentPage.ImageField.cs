/*
 * Builds, in code, the view tree for one image field in the auto-fill issue editor: a base content
 * view holding an auto-fill wrapper, which hosts an image field editor. All paths bind against the
 * inherited binding context, which the field editor picks up from its wrapper ancestor.
 */
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Autofac;
using TalreRen.Forms.View.Base;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;

using WXF = Xamarin.Forms;
using System.Reactive;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel> {

        private sealed class ImageFieldEditorTemplate {

            /// <summary>
            /// Each call creates new controls, so every item gets its own tree.
            /// </summary>
            internal object LoadDataTemplate() {
                var fieldEditor = new ImageBasedFieldEditorContentView();
                var wrapper = new AutoFillFieldEditorWrapperContentView();
                var view = new BaseContentView<IssueAutoFillImageFieldViewModel>();

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

                // CheckFieldEditabilityCommand
                var editabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: editabilityConverter));

                // IsEnabled
                wrapper.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");

                // This relative binding only resolves once the editor sits inside the wrapper,
                // which happens when it is set as the wrapper's field content below.
                fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));

                // Source
                var imageSourceConverter = ((IMarkupExtension<IValueConverter>)new StreamProviderToImageSourceConverter()).ProvideValue(null);
                // The stream provider in Value becomes the displayed image source.
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.SourceProperty, new Binding("Value", converter: imageSourceConverter));

                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");

                // IsMandatory
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                view.SetValue(ContentView.ContentProperty, wrapper);

                // The bindings stay unresolved until the template is given the field's view model
                // as its binding context.
                return view;
            }
        }
    }
}
