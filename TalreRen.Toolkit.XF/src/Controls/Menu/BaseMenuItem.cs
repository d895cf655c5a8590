/*
 * Base for menu entries: an Element that records its owning MenuGroup and raises change
 * notification each time that link is set.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Menu
{
    public abstract class BaseMenuItem : Element
    {
        private MenuGroup _parentMenuGroup;
        public MenuGroup ParentMenuGroup
        {
            get => _parentMenuGroup;
            set
            {
                _parentMenuGroup = value;
                OnPropertyChanged(nameof(ParentMenuGroup));
            }
        }
    }
}
