/*
 * Supplies Xamarin.Forms pages from a factory and keeps the last page through a weak reference,
 * reusing it while it is alive and rebuilding it once collected. The generic subclass assigns an
 * incoming view model to the page. For ReuseInstances it does so inline; otherwise it queues the
 * assignment onto the main thread. View models of another type are ignored.
 */
using System;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using Common.Extension;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ApplicationService.Xamarin.Forms.View.Activator
{
	public class XamarinPageViewActivator : IViewActivator
	{
		private readonly Func<Page> _pageFactory;
		private readonly ActivationStrategy _activationStrategy;
		private readonly object _lock = new object();

		/// <summary>
		/// Weak so that caching never keeps a page alive; created on the first read and retargeted
		/// on each rebuild.
		/// </summary>
		private WeakReference<Page>? _weakReferencePage;

		public XamarinPageViewActivator(Func<Page> pageFactory, ActivationStrategy activationStrategy = ActivationStrategy.NewInstancePerActivation)
		{
			pageFactory.AssertNotNull(nameof(pageFactory));
			_pageFactory = pageFactory;
			_activationStrategy = activationStrategy;
		}

		public ActivationStrategy ActivationStrategy => _activationStrategy;

		/// <summary>
		/// The lock stops concurrent readers from each building a page when the cached one is
		/// missing. The activation strategy has no effect on this getter.
		/// </summary>
		public Page Page
		{
			get
			{
				lock (_lock)
				{
					if (_weakReferencePage != null && _weakReferencePage.TryGetTarget(out var page))
					{
						return page;
					}
					else
					{
						page = _pageFactory.Invoke();
						if (_weakReferencePage == null)
							_weakReferencePage = new WeakReference<Page>(page);
						else
							_weakReferencePage.SetTarget(page);
						return page;
					}
				}
			}
		}

		void IViewActivator.Activate(INavigableViewModel viewModel)
		{
			//noop
		}
	}

	public class XamarinPageViewActivator<TViewModel, TContentPage> : XamarinPageViewActivator,
		IViewActivator<TViewModel>, IViewActivator
		where TViewModel : class, INavigableViewModel
		where TContentPage : Page, ReactiveUI.IViewFor<TViewModel>
	{
		public XamarinPageViewActivator(Func<TContentPage> pageFactory,
			ActivationStrategy activationStrategy = ActivationStrategy.NewInstancePerActivation)
			: base(pageFactory, activationStrategy)
		{
		}

		public Type PageType => typeof(TContentPage);

		/// <summary>
		/// In the queued branch the view model is set after this method returns, and reading Page
		/// on the main thread may build a new page there.
		/// </summary>
		void IViewActivator<TViewModel>.Activate(TViewModel viewModel)
		{
			if (ActivationStrategy == ActivationStrategy.ReuseInstances)
			{
				if (Page is TContentPage page)
				{
					page.ViewModel = viewModel;
				}
			}
			else
			{
				global::Xamarin.Forms.Device.BeginInvokeOnMainThread((() =>
				{
					if (Page is TContentPage page)
					{
						page.ViewModel = viewModel;
					}
				}));
			}
		}

		/// <summary>
		/// Null or mismatched view models fall through without effect.
		/// </summary>
		void IViewActivator.Activate(INavigableViewModel viewModel)
		{
			if (viewModel is TViewModel t)
			{
				((IViewActivator<TViewModel>) this).Activate(t);
			}
		}
	}
}
