using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms;
using Business.Contract;
using Xamarin.CommunityToolkit.Extensions;
using ReactiveUI;
using Presentation.ViewModel.Project;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    public partial class SynchronizingProjectItemContentView : ContentView
    {
    }
}
