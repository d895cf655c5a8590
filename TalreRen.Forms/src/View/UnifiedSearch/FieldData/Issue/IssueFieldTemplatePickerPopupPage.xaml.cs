/*
 * Builds a popup for picking issue templates, giving its two collection views item templates in
 * code once the XAML is loaded.
 */
using System.Diagnostics.CodeAnalysis;
using Rg.Plugins.Popup.Contracts;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Issue {
  public partial class IssueFieldTemplatePickerPopupPage : BasePopupPage<IssueFieldTemplatePickerViewModel> {
    public IssueFieldTemplatePickerPopupPage() {
      // Must run first, because it assigns the named collection views that the next lines set
      // templates on.
      InitializeComponent();

      // The fuller item templates: a template shows its revision date and marks the selected one.
      IssueTemplateCollectionView.ItemTemplate = new DataTemplate(new IssueTemplateItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
      IssueFieldTemplateCollectionView.ItemTemplate = CreateFieldTemplate();
    }

    private sealed partial class IssueTemplateItemTemplate {
      /// <summary>
      /// Set to hold the owning page when the item template is created.
      /// </summary>
      internal object[] parentValues;
    }
  }
}
