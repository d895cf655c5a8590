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
        /// A pushed page joins the app (its Parent is the application) and appears; a removed one
        /// disappears and leaves it.
        /// </summary>
        private sealed class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => _stack;

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page is already on the popup stack.");
                }

                _stack.Add(page);
                page.Parent = Application.Current;
                page.SendAppearing();
                page.SendAppearingAnimation();
                return Task.CompletedTask;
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
