/*
 * Code-behind whose constructor builds the page from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TalreRen.Forms.View.Finder
{
    public partial class IssueFinderBackdropContentPage
    {

        #region Constructor

        public IssueFinderBackdropContentPage()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }

        #endregion

    }
}
