/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData {
    public partial class FieldDataOperatorPickerContentView : ContentView {
        public FieldDataOperatorPickerContentView() {
            // Builds the XAML layout; named child elements are null until this runs.
            InitializeComponent();
        }
    }
}
