/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML.
 */
#nullable disable

using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch
{
    public partial class UnifiedSearchFilterPickerContentView : ContentView
    {
        public UnifiedSearchFilterPickerContentView()
        {
            // Builds the child elements declared in the XAML markup.
            this.InitializeComponent();
        }
    }
}
