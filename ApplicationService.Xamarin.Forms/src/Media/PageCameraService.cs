/*
 * Presents a camera page modally, passes a capture request to the camera service that page
 * exposes, and returns a task that completes with the capture result. All three public captures go
 * through one generic helper. It resolves the navigation, then on the main thread builds the page,
 * pushes it with navigation-aware callbacks around the push, awaits the page's service, pops the
 * page and completes the task. Cancellation from the service becomes a canceled task and other
 * exceptions fault it, both only after the modal is popped.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using ApplicationService.Xamarin.Forms.View;
using Common.Extension;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ApplicationService.Xamarin.Forms.Media
{
	public class PageCameraService<TPageServiceProvider> : ICameraService where TPageServiceProvider : Page,
		IServiceProvider<ICameraService>
	{
		private readonly Func<INavigation> _navigationProvider;
		private readonly Func<TPageServiceProvider> _pageFactory;

		public PageCameraService(Func<INavigation> navigationProvider, Func<TPageServiceProvider> pageFactory)
		{
			navigationProvider.AssertNotNull(nameof(navigationProvider));
			pageFactory.AssertNotNull(nameof(pageFactory));

			_navigationProvider = navigationProvider;
			_pageFactory = pageFactory;
		}

		public Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
		{
			return CaptureMediaAsync(service => service.TakePictureAsync(configuration));
		}

		public Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
		{
			return CaptureMediaAsync(service => service.CaptureVideoAsync(configuration));
		}

		public Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration,
			VideoCaptureConfiguration videoConfiguration)
		{
			return CaptureMediaAsync(service => service.CaptureMediaAsync(photoConfiguration, videoConfiguration));
		}

		/// <summary>
		/// The INavigation is resolved before anything is dispatched, so a null one is thrown to
		/// the caller at once instead of faulting the returned task.
		/// </summary>
		private Task<TValue> CaptureMediaAsync<TValue>(Func<ICameraService, Task<TValue>> taskFactory)
		{
			var navigation = _navigationProvider.Invoke();
			if (navigation == null)
			{
				throw new Exception("Provided INavigation is null");
			}

			var tcs = new TaskCompletionSource<TValue>();

			// The dispatched task is not awaited, so the caller receives the outcome only through
			// tcs.
			MainThread.InvokeOnMainThreadAsync(async () =>
			{
				TPageServiceProvider page;
				INavigationAwarePage navigationAwarePage;
				try
				{
					page = _pageFactory.Invoke();
					navigationAwarePage = page as INavigationAwarePage;

					navigationAwarePage?.OnWillBeAddedToNavigationStack();
					await navigation.PushModalAsync(page);
					navigationAwarePage?.OnAddedToNavigationStack();
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
					return;
				}


				try
				{
					// An exception from the push itself is handled above and faults the returned
					// task.
					var result = await taskFactory(page.GetService());
					// On success the page is popped through its own Navigation, while the
					// cancellation and failure paths pop through the resolved navigation.
					await page.Navigation.PopModalAsync();
					tcs.TrySetResult(result);
				}
				catch (OperationCanceledException _)
				{
					await navigation.PopModalAsync();
					tcs.TrySetCanceled();
				}
				catch (Exception e)
				{
					await navigation.PopModalAsync();
					tcs.TrySetException(e);
				}

				// Runs after success, cancellation or failure, but not when creating or pushing
				// the page failed, because that path has already returned.
				navigationAwarePage?.OnRemovedFromNavigationStack();
			});

			return tcs.Task;
		}
	}
}
