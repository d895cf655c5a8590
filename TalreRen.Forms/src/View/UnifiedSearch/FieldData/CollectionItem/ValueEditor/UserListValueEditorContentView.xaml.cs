/*
 * Code-behind for a XAML content view typed to UserListValueEditorViewModel through
 * BaseContentView, with no logic beyond its constructor.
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
    public partial class UserListValueEditorContentView : BaseContentView<UserListValueEditorViewModel>
    {
        public UserListValueEditorContentView()
        {
            // Loads the paired XAML, creating the elements it declares for this view.
            InitializeComponent();
        }
    }
}
