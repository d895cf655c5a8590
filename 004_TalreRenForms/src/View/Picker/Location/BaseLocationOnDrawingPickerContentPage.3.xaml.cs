using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Presentation.ViewModel.Picker.Location;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Picker.Location
{
	[XamlFilePath("View/Picker/Location/BaseLocationOnDrawingPickerContentPage.xaml")]
	public partial class BaseLocationOnDrawingPickerContentPage : BaseContentPage<ILocationOnDrawingPickerViewModel>
	{ }
}
