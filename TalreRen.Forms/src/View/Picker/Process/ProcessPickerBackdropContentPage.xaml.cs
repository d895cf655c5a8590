/*
 * Specializes the generic unified-search picker backdrop page for process items by fixing its
 * three view model type arguments; beyond that, the class only loads its XAML layout in the
 * constructor.
 */
using Presentation.ViewModel;
using Presentation.ViewModel.Picker.Process;
using Presentation.ViewModel.Process.Summary;
using TalreRen.Forms.View.Process.CollectionItem;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Controls;
using System.Reactive.Linq;
using ReactiveUI;
using Presentation.ViewModel.UnifiedSearch;
using TalreRen.Forms.View.UnifiedSearch;
namespace TalreRen.Forms.View.Picker.Process
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcessPickerBackdropContentPage: BaseUnifiedSearchPickerBaseBackdropContentPage<ProcessPickerViewModel, ProcessSummaryViewModel,ProcessUnifiedSearchViewModel>
    {
        public ProcessPickerBackdropContentPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }
    }
}
