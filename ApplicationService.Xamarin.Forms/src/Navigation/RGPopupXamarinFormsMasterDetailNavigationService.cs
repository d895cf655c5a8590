/*
 * Extends the Xamarin.Forms master/detail navigation so that Rg.Plugins.Popup pages are shown and
 * dismissed through the popup stack instead of the modal stack. When any popup is open, popping
 * removes the top popup; otherwise the base pop runs. Presenting pushes a PopupPage as a popup and
 * hands every other page to the base modal presentation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View;
using Common.Contract.Logger;
using Common.Extension;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ApplicationService.Xamarin.Forms.Navigation
{
	public class RGPopupXamarinFormsMasterDetailNavigationService : XamarinFormsMasterDetailNavigationService
	{
		public RGPopupXamarinFormsMasterDetailNavigationService(ILogger logger, IViewActivatorResolver viewResolver, IMenuResolver menuResolver, global::Xamarin.Forms.Application application) : base(logger, viewResolver, menuResolver, application)
		{
		}

		/// <summary>
		/// Reads the plugin's shared instance on every access.
		/// </summary>
		private IPopupNavigation PopupNavigation => Rg.Plugins.Popup.Services.PopupNavigation.Instance;

		protected override Task PopNavigationStackInternalAsync()
		{
			if (PopupNavigation.PopupStack.Count > 0)
			{
				// Captured before the pop so the removed popup can still be notified after it is
				// gone.
				var lastPopup = PopupNavigation.PopupStack.LastOrDefault();
				// The continuation runs only on successful completion, so a failed pop leaves the
				// returned task canceled rather than faulted.
				return MainThread.InvokeOnMainThreadAsync(() => PopupNavigation.PopAsync().ContinueWith(t =>
				{
					if (TryGetINavigationAwarePage(lastPopup, out var np))
					{
						InvokeInMainThread(() => np.OnRemovedFromNavigationStack());
					}
				}, TaskContinuationOptions.OnlyOnRanToCompletion));
			}

			return base.PopNavigationStackInternalAsync();
		}

		protected override Task PresentModalAsync(Func<IMasterDetailViewActivator> viewActivatorFactory)
		{
			var tcs = new TaskCompletionSource<object>();
			InvokeInMainThreadAsync(() =>
			{
				var viewActivator = viewActivatorFactory();
				// Built without a NavigationPage wrapper so that a PopupPage can be recognized and
				// pushed as it is.
				if (GetPageFromActivator(viewActivator, false) is PopupPage popupPage)
				{
					var isNavigationAwarePage = TryGetINavigationAwarePage(popupPage, out var np);
					if (isNavigationAwarePage)
					{
						np.OnWillBeAddedToNavigationStack();
					}

					GetMainNavigationPage().Navigation.PushPopupAsync(popupPage).ContinueWith(t =>
					{
						if (t.Exception != null)
						{
							tcs.TrySetException(t.Exception);
						}
						else
						{
							if (isNavigationAwarePage)
							{
								InvokeInMainThread(() => np.OnAddedToNavigationStack());
							}

							tcs.TrySetResult(null);
						}
					});
				}
				else
				{
					// Passes on the activator already created, so the factory is not invoked a
					// second time.
					base.PresentModalAsync(() => viewActivator).ContinueWith(t =>
					{
						if (t.Exception != null)
						{
							tcs.TrySetException(t.Exception);
						}
						else
						{
							tcs.TrySetResult(null);
						}
					});
				}
			}).ContinueWith(t => tcs.TrySetException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
			return tcs.Task;
		}
	}
}
