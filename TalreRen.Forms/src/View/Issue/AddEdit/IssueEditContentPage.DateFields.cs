/*
 * Builds the views for two kinds of date field on the issue edit page, each a container view
 * wrapping a single-line text field editor. Both builders style the container through
 * GetFieldContainerStyle, which looks in the page's own resources first and then in the
 * application's. The created-date field only displays its value and is always disabled. The
 * editable date field binds its enabled state, mandatory flag and tap command to its view model,
 * so a tap runs ChangeDateCommand instead of accepting typed text.
 */
using System.Collections.Generic;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit;

namespace TalreRen.Forms.View.Issue.AddEdit;

using Base;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Toolkit.XF.Controls.Field;

using Xamarin.Forms;

public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
{
    #region Instance Methods

    private object LoadCreatedDateFieldTemplate()
    {
        BaseContentView<IssueEditCreatedDateFieldViewModel> fieldContainerView = new BaseContentView<IssueEditCreatedDateFieldViewModel>();
        fieldContainerView.Style = GetFieldContainerStyle();

        Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView innerFieldContainer = new Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView();
        innerFieldContainer.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("CreatedDate"));
        innerFieldContainer.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
        // Set as a fixed value rather than bound, so this field stays disabled whatever the view
        // model holds.
        innerFieldContainer.SetValue(VisualElement.IsEnabledProperty, false);
        innerFieldContainer.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
        fieldContainerView.SetValue(ContentView.ContentProperty, innerFieldContainer);

        return fieldContainerView;
    }

    private object LoadDateFieldTemplate()
    {
        BaseContentView<IssueEditDateFieldViewModel> fieldContainerView = new BaseContentView<IssueEditDateFieldViewModel>();
        fieldContainerView.Style = GetFieldContainerStyle();

        Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView innerFieldContainer = new Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView();
        innerFieldContainer.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Date"));
        // The text stays read-only even when the field is enabled; the date changes only through
        // the tap command bound below.
        innerFieldContainer.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
        innerFieldContainer.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
        innerFieldContainer.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
        innerFieldContainer.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
        innerFieldContainer.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, new Binding("ChangeDateCommand"));
        fieldContainerView.SetValue(ContentView.ContentProperty, innerFieldContainer);

        return fieldContainerView;
    }

    private Style GetFieldContainerStyle()
    {
        const string styleKey = "IssueFieldContainerViewStyle";

        object style = null;
        // When both the page and the application define the key, the page's style wins.
        if (Resources.TryGetValue(styleKey, out style))
        {
            return (Style)style;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(styleKey, out style))
        {
            return (Style)style;
        }

        // Throws rather than returning null, so a missing style fails when the template is built.
        throw new KeyNotFoundException($"StaticResource not found for key {styleKey}");
    }

    #endregion
}
