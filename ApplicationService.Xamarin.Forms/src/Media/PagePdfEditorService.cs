/*
 * Delegates PDF editing to a page that itself provides an IPdfEditorService. CanEditAsync asks a
 * page's service directly without showing it. EditAsync shows a fresh page modally on the main
 * thread, runs the page's own edit, pops the page, and reports the outcome through a
 * TaskCompletionSource. Pages that implement INavigationAwarePage are told before and after the
 * push and after the pop.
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
	public class PagePdfEditorService<TPageServiceProvider> : IPdfEditorService
		where TPageServiceProvider : Page, IServiceProvider<IPdfEditorService>
	{
		private readonly Func<INavigation> _navigationProvider;
		private readonly Func<TPageServiceProvider> _pageFactory;

        public PagePdfEditorService(Func<INavigation> navigationProvider, Func<TPageServiceProvider> pageFactory)
        {
            navigationProvider.AssertNotNull(nameof(navigationProvider));
            pageFactory.AssertNotNull(nameof(pageFactory));

            _navigationProvider = navigationProvider;
            _pageFactory = pageFactory;
        }

        /// <summary>
        /// Check if can edit a specific file.
        /// Uses <see cref="IPdfEditorService.CanEditAsync"/> of <typeparamref name="TPageServiceProvider"/> instance.
        /// </summary>
        /// <param name="pdfFilePath"></param>
        /// <returns></returns>
        public Task<bool> CanEditAsync(string pdfFilePath)
        {
            // A page is obtained from the factory only to reach its service; it is never pushed
            // here.
            return _pageFactory.Invoke().GetService().CanEditAsync(pdfFilePath);
        }

        /// <summary>
        /// Allows a user to edit a PDF file in a specific way.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public Task<ITempFile> EditAsync(PdfDocumentEditingConfiguration configuration)
        {
            INavigation navigation = _navigationProvider.Invoke();
            // Checked on the calling thread before any main-thread work, so a null navigation
            // makes the call throw at once instead of returning a faulted task.
            if (navigation == null)
            {
                throw new Exception("Provided INavigation is null");
            }

            // The task from InvokeOnMainThreadAsync is not awaited, so the caller learns the
            // result, cancellation or error only through this source.
            TaskCompletionSource<ITempFile> tcs = new TaskCompletionSource<ITempFile>();
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    TPageServiceProvider page = _pageFactory.Invoke();
                    (page as INavigationAwarePage)?.OnWillBeAddedToNavigationStack();
                    // The lifecycle callbacks wrap the awaited push, so OnAddedToNavigationStack
                    // runs only once the page is on the stack.
                    await navigation.PushModalAsync(page);
                    (page as INavigationAwarePage)?.OnAddedToNavigationStack();
                    try
                    {
                        ITempFile t = await page.GetService().EditAsync(configuration);
                        // On success the page is popped through its own Navigation; in the error
                        // branches below it is popped through the provided navigation.
                        await page.Navigation.PopModalAsync();
                        tcs.TrySetResult(t);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation by the editor becomes a cancelled task rather than a
                        // faulted one.
                        await navigation.PopModalAsync();
                        tcs.TrySetCanceled();
                    }
                    catch (Exception e)
                    {
                        await navigation.PopModalAsync();
                        tcs.TrySetException(e);
                    }

                    (page as INavigationAwarePage)?.OnRemovedFromNavigationStack();
                }
                catch (Exception e)
                {
                    // Catches failures from the factory, the push, the callbacks or a pop. TrySet
                    // is used so that if the result was already set, the later call is ignored
                    // instead of throwing.
                    tcs.TrySetException(e);
                }
            });
            return tcs.Task;
        }
	}
}
