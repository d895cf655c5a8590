/*
 * Debug page built on the generic base content page, typed with DebugViewModel.
 */
using Presentation.ViewModel.Debug;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Debug
{
    public partial class DebugContentPage : BaseContentPage<DebugViewModel>
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout defined in the other half of this partial
        /// class.
        /// </summary>
        public DebugContentPage() { InitializeComponent(); }
    }
}
