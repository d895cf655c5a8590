using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;

namespace ApplicationService.Navigation.ViewActivator
{
	public enum ActivationStrategy
	{
		/// <summary>
		/// To be used when the navigable has already been initialized. 
		/// </summary>
		OnMainThread,

		/// <summary>
		/// To be used when you still don't know when the async initialization will be
		/// returning, so it just shows any navigable
		/// </summary>
		Immediate,

		ReuseInstances = OnMainThread,

		EagerInitWithInitialNavigationStack = OnMainThread,

		Singleton = OnMainThread,

		AsyncRun = Immediate,

		NewInstancePerActivation = Immediate,

		LazyInitAndReplaceNavigationStack = Immediate
	}

	public interface IViewActivator
	{
		ActivationStrategy ActivationStrategy { get; }
		void Activate(INavigableViewModel navigable);
	}

	/// <summary>
	/// Typed variant, so callers with a known view model type skip the INavigableViewModel
	/// overload.
	/// </summary>
	public interface IViewActivator<T> : IViewActivator
	{
		void Activate(T viewModel);
	}

	/// <summary>
	/// Holds the two activators for a master and detail layout; both can be replaced after
	/// creation.
	/// </summary>
	public interface IMasterDetailViewActivator
	{
		IViewActivator MasterViewActivator { get; set; }
		IViewActivator DetailViewActivator { get; set; }
	}
}

namespace ApplicationService.Navigation
{
	/// <summary>
	/// Creates the master and detail holder from the two activators, master first.
	/// </summary>
	public delegate IMasterDetailViewActivator MasterDetailViewActivatorFactory(IViewActivator masterViewActivator, IViewActivator detailViewActivator);
}
