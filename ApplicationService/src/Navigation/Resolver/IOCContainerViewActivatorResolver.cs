/*
 * Finds the view activator registered in the IoC container for a view model's type and activates
 * it with that view model, which may still be arriving as a task. Both public overloads turn their
 * input into a Task of INavigableViewModel plus a type and pass it to the private overload. That
 * overload first looks up IViewActivator<T> for the given type. If that fails, it waits for the
 * view model and retries with its runtime type, then throws NullReferenceException if both lookups
 * fail.
 */
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using Common.IoC.Contract;
using System;
using System.Reflection;
using System.Threading.Tasks;
using static System.Diagnostics.Debug;

namespace ApplicationService.Navigation.Resolver
{
    public class IOCContainerViewActivatorResolver : IViewActivatorResolver
    {
        private readonly IContainer _container;
        public IOCContainerViewActivatorResolver(IContainer container)
        {
            _container = container;
        }
        public IViewActivator ResolveAndActivate<T>(T viewModel) where T : INavigableViewModel
        {
            // GetType gives the runtime type, so the lookup starts with the concrete view model
            // class.
            return ResolveAndActivate(Task.FromResult((INavigableViewModel)viewModel), viewModel.GetType());
        }

        public IViewActivator ResolveAndActivate<T>(Task<T> asyncNavigable) where T: INavigableViewModel
        {
            // typeof(T) is the static type, which may be a base class or interface; if the task
            // faults, t.Result throws an AggregateException inside the continuation.
            return ResolveAndActivate(asyncNavigable.ContinueWith((t) => (INavigableViewModel)t.Result), typeof(T));
        }

        private IViewActivator ResolveAndActivate(Task<INavigableViewModel> asyncNavigable, Type viewModelType)
        {
            // For a view model type Foo this builds IViewActivator<Foo>, the type looked up in the
            // container.
            var viewForType = typeof(IViewActivator<>).MakeGenericType(viewModelType);
            if (TryResolveAndActivate(viewForType, out var viewActivator))
            {
                //workaround: we need the generic method. Without generic type parameter we get no values as result
                if (viewActivator.ActivationStrategy == ActivationStrategy.AsyncRun)
                {
                    // Activate is taken from the closed generic interface so that the typed
                    // overload is invoked.
                    var method = viewForType.GetMethod("Activate");
                    // The continuation is not awaited, so the activator is returned before
                    // Activate has run.
                    asyncNavigable.ContinueWith(x =>
                    {
                        var nav = x.Result;
                        method.Invoke(viewActivator, new object[] { nav });
                    });
                }
                else
                {
                    // For any strategy other than AsyncRun, this blocks the calling thread until
                    // the view model task has completed.
                    var nav = asyncNavigable.GetAwaiter().GetResult();
                    viewActivator.Activate(nav);
                }
                return viewActivator;
            }
            else
            {
                // The fallback needs the actual instance to learn its runtime type, so it blocks
                // even when the activator is marked AsyncRun.
                var nav = asyncNavigable.GetAwaiter().GetResult();
                var viewForTypeConcrete = typeof(IViewActivator<>).MakeGenericType(nav.GetType());
                if (TryResolveAndActivate(viewForTypeConcrete, out IViewActivator activator))
                {
                    viewForTypeConcrete.GetMethod("Activate").Invoke(activator, new object[] { nav });
                    return activator;
                }
            }
            
            throw new NullReferenceException($"View not found for viewmodel {viewModelType.Name}");
        }

        private bool TryResolveAndActivate(Type viewForType, out IViewActivator viewActivator)
        {
            if (_container.TryResolve(viewForType, out object obj))
            {
                // The out value is null when the resolved object does not implement
                // IViewActivator, even though the method returns true.
                viewActivator = obj as IViewActivator;
                return true;
            }
            viewActivator = null;
            return false;
        }
    }
}
