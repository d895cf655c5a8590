/*
 * Describes a page fragment's action bar items, whether it is shown full screen or as a dialog,
 * and how it handles back presses.
 */
using System.Collections.ObjectModel;
using Android.Views;
using ApplicationService.Android.View.MasterDetail;

namespace ApplicationService.Android.View
{
    public interface IPageFragment
    {
        ObservableCollection<MenuItem> ActionBarMenuItems { get; }
        ModalPresentationMode ModalPresentationMode { get; }
        bool OnBackPressed();
    }

    public enum ModalPresentationMode
    {
        FullScreen,
        Dialog
    }
}
