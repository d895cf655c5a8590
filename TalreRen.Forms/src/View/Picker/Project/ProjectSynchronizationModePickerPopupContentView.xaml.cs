/*
 * Backs a Xamarin.Forms ContentView whose content is declared in XAML; construction only loads
 * that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Presentation.ViewModel.Picker.Project;
using System.ComponentModel.Design;

namespace TalreRen.Forms.View.Picker.Project
{
    public partial class ProjectSynchronizationModePickerPopupContentView : ContentView
    {
        public ProjectSynchronizationModePickerPopupContentView()
        {
            // Builds the XAML-declared children; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
