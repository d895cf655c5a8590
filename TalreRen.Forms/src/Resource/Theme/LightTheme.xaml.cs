/*
 * Builds a Xamarin.Forms resource dictionary, filled from its build-time compiled XAML when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Resource.Theme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        #region Constructor
        public LightTheme()
        {
            // Loads the XAML-defined resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
        #endregion
    }
}
