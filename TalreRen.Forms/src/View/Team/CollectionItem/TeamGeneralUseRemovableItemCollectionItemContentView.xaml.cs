/*
 * Code-behind for a Xamarin.Forms view whose generic base class takes the removable team item view
 * model as its type.
 */
using Presentation.ViewModel.Team;

using TalreRen.Forms.View.Base;

using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Team.CollectionItem
{
    public partial class TeamGeneralUseRemovableItemCollectionItemContentView : BaseContentView<TeamGeneralUseRemovableItemViewModel>
    {
        public TeamGeneralUseRemovableItemCollectionItemContentView()
        {
            // Loads the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
