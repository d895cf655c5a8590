/*
 * Debug page whose constructor only builds the layout declared in its XAML.
 */
namespace TalreRen.Forms.View.Debug
{
    public partial class OverrideWebViewConfigurationContentPage
    {
        #region Construction

        public OverrideWebViewConfigurationContentPage()
        {
            // Must run before anything touches elements named in the XAML.
            InitializeComponent();
        }
        #endregion (Construction)
    }
}
