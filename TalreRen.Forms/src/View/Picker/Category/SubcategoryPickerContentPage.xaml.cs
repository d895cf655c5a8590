/*
 * Code-behind for a page whose XAML markup is compiled at build time rather than parsed at
 * runtime.
 */
using Presentation.ViewModel.Picker.Category;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker.Category
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubcategoryPickerContentPage
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in XAML; without it the page shows
        /// nothing.
        /// </summary>
        public SubcategoryPickerContentPage() => InitializeComponent();
    }
}
