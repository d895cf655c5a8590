/*
 * Xamarin.Forms resource dictionary for a dark theme, populated by InitializeComponent on
 * construction.
 */
namespace TalreRen.Forms.Resource.Theme {
    public partial class DarkTheme : Xamarin.Forms.ResourceDictionary {
        
        public DarkTheme() {
            this.InitializeComponent();
        }
    }
}
