using ApplicationService.Contract.Navigation;
using System.Threading.Tasks;
using ApplicationService.Navigation.ViewActivator;

namespace ApplicationService.Navigation.Resolver
{
	/// <summary>
	/// This gets called by the view model in order to resolve its associated view.
	/// Once the view is found we are going to probably keep a reference of that instance so
	/// that we are able to work with its instance. This should be resolved by an IOC container
	/// that we can also use here.
	/// Whether the object will be resolved before or after AsyncInit() is called defines
	/// the long term behavior of the framework. But for now we are always creating a new object
	/// since we are implementing Pure MVVM
	/// </summary>
	public interface IViewActivatorResolver
	{
		/// <summary>
		/// Use when the view model is already initialised.
		/// </summary>
		IViewActivator ResolveAndActivate<T>(T navigable) where T : INavigableViewModel;
		/// <summary>
		/// Use when initialisation is still running; the view can be resolved before the task
		/// completes.
		/// </summary>
		IViewActivator ResolveAndActivate<T>(Task<T> asyncNavigable) where T : INavigableViewModel;
	}
}
