using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Presentation.ViewModel.Picker.Location;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Picker.Location
{
	public partial class BaseLocationOnDrawingPickerContentPage : BaseContentPage<ILocationOnDrawingPickerViewModel>
	{ }
}
