/*
 * Code-behind for a Xamarin.Forms view whose base class is typed to the team list editor view
 * model; its layout comes from XAML.
 */
using System.Reactive;
using System.Resources;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamListValueEditorContentView : BaseContentView<TeamListValueEditorViewModel>
    {
        public TeamListValueEditorContentView()
        {
            // Builds the layout from the paired XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
