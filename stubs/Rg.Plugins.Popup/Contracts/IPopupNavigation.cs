// Stands in for Rg.Plugins.Popup's navigation contracts.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>
    /// The stack of shown popups, the last one on top.
    /// </summary>
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    /// <summary>
    /// Puts popup pages on screen and takes them off.
    /// </summary>
    public interface IPopupViewHandler
    {
        void AddPopupView(PopupPage page);

        void InsertPopupView(PopupPage page, int index);

        void RemovePopupView(PopupPage page);
    }
}
