/*
 * Reactive helpers for ReactiveUI views. BindCommandExecutability follows the view's ViewModel,
 * picks a command from it, and binds that command's executability onto a view property on the
 * main-thread scheduler. It uses the supplied view model whenever the view's own is null. The two
 * ViewModelPropertyChanged overloads emit a view model each time it raises PropertyChanged. The
 * first watches only the instance passed in. The second follows the view's ViewModel property and
 * switches to each new instance.
 */
using Common.Extension;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Reactive.Extensions;
using ReactiveUI;

namespace Presentation.UI.Generic.Extension
{
    public static class IViewForExtensions
    {
        /// <summary>
        /// Returns the binding's IDisposable; disposing it stops further updates. When
        /// propValueFunc is null, the raw bool stream is bound directly.
        /// </summary>
        public static IDisposable BindCommandExecutability<TView, TViewModel, TProp>(
            this TView viewFor,
            TViewModel viewModel,
            Func<TViewModel, IReactiveCommand> commandFunc,
            Expression<Func<TView, TProp>> propFunc,
            Func<bool, TProp> propValueFunc = null,
            bool considerExecutableWhileExecuting = true)
            where TView : class, IViewFor<TViewModel>
            where TViewModel : class
        {
            viewFor.AssertNotNull(nameof(viewFor));
            viewModel.AssertNotNull(nameof(viewModel));
            commandFunc.AssertNotNull(nameof(commandFunc));
            propFunc.AssertNotNull(nameof(propFunc));

            // The fallback means commandFunc is handed the supplied viewModel whenever the view's
            // ViewModel is null, for example before it is assigned.
            var result = viewFor.WhenAnyValue(x => x.ViewModel)
                                .Select(x => x ?? viewModel)
                                .Select(commandFunc)
                                .Select(c =>
                                {
                                    // When considerExecutableWhileExecuting is true, the value is
                                    // CanExecute OR IsExecuting. A running command whose
                                    // CanExecute has dropped to false still yields true, so the
                                    // bound property does not flip off during execution.
                                    if (!considerExecutableWhileExecuting)
                                        return c.CanExecute;
                                    return c.CanExecute.CombineLatest(c.IsExecuting, (ce, ie) => ce || ie);

                                })
                                .Switch()
                                .ObserveOn(RxApp.MainThreadScheduler);

            if (propValueFunc == null)
                return result.BindTo(viewFor, propFunc);
            else
                return result.Select(propValueFunc).BindTo(viewFor, propFunc);
        }

        /// <summary>
        /// The view's ViewModel property is ignored here; only the supplied viewModel is watched.
        /// Sender is cast with `as`, so a sender that is not a TViewModel is emitted as null.
        /// </summary>
        public static IObservable<TViewModel> ViewModelPropertyChanged<TView, TViewModel>(this TView viewFor, TViewModel viewModel, bool fireOnSubscription = true)
            where TView : class, IViewFor<TViewModel>
            where TViewModel : class, INotifyPropertyChanged
        {
            viewFor.AssertNotNull(nameof(viewFor));
            viewModel.AssertNotNull(nameof(viewModel));

            var owner = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => viewModel.PropertyChanged += h,
                h => viewModel.PropertyChanged -= h).Select(e => e.Sender as TViewModel);

            // StartWith gives subscribers the current view model at once, without waiting for the
            // first change.
            return fireOnSubscription ? owner.StartWith(viewModel) : owner;
        }

        public static IObservable<TViewModel> ViewModelPropertyChanged<TView, TViewModel>(
            this TView viewFor)
            where TView : class, IViewFor<TViewModel>, INotifyPropertyChanged
            where TViewModel : class, INotifyPropertyChanged
        {
            viewFor.AssertNotNull(nameof(viewFor));

            var vm = viewFor.FromPropertyChangedPattern()
                .Where(e => e.EventArgs.PropertyName == "ViewModel");

            // A synthetic ViewModel event is seeded so the view model already present is picked up
            // at subscription time.
            return vm.StartWith(new EventPattern<PropertyChangedEventArgs>(viewFor, new PropertyChangedEventArgs("ViewModel")))
                     .Select(e =>
                     {
                         var viewModel = (e.Sender as TView).ViewModel;
                         // An empty inner stream means nothing is emitted while the view has no
                         // view model; output resumes once a non-null one is assigned.
                         if (viewModel == null)
                             return Observable.Empty<TViewModel>();
                         return viewModel.FromPropertyChangedPattern()
                                         .Select(x => x.Sender as TViewModel)
                                         .StartWith(viewModel);
                     })
                     .Switch();
        }
    }
}
