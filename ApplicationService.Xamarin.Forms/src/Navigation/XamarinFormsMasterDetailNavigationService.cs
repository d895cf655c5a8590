/*
 * Turns master/detail view activators into Xamarin.Forms pages and drives the application's
 * navigation with them, running each page change on the main thread. NavigateToAsync tells every
 * page on the old stacks it was removed, then replaces Application.MainPage with a page wrapped in
 * a NavigationPage. The modal, push and pop operations require MainPage to be a NavigationPage. A
 * push goes into the topmost modal when that modal is a NavigationPage. Navigation-aware pages get
 * OnWillBeAddedToNavigationStack before being shown, OnAddedToNavigationStack after, and
 * OnRemovedFromNavigationStack after being popped.
 */
using System.Threading.Tasks;
using ApplicationService.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View;
using ApplicationService.Xamarin.Forms.View.Activator;
using Common.Contract.Logger;
using Common.Extension;
using Xamarin.Essentials;
using Xamarin.Forms;
using System;
using System.Linq;

namespace ApplicationService.Xamarin.Forms.Navigation
{
	public class XamarinFormsMasterDetailNavigationService : AbstractMasterDetailNavigationService
	{
		private readonly global::Xamarin.Forms.Application _application;

		public XamarinFormsMasterDetailNavigationService(
			ILogger logger,
			IViewActivatorResolver viewResolver,
			IMenuResolver menuResolver,
			global::Xamarin.Forms.Application application)
			: base(logger,
				viewResolver,
				menuResolver,
				new MasterDetailViewActivatorFactory((m, d) => new XamarinFormsMasterDetailViewActivator(m, d)))
		{
			application.AssertNotNull(nameof(application));
			_application = application;
		}

		/// <summary>
		/// False when the presented page is not itself a FlyoutPage, which includes a FlyoutPage
		/// wrapped in a NavigationPage.
		/// </summary>
		public override bool IsMasterPresented => (GetPresentedPage() as FlyoutPage)?.IsPresented ?? false;

		public override Task SetIsMasterPresentedAsync(bool isPresented)
		{
			var potentialFlyout = GetPresentedPage();
			if (potentialFlyout is FlyoutPage flyout)
			{
				return InvokeInMainThreadAsync(() => { flyout.IsPresented = isPresented; });
			}

			return Task.CompletedTask;
		}

		protected override Task NavigateToAsync(Func<IMasterDetailViewActivator> viewActivator)
		{
			return InvokeInMainThreadAsync(() =>
			{
				// Wrapped into a NavigationPage by default, which keeps GetMainNavigationPage
				// valid after MainPage is replaced.
				var page = GetPageFromActivator(viewActivator);

				var navigation = _application.MainPage?.Navigation;
				if (navigation != null)
				{
					// Modal pages are notified first, then the regular stack; entries that are
					// still not navigation-aware after unwrapping are skipped.
					foreach (var np in navigation.ModalStack.Concat(navigation.NavigationStack).Select(p =>
						{
							TryGetINavigationAwarePage(p, out var np);
							return np;
						})
						.Where(p => p != null))
					{
						np.OnRemovedFromNavigationStack();
					}
				}

				var isNavigationAwarePage = TryGetINavigationAwarePage(page, out var newMainNp);

				if (isNavigationAwarePage)
				{
					newMainNp.OnWillBeAddedToNavigationStack();
				}

				_application.MainPage = page;

				if (isNavigationAwarePage)
				{
					newMainNp.OnAddedToNavigationStack();
				}
			});
		}

