/*
 * Chooses a side menu for a view model by its type alone, resolving the menu from the Autofac
 * component context held since construction.
 */
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using Autofac;
using Presentation.ViewModel.Menu;
using Presentation.ViewModel.Project;

namespace Presentation.Implementation.ApplicationService
{
    /// <summary>
    /// Implements <see cref="IMenuResolver"/> to resolve menus based on the componentContext.
    /// </summary>
    internal class MenuResolver : IMenuResolver
    {
        private IComponentContext _componentContext;

        public MenuResolver(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public INavigableViewModel Resolve<TViewModel>(System.Threading.Tasks.Task<TViewModel> viewModel)
            where TViewModel : INavigableViewModel
        {
            // The task argument is never awaited or read; only TViewModel decides, so
            // ProjectListViewModel and any type assignable to it get the main side menu.
            if (typeof(TViewModel).IsAssignableTo<ProjectListViewModel>())
            {
                return _componentContext.Resolve<MainSideMenuViewModel>();
            }

            // Null means no menu for every other view model type.
            return null;
        }
    }
}
