/*
 * Shows an image-editor page modally and returns the edited file produced by the service that page
 * exposes. EditAsync runs on the main thread and calls the page's lifecycle callbacks around the
 * push. It then awaits the page's service, pops the page, and completes the task with the result,
 * a cancellation or the exception.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using ApplicationService.Xamarin.Forms.View;
using Common.Extension;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ApplicationService.Xamarin.Forms.Media
{
	public class PageImageEditorService<TPageServiceProvider> : IImageEditorService where TPageServiceProvider : Page,
	 IServiceProvider<IImageEditorService>
	{
		private readonly Func<INavigation> _navigationProvider;
		private readonly Func<TPageServiceProvider> _pageFactory;

		public PageImageEditorService(Func<INavigation> navigationProvider, Func<TPageServiceProvider> pageFactory)
		{
			navigationProvider.AssertNotNull(nameof(navigationProvider));
			pageFactory.AssertNotNull(nameof(pageFactory));

			_navigationProvider = navigationProvider;
			_pageFactory = pageFactory;
		}

		/// <summary>
		/// Creates a fresh page only to reach its service, and never pushes that page onto any
		/// navigation stack.
		/// </summary>
		public Task<bool> CanEditAsync(string imageFile)
		{
			var page = _pageFactory();
			var service = page.GetService();
			return service.CanEditAsync(imageFile);
		}

		public Task<ITempFile> EditAsync(ImageEditingConfiguration configuration)
		{
			var navigation = _navigationProvider.Invoke();
			if (navigation == null)
			{
				throw new Exception("Provided INavigation is null");
			}

			var tcs = new TaskCompletionSource<ITempFile>();

			MainThread.InvokeOnMainThreadAsync(async () =>
			{
				// This outer catch covers page creation, the push, and any failure while popping
				// inside the inner handlers, and faults the task with that exception.
				try
				{
					var page = _pageFactory.Invoke();
					var navigationAwarePage = page as INavigationAwarePage;

					navigationAwarePage?.OnWillBeAddedToNavigationStack();
					await navigation.PushModalAsync(page);
					navigationAwarePage?.OnAddedToNavigationStack();


					var service = page.GetService();
					try
					{
						var result = await service.EditAsync(configuration);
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

					// Skipped whenever an exception escapes to the outer catch.
					navigationAwarePage?.OnRemovedFromNavigationStack();
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
				}
			});

			return tcs.Task;
		}
	}
}