		protected override Task PopNavigationStackInternalAsync()
		{
			var mainNavigationPage = GetMainNavigationPage();
			var navigation = mainNavigationPage.Navigation;

			Func<Task<Page>> popFactory;

			var modalPage = navigation.ModalStack.LastOrDefault();

			// Example: a top modal NavigationPage holding three pages pops its own top page, one
			// holding a single page is dismissed as a whole, and with no modals the main stack
			// pops.
			if (modalPage is NavigationPage modalNavigationPage &&
			    modalNavigationPage.Navigation.NavigationStack.Count > 1)
			{
				popFactory = () => modalNavigationPage.Navigation.PopAsync();
			}
			else if (navigation.ModalStack.Count > 0)
			{
				popFactory = () => navigation.PopModalAsync();
			}
			else
			{
				popFactory = () => navigation.PopAsync();
			}

			return InvokeInMainThreadAsync(
				() => popFactory().ContinueWith(t =>
				{
					// Rethrowing faults the returned task; t.Result is the page that was popped.
					if (t.Exception != null)
						throw t.Exception;

					if (TryGetINavigationAwarePage(t.Result, out var np))
					{
						InvokeInMainThread(np.OnRemovedFromNavigationStack);
					}
				}));
		}

		protected override Task PresentModalAsync(Func<IMasterDetailViewActivator> viewActivator)
		{
			return InvokeInMainThreadAsync(async () =>
			{
				var mainNavigationPage = GetMainNavigationPage();
				// Wrapped into a NavigationPage so that later pushes land inside this modal.
				var page = GetPageFromActivator(viewActivator);

				if (TryGetINavigationAwarePage(GetPresentedPage(), out var currentPage))
				{
					currentPage.OnNavigatedFrom();
				}

				var isNavigationAwarePage = TryGetINavigationAwarePage(page, out var newMainPage);
				if (isNavigationAwarePage)
				{
					newMainPage.OnWillBeAddedToNavigationStack();
				}

				await mainNavigationPage.Navigation.PushModalAsync(page);

				if (isNavigationAwarePage)
				{
					newMainPage.OnAddedToNavigationStack();
				}
			});
		}

		protected override Task PushToNavigationStackAsync(Func<IMasterDetailViewActivator> viewActivator)
		{
			return InvokeInMainThreadAsync(async () =>
			{
				var mainNavigationPage = GetMainNavigationPage();
				// Left unwrapped because it is pushed onto an existing NavigationPage.
				var page = GetPageFromActivator(viewActivator, false);

				if (TryGetINavigationAwarePage(GetPresentedPage(), out var currentPage))
				{
					currentPage.OnNavigatedFrom();
				}

				var navigation = mainNavigationPage.Navigation;

				// Pushes target the topmost modal when it is a NavigationPage, otherwise the main
				// stack.
				if (navigation.ModalStack.LastOrDefault() is NavigationPage nmp)
				{
					navigation = nmp.Navigation;
				}

				var isNavigationAwarePage = TryGetINavigationAwarePage(page, out var newMainPage);
				if (isNavigationAwarePage)
				{
					newMainPage.OnWillBeAddedToNavigationStack();
				}

				await navigation.PushAsync(page);

				if (isNavigationAwarePage)
				{
					newMainPage.OnAddedToNavigationStack();
				}
			});
		}

		protected Page GetPageFromActivator(
			Func<IMasterDetailViewActivator> viewActivatorFactory,
			bool wrapIntoNavigationPage = true)
			=> GetPageFromActivator(viewActivatorFactory.Invoke(), wrapIntoNavigationPage);

		protected Page GetPageFromActivator(IMasterDetailViewActivator viewActivator,
			bool wrapIntoNavigationPage = true)
		{
			// Only the detail activator must be a page activator; a master that is null or of
			// another type yields the plain detail page with no flyout.
			if (!(viewActivator.DetailViewActivator is XamarinPageViewActivator detailViewActivator))
				throw new Exception("Activator should be of type XamarinPageViewActivator");

			Page element;

			if (viewActivator.MasterViewActivator is XamarinPageViewActivator masterViewActivator)
			{
				element = new FlyoutPage
				{
					Flyout = masterViewActivator.Page,
					Detail = new NavigationPage(detailViewActivator.Page)
				};
				// Hides the bar of the NavigationPage that hosts the flyout, while the inner
				// NavigationPage around the detail keeps its own bar.
				NavigationPage.SetHasNavigationBar(element, false);
			}
			else
			{
				element = detailViewActivator.Page;
			}

			if (!wrapIntoNavigationPage)
				return element;
			return new NavigationPage(element);
		}

