/*
 * Code-behind for a XAML content view that exposes its CollectionView as OptionCollectionView so
 * the multi-picker page can read and replace its selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker
{
    public partial class MultiPickerContentView : ContentView
    {
        public MultiPickerContentView()
        {
            InitializeComponent();
        }

        public CollectionView OptionCollectionView => CollectionView;
    }
}
