/*
 * Builds Xamarin.Forms data templates for two kinds of date field in the inline editor. Each
 * template wraps a single-line text field editor in a content view typed to that field's view
 * model. Neither lets the user type: the created date is shown disabled, while the other date
 * changes only through a tap command. Both wrappers share one style lookup.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using System.Reactive.Disposables;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor;

/// <summary>
/// The inline editor form viewer control content view class
/// </summary>
public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
{
    /// <summary>
    /// Creates the template for a read only created date field
    /// </summary>
    private DataTemplate CreateCreatedDateFieldTemplate()
    {
        // The factory runs for each item the template is applied to, so every item gets its own
        // editor whose bindings resolve against that item.
        return new DataTemplate(() =>
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineCreatedDateFieldViewModel.CreatedDate));
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            // The field is both read only and disabled, so it never reacts, unlike the tappable
            // date, whose enabled state follows IsEditable.
            fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));

            return new BaseContentView<FormViewerInlineCreatedDateFieldViewModel>
            {
                Style = GetFieldContentViewStyle(),
                Content = fieldEditor
            };
        });
    }

    /// <summary>
    /// Creates the template for a date field that is changed by tapping it
    /// </summary>
    private DataTemplate CreateDateFieldTemplate()
    {
        return new DataTemplate(() =>
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(FormViewerInlineDateFieldViewModel.Date));
            // Text stays read only even when the field is editable; the date is changed through
            // ChangeDateCommand, bound to the tap command below.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            fieldEditor.SetBinding(VisualElement.IsEnabledProperty, nameof(BaseFormViewerInlineFieldViewModel.IsEditable));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseFormViewerInlineFieldViewModel.FieldLabel));
            // The path is a literal string rather than nameof, so it is not checked against the
            // view model when the view model changes.
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(FormViewerInlineDateFieldViewModel.ChangeDateCommand));

            return new BaseContentView<FormViewerInlineDateFieldViewModel>
            {
                Style = GetFieldContentViewStyle(),
                Content = fieldEditor
            };
        });
    }

    /// <summary>
    /// Looks up the style shared by the field content views
    /// </summary>
    private Style GetFieldContentViewStyle()
    {
        const string styleKey = "FieldContentView";

        // This view's resources are checked before the application's, so a local FieldContentView
        // style wins. If the key holds something other than a Style, the cast yields null and
        // application resources are not consulted.
        if (Resources != null && Resources.TryGetValue(styleKey, out var localStyle))
        {
            return localStyle as Style;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(styleKey, out var applicationStyle))
        {
            return applicationStyle as Style;
        }

        // With null, the wrapper keeps no explicit style.
        return null;
    }
}
