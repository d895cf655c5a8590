/*
 * Code-behind for a XAML content view whose generic base is tied to TimeValueEditorViewModel; it
 * adds no logic beyond its constructor.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    public partial class TimeValueEditorContentView : BaseContentView<TimeValueEditorViewModel>
    {
        public TimeValueEditorContentView()
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
