/*
 * Code-behind for a XAML page typed to ViewEditIssueLinkViewModel through BaseContentPage, whose
 * only work is building its compiled markup.
 */
namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    using Presentation.ViewModel.LinkField.ViewEdit;
    using ReactiveUI;
    using TalreRen.Forms.View.Base;
    using TalreRen.Forms.View.Issue.CollectionItem;
    using TalreRen.Toolkit.XF.Behaviors;
    using TalreRen.Toolkit.XF.Controls;
    using TalreRen.Toolkit.XF.Converters;
    using TalreRen.Toolkit.XF.Effects;
    using TalreRen.Toolkit.XF.Resources;
    using TalreRen.Toolkit.XF.Resources.FontIcon;
    using System.Reactive;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewEditIssueLinkContentPage : BaseContentPage<ViewEditIssueLinkViewModel>
    {
        public ViewEditIssueLinkContentPage()
        {
            // Builds the XAML-defined element tree and assigns named elements, so it must run
            // before any code here reads those elements.
            InitializeComponent();
        }
    }
}
