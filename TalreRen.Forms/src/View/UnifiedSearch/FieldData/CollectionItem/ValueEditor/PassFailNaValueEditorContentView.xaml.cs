/*
 * Code-behind for a view compiled from XAML at build time, tied through its generic base to the
 * pass/fail/NA value editor view model type.
 */
using System.Reactive;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PassFailNaValueEditorContentView : BaseContentView<Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor.PassFailNaValueEditorViewModel> {
        public PassFailNaValueEditorContentView () {
            // Builds the markup-defined content; elements named in the XAML are null until this
            // runs.
            this.InitializeComponent();
        }
    }
}
