/*
 * Defines the data migration screen as a compiled-XAML page whose base class is typed to
 * DataMigrationViewModel.
 */
using Presentation.ViewModel.DataMigration;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.DataMigration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataMigrationContentPage : BaseContentPage<DataMigrationViewModel>
    {
        public DataMigrationContentPage()
        {
            // Builds the page's XAML-defined controls, so it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
