/*
 * Code-behind for a compiled XAML view whose base is typed by
 * BarcodeScanningMultiValueFilterViewModel; it adds no logic beyond loading its markup.
 */
using System.Diagnostics.CodeAnalysis;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("ReSharper", "All", Justification = "")] 
    public partial class BarcodeScanningMultiValueFilterContentView : Base.BaseContentView<BarcodeScanningMultiValueFilterViewModel>
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML.
        /// </summary>
        public BarcodeScanningMultiValueFilterContentView() => this.InitializeComponent();
    }
}
