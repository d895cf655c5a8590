/*
 * Code-behind for a tabbed page bound to DocumentRepositoryViewModel that builds its compiled XAML
 * and lets Android users swipe between tabs.
 */
using Autofac;
using Presentation.ViewModel.DocumentRepository;
using ReactiveUI;
using Rg.Plugins.Popup.Extensions;
using TalreRen.Forms.View.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Resources = TalreRen.Toolkit.XF.Resources;

namespace TalreRen.Forms.View.DocumentRepository
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentRepositoryTabbedPage : BaseTabbedPage<DocumentRepositoryViewModel>
    {
        public DocumentRepositoryTabbedPage()
        {
            InitializeComponent();

            // Turns on swipe paging through the Android platform configuration, so this setting
            // has no effect on other platforms.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(this.On<Xamarin.Forms.PlatformConfiguration.Android>(), true);
        }
    }
}
