/*
 * Builds the data template for a read-only decimal field in the inline autofill editor. The
 * template nests a single-line text editor inside an autofill wrapper, and the wrapper inside a
 * content view typed to the read-only decimal field view model. The editor takes its binding
 * context from the nearest wrapper ancestor and shows the value, label and mandatory flag. The
 * wrapper gets its editability command from the field's behavior.
 */
using System.Windows;
using ApplicationService.Xamarin.Forms;
using Common;
using Common.Reactive;
using Common.Reactive.Contract;
using Newtonsoft.Json;
using Presentation;
using Presentation.ViewModel;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Rg.Plugins.Popup.Extensions;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    using System.Reactive;
    using System.Reactive.Linq;

    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private static DataTemplate CreateReadOnlyDecimalFieldTemplate()
        {
            // The factory runs each time the template is applied, so every item gets its own fresh
            // three-view tree and no view is shared.
            return new DataTemplate(() =>
            {
                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // Later bindings on the editor resolve against the enclosing wrapper's context
                // rather than the editor's own inherited one.
                fieldEditor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        "BindingContext",
                        source: new RelativeBindingSource(
                            RelativeBindingSourceMode.FindAncestor,
                            typeof(AutoFillFieldEditorWrapperContentView))));
                // The value is bound to the read-only text property, since the field cannot be
                // edited.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Read-only is a fixed value on both the editor and the wrapper, not a binding.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // The converter turns the item's Behavior into the wrapper's editability command
                // and runs again whenever Behavior changes.
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

                // This is the root view that gets returned, so the wrapper inherits the item's
                // binding context from it.
                var fieldView = new BaseContentView<FormAutoFillReadOnlyDecimalFieldViewModel>();
                fieldView.SetValue(ContentView.ContentProperty, wrapper);
                return fieldView;
            });
        }
    }
}
