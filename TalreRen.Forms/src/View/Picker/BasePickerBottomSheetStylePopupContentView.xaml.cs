/*
 * Code-behind for a compiled XAML popup whose PickerInnerView property reads and replaces the
 * content of its PickerContentView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePickerBottomSheetStylePopupContentView
    {
        public BasePickerBottomSheetStylePopupContentView()
        {
            // Builds PickerContentView from the XAML, so PickerInnerView works only after this
            // runs.
            InitializeComponent();
        }

        public Xamarin.Forms.View PickerInnerView
        {
            get => PickerContentView.Content;
            set => PickerContentView.Content = value;
        }
    }
}
