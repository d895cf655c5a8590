/*
 * Code-behind for a popup page tied by type to TemplateFieldDataConditionBuilderViewModel through
 * its BasePopupPage base.
 */
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using TalreRen.Forms.View.Base;


namespace TalreRen.Forms.View.UnifiedSearch.FieldData {
    public partial class TemplateFieldDataConditionBuilderPopupPage : BasePopupPage<TemplateFieldDataConditionBuilderViewModel> {
        public TemplateFieldDataConditionBuilderPopupPage() {
            // Loads the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
