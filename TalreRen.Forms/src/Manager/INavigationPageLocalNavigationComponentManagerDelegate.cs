/*
 * Callbacks a navigation manager needs from its host: the NavigationPage to drive, a page for each
 * view model, and notices when the stack changes.
 */
using System.Collections.ObjectModel;
using ApplicationService.Contract.Navigation;
using Xamarin.Forms;

namespace TalreRen.Forms.Manager
{
    public interface INavigationPageLocalNavigationComponentManagerDelegate
    {
        NavigationPage RetrieveNavigationPage();

        Page Resolve(INavigableViewModel viewModel);

        void OnNavigationStackChanged(ReadOnlyObservableCollection<INavigableViewModel> navigationStack);
    }
}
