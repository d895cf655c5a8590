/*
 * Groups the placement sessions built from an existing issue or process. It adds no state and
 * passes the item id to BaseItemPlacementSession; its internal constructor means only classes in
 * this assembly can derive from it.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemMoveSession : BaseItemPlacementSession
    {
        internal BaseItemMoveSession(string itemId)
            : base(itemId)
        {
        }
    }
}
