/*
 * Resolves a navigable view model from a main view model passed as a pending task, so callers need
 * not await it first.
 */
using ApplicationService.Contract.Navigation;
using System.Threading.Tasks;

namespace ApplicationService.Navigation.Resolver
{
	public interface IMenuResolver
	{
		INavigableViewModel Resolve<TViewModel>(Task<TViewModel> asyncMainViewModel)
			where TViewModel : INavigableViewModel;
	}
}
