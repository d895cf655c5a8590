// Stands in for Rg.Plugins.Popup's PopupNavigation: one popup stack for the app, kept in memory.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        /// <summary>
        /// A pushed page joins the stack at once, and the app (its Parent is the application) when it appears at
        /// the next frame; a removed one disappears and leaves it.
        /// </summary>
        private sealed class PopupStackNavigation : IPopupNavigation
        {
            /// <summary>
            /// A frame of the display, as the headless platform's ticker signals them.
            /// </summary>
            private const int FrameMilliseconds = 16;

            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => _stack;

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page is already on the popup stack.");
                }

                _stack.Add(page);
                _ = AttachAsync(page);
                return Task.CompletedTask;
            }

            /// <summary>
            /// On Android the popup's view is added to the window on the main thread, and the page appears when the
            /// view is attached, at the next frame's layout pass: after the work already posted to the main thread
            /// (such as the view model the page's activator gives it).
            /// </summary>
            private async Task AttachAsync(PopupPage page)
            {
                await Task.Delay(FrameMilliseconds);
                if (!_stack.Contains(page))
                {
                    // Removed before its view was attached: it never appears.
                    return;
                }

                page.Parent = Application.Current;
                page.SendAppearing();
                page.SendAppearingAnimation();
            }

            public Task PopAsync(bool animate = true)
            {
                if (_stack.Count == 0)
                {
                    throw new IndexOutOfRangeException("There is no popup to pop.");
                }

                return RemovePageAsync(_stack[_stack.Count - 1], animate);
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (!_stack.Remove(page))
                {
                    throw new InvalidOperationException("The page is not on the popup stack.");
                }

                page.SendDisappearing();
                page.SendDisappearingAnimation();
                page.Parent = null;
                return Task.CompletedTask;
            }
        }
    }
}
