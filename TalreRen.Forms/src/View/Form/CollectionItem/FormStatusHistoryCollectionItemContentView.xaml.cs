/*
 * A content view typed through its base class to FormStatusHistorySummaryViewModel, with its
 * layout loaded from XAML when constructed.
 */
using Presentation.ViewModel.Form.FormStatus;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Form.CollectionItem;

public partial class FormStatusHistoryCollectionItemContentView : BaseContentView<FormStatusHistorySummaryViewModel>
{
    public FormStatusHistoryCollectionItemContentView()
    {
        // Builds the layout declared in XAML; without this call the view stays empty.
        this.InitializeComponent();
    }
}
