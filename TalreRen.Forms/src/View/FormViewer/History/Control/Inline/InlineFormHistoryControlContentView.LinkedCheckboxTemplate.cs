/*
 * Builds the data template that shows a linked-checkbox field in the inline history list, binding
 * its label, checkbox items and a border color that flags new changes, inside a styled wrapper.
 * Resource lookup tries this view's own resources, then the application's.
 */
using System.Runtime.CompilerServices;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline;

public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView
{
    private DataTemplate CreateLinkedCheckboxFieldTemplate()
    {
        // The factory runs once per displayed item, so each row gets its own editor and converter.
        return new DataTemplate(() =>
        {
            var editor = new LinkedCheckboxesEditorContentView();
            editor.SetBinding(LinkedCheckboxesEditorContentView.FieldLabelProperty, nameof(IFormFieldHistoryViewModel.FieldLabel));
            editor.SetBinding(LinkedCheckboxesEditorContentView.ItemsSourceProperty, nameof(ILinkedCheckboxValueFormFieldHistoryViewModel.Checkboxes));

            // IsNewChange true picks HistoryNewFieldValueTextColor, false picks
            // MaterialInputBorderColor.
            var borderColorConverter = new BoolToObjectConverter
            {
                TrueObject = LookupStaticResource("HistoryNewFieldValueTextColor"),
                FalseObject = LookupStaticResource("MaterialInputBorderColor")
            };
            editor.SetBinding(LinkedCheckboxesEditorContentView.EnabledCardViewBorderColorProperty, nameof(IFormFieldHistoryViewModel.IsNewChange), converter: borderColorConverter);

            // Set once rather than bound, so every row's checkboxes use the template from
            // CreateCheckboxValueFieldTemplate.
            editor.SetValue(LinkedCheckboxesEditorContentView.ItemDataTemplateProperty, CreateCheckboxValueFieldTemplate());

            return new ContentView
            {
                Style = LookupStaticResource("FieldContentView") as Style,
                Content = editor
            };
        });
    }

    /// <summary>
    /// Local resources win over application ones, and null comes back when neither has the key.
    /// </summary>
    private object LookupStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var localValue))
        {
            return localValue;
        }

        var applicationResources = Application.Current?.Resources;
        if (applicationResources != null && applicationResources.TryGetValue(key, out var applicationValue))
        {
            return applicationValue;
        }

        return null;
    }
}
