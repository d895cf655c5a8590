/*
 * Defers creating a fragment until its view is activated. Activate reads the lazy value into
 * Fragment, and the generic variant also assigns the view model, so Fragment stays null until
 * activation. Because Lazy caches its value, repeated activations give the same fragment instance.
 * AndroidMasterDetailViewActivator just pairs a master activator with a detail activator.
 */
using System;
using AndroidX.Fragment.App;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;

namespace ApplicationService.Android.View.Activator
{
    public class FragmentViewActivator : IViewActivator
    {
        private readonly Lazy<ReactiveUI.AndroidX.ReactiveDialogFragment> _lazyFragment;
        private readonly ActivationStrategy _activationStrategy;
        /// <summary>
        /// Null until one of the Activate methods runs; navigation code reads it through Fragment.
        /// </summary>
        protected ReactiveUI.AndroidX.ReactiveDialogFragment _fragment;

        public FragmentViewActivator(Lazy<ReactiveUI.AndroidX.ReactiveDialogFragment> fragment, ActivationStrategy activationStrategy = ActivationStrategy.Singleton)
        {
            _lazyFragment = fragment;
            _activationStrategy = activationStrategy;
        }

        public ReactiveUI.AndroidX.ReactiveDialogFragment Fragment
        {
            get
            {
                return _fragment;
            }
        }

        public ActivationStrategy ActivationStrategy
        {
            get
            {
                return _activationStrategy;
            }
        }

        void IViewActivator.Activate(INavigableViewModel viewModel)
        {
            _fragment = _lazyFragment.Value;
        }
    }

    public class FragmentViewActivator<T> : FragmentViewActivator, IViewActivator<T> where T : class, INavigableViewModel
    {
        private readonly Lazy<ReactiveUI.AndroidX.ReactiveDialogFragment<T>> _lazyFragment;

        public FragmentViewActivator(Lazy<ReactiveUI.AndroidX.ReactiveDialogFragment<T>> fragment, ActivationStrategy activationStrategy = ActivationStrategy.Singleton)
            : base(new Lazy<ReactiveUI.AndroidX.ReactiveDialogFragment>(() => fragment.Value), activationStrategy)
        {
            _lazyFragment = fragment;
        }

        void IViewActivator<T>.Activate(T viewModel)
        {
            var fragment = _lazyFragment.Value;
            _fragment = fragment;
            // The view model is assigned on every activation and replaces any earlier one on the
            // shared fragment.
            fragment.ViewModel = viewModel;
        }
    }

    public class AndroidMasterDetailViewActivator : IMasterDetailViewActivator
    {
        public IViewActivator  MasterViewActivator { get; set; }
        public IViewActivator  DetailViewActivator { get; set; }
    }
}
