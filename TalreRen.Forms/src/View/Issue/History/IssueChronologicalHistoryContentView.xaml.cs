/*
 * Displays an issue's chronological history and, at construction, adds a template for field-change
 * items to the item-template selector declared in its XAML.
 */
using System.Collections;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Issue.History;

public partial class IssueChronologicalHistoryContentView : BaseContentView<IssueChronologicalHistoryViewModel>
{
    public IssueChronologicalHistoryContentView()
    {
        // Must run first, since it loads the XAML that creates ChronologicalItemsLayout and its
        // template selector.
        InitializeComponent();

        // A field-change item lists its changes (FieldChanges), each with the template of its kind.
        var itemTemplates = ((TypedDataTemplateSelector)BindableLayout.GetItemTemplateSelector(ChronologicalItemsLayout)).TypedDataTemplates;
        // The factory delegate builds a fresh view for each matching item.
        itemTemplates.Add(new DictionaryEntry(typeof(IFieldChangesChronologicalItemHistoryViewModel), new DataTemplate(CreateFieldChangesChronologicalItemView)));
    }
}
