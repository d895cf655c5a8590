/*
 * Builds the template that renders the issue's created date as a read-only field in the auto-fill
 * editor. The template nests a single-line text editor inside an auto-fill wrapper, which in turn
 * sits inside a content view typed to the created date field view model. The wrapper's bindings
 * and the editor's bindings all resolve against the same field object.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Rg.Plugins.Popup.Pages;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    /// <summary>
    /// Issue auto fill page.
    /// </summary>
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
        /// <summary>
        /// Builds the read-only editor template for the created date field.
        /// </summary>
        private DataTemplate CreateCreatedDateFieldTemplate()
        {
            // The factory runs once per templated item, so each item gets its own wrapper and
            // editor.
            return new DataTemplate(() =>
            {
                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // The "Behavior" value on the field object is converted into the wrapper's
                // editability-check command.
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // The editor takes the wrapper ancestor's BindingContext, so "Value", "FieldLabel"
                // and "IsMandatory" below resolve against the same field object as the wrapper.
                fieldEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(
                            RelativeBindingSourceMode.FindAncestor,
                            typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // The editor is both read-only and disabled, so the date can't be edited.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

                // The FindAncestor binding above can only find the wrapper once the editor is
                // placed inside it here.
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

                var view = new BaseContentView<IssueAutoFillCreatedDateFieldViewModel>();
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            });
        }
    }
}