		protected NavigationPage GetMainNavigationPage()
		{
			var application = _application;
			var page = application.MainPage;
			if (page is NavigationPage navigationPage)
				return navigationPage;
			// When MainPage is null the message shows an empty type name.
			throw new Exception(
				$"Application MainPage is of type {page?.GetType()}, but should be of type {nameof(NavigationPage)}");
		}

		/// <summary>
		/// On the main thread the action runs inline and any exception propagates directly to the
		/// caller; off it, the action is queued and its exception faults the returned task.
		/// </summary>
		protected Task InvokeInMainThreadAsync(Action action)
		{
			if (MainThread.IsMainThread)
			{
				action?.Invoke();
				return Task.CompletedTask;
			}

			var tcs = new TaskCompletionSource<object>();
			InvokeInMainThread(() =>
			{
				try
				{
					action?.Invoke();
					tcs.TrySetResult(null);
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
				}
			});
			return tcs.Task;
		}

		/// <summary>
		/// Off the main thread the async lambda is queued as a fire-and-forget delegate, so its
		/// try/catch is the only route by which failures reach the returned task.
		/// </summary>
		private Task InvokeInMainThreadAsync(Func<Task> func)
		{
			if (MainThread.IsMainThread)
				return func?.Invoke() ?? Task.CompletedTask;

			var tcs = new TaskCompletionSource<object>();
			InvokeInMainThread(async () =>
			{
				try
				{
					if (func != null)
						await func();
					tcs.TrySetResult(null);
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
				}
			});
			return tcs.Task;
		}

		/// <summary>
		/// The given task is already running; off the main thread it is only awaited from a queued
		/// main-thread delegate.
		/// </summary>
		protected Task InvokeInMainThreadAsync(Task task)
		{
			if (MainThread.IsMainThread)
				return task;
			// The task returned here completes when the given task ends and carries its faults.
			Func<Task> action = async () =>
			{
				await task;
			};
			return InvokeInMainThreadAsync(action);
		}

		/// <summary>
		/// Fire and forget: off the main thread this returns before the action has run.
		/// </summary>
		protected void InvokeInMainThread(Action action)
		{
			if (MainThread.IsMainThread)
				action?.Invoke();
			else
				_application.Dispatcher.BeginInvokeOnMainThread(action);
		}

		/// <summary>
		/// Returns null when MainPage is null; otherwise the top modal, then the top of the
		/// navigation stack, then the NavigationPage itself.
		/// </summary>
		private Page GetPresentedPage()
		{
			if (!(_application.MainPage is NavigationPage mainNavigationPage))
			{
				return _application.MainPage;
			}

			var navigation = mainNavigationPage.Navigation;
			if (navigation.ModalStack.Any())
			{
				return navigation.ModalStack.LastOrDefault();
			}

			if (navigation.NavigationStack.Any())
			{
				return navigation.NavigationStack.LastOrDefault();
			}

			return mainNavigationPage;
		}

		/// <summary>
		/// Unwraps recursively: a NavigationPage yields its current page and a FlyoutPage its
		/// detail. So a NavigationPage around a FlyoutPage whose detail is a NavigationPage
		/// resolves to that inner current page. A null page gives false.
		/// </summary>
		protected bool TryGetINavigationAwarePage(Page page, out INavigationAwarePage navigationAwarePage)
		{
			if (page is NavigationPage navigationPage)
				return TryGetINavigationAwarePage(navigationPage.CurrentPage, out navigationAwarePage);

			if (page is FlyoutPage flyoutPage)
				return TryGetINavigationAwarePage(flyoutPage.Detail, out navigationAwarePage);

			navigationAwarePage = page as INavigationAwarePage;
			return navigationAwarePage != null;
		}
	}
}
