/*
 * Code-behind for a compiled XAML content view whose base type is parameterised with
 * UserGeneralUseRemovableItemViewModel; it only loads its markup.
 */
using Presentation.ViewModel.User;

using TalreRen.Forms.View.Base;

using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.User.CollectionItem;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserGeneralUseRemovableItemCollectionItemContentView
    : BaseContentView<UserGeneralUseRemovableItemViewModel>
{
    #region Public Constructors

    public UserGeneralUseRemovableItemCollectionItemContentView()
    {
        // Builds the elements declared in the XAML, without which the view stays empty.
        InitializeComponent();
    }

    #endregion
}
