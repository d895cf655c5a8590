/*
 * Code-behind for a popup page bound to ExternalCameraPickerViewModel through BasePopupPage; its
 * constructor only loads the XAML layout.
 */
using System.Reactive;
using System.Reactive.Disposables;
using Presentation.ViewModel;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using System.Reactive.Linq;
using Presentation.ViewModel.Picker.ExternalCamera;

namespace TalreRen.Forms.View.Picker.ExternalCamera
{
    public partial class ExternalCameraPickerPopupPage : BasePopupPage<ExternalCameraPickerViewModel>
    {
        public ExternalCameraPickerPopupPage()
        {
            // Builds the controls declared in the XAML half of this partial class; without this
            // call the page has no XAML content.
            InitializeComponent();
        }
    }
}
