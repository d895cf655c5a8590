/*
 * Declares two concrete pages on a shared drawing-location picker base, which is typed on the
 * ILocationOnDrawingPickerViewModel interface. Each page also implements ReactiveUI's IViewFor for
 * its own concrete view model, so ReactiveUI can bind it by that type while the base stores the
 * interface.
 */
using TalreRen.Forms.View.Base;
using Xamarin.CommunityToolkit.Markup;
using static Xamarin.CommunityToolkit.Markup.GridRowsColumns;
using Presentation.ViewModel.Picker.Location;
using Xamarin.CommunityToolkit.Extensions;
using ReactiveUI;
using Xamarin.CommunityToolkit.Helpers;
using TalreRen.Toolkit.XF.Controls;
using ReactiveUI.Fody.Helpers;

namespace TalreRen.Forms.View.Picker.Location
{
    public partial class BaseLocationOnDrawingPickerContentPage : BaseContentPage<ILocationOnDrawingPickerViewModel>
    {
    }

    public class LocationOnDrawingPickerContentPage : BaseLocationOnDrawingPickerContentPage, IViewFor<LocationOnDrawingPickerViewModel>
    {
        public LocationOnDrawingPickerContentPage()
        {
            
        }

        #region IViewFor implementation

        LocationOnDrawingPickerViewModel IViewFor<LocationOnDrawingPickerViewModel>.ViewModel
        {
            // The getter downcasts the shared ViewModel, and if the page holds another
            // implementation of the interface, `as` yields null rather than throwing.
            get => ViewModel as LocationOnDrawingPickerViewModel;
            // Setting through this interface writes the base ViewModel, so both views of the
            // property refer to the same object.
            set => ViewModel = value;
        }
        #endregion
    }

    public class LocationAndCoordinatesOnDrawingPickerContentPage : BaseLocationOnDrawingPickerContentPage, IViewFor<LocationAndCoordinatesOnDrawingPickerViewModel>
    {
        public LocationAndCoordinatesOnDrawingPickerContentPage()
        {
        }

        #region IViewFor implementation

        LocationAndCoordinatesOnDrawingPickerViewModel IViewFor<LocationAndCoordinatesOnDrawingPickerViewModel>.ViewModel
        {
            get => ViewModel as LocationAndCoordinatesOnDrawingPickerViewModel;
            set => ViewModel = value;
        }
        #endregion
    }
}
