/*
 * Builds data templates that show the inline editor's read-only date-time and decimal fields as
 * disabled single-line text editors. Each template wraps the editor in a styled BaseContentView
 * typed to the field's view model. The editor's text, label and mandatory flag are bound by
 * property name to the binding context given when the template is used. The two templates differ
 * only in view model type and in the bound value property.
 */
using System;
using Autofac;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class
        InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>,
            IFormViewerControlView
    {
        protected InlineEditorFormViewerControlContentView(InlineEditorFormViewerControlViewModel viewModel)
        {
            // XAML-declared elements are created before the view model is assigned.
            InitializeComponent();
            ViewModel = viewModel;
        }

        private DataTemplate CreateReadOnlyDateTimeFieldTemplate()
        {
            // The factory runs each time the template is used, so every field gets its own view
            // and editor and none are shared.
            return new DataTemplate(() =>
            {
                var fieldView = new BaseContentView<FormViewerInlineReadOnlyDateTimeFieldViewModel>
                {
                    Style = GetFieldContentViewStyle()
                };

                var editor = new SingleLineTextBasedFieldEditorContentView();
                // Bindings use property names resolved against the binding context at runtime;
                // nameof keeps them in step with renames of the view model properties.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                    nameof(FormViewerInlineReadOnlyDateTimeFieldViewModel.DateTime));
                // The read-only flag and the disabled state are both set, so the editor shows text
                // but accepts no input or interaction.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(IsEnabledProperty, false);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                    nameof(FormViewerInlineReadOnlyDateTimeFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
                    nameof(FormViewerInlineReadOnlyDateTimeFieldViewModel.IsMandatory));

                fieldView.Content = editor;
                return fieldView;
            });
        }

        private DataTemplate CreateReadOnlyDecimalFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldView = new BaseContentView<FormViewerInlineReadOnlyDecimalFieldViewModel>
                {
                    Style = GetFieldContentViewStyle()
                };

                var editor = new SingleLineTextBasedFieldEditorContentView();
                // Same layout as the date-time template, but the shown text comes from the decimal
                // field's Value property.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                    nameof(FormViewerInlineReadOnlyDecimalFieldViewModel.Value));
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.SetValue(IsEnabledProperty, false);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                    nameof(FormViewerInlineReadOnlyDecimalFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
                    nameof(FormViewerInlineReadOnlyDecimalFieldViewModel.IsMandatory));

                fieldView.Content = editor;
                return fieldView;
            });
        }
    }
}
