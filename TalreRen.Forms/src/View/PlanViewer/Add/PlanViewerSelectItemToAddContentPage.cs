/*
 * Code-behind for a page typed to PlanViewerSelectItemToAddViewModel through
 * BaseWithBannerContentPage, whose constructor only builds its XAML-defined layout.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Presentation.ViewModel.PlanViewer.Add;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using TalreRen.Forms.View.PlanViewer.Add.CollectionItem;
using Xamarin.CommunityToolkit.Converters;

namespace TalreRen.Forms.View.PlanViewer.Add;

public partial class PlanViewerSelectItemToAddContentPage : BaseWithBannerContentPage<PlanViewerSelectItemToAddViewModel>
{
    public PlanViewerSelectItemToAddContentPage()
    {
        // Builds the controls declared in the page's XAML; named elements stay null until this
        // call runs.
        InitializeComponent();
    }
}
