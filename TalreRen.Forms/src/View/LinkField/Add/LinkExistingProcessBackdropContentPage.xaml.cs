/*
 * Specializes a generic backdrop page for linking an existing process, fixing its link, summary
 * and unified-search view model types; the constructor hands the base a lambda that picks the
 * search view model from the page's ViewModel.
 */
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.UnifiedSearch;
using TalreRen.Toolkit.XF.Controls;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add
{
    public partial class LinkExistingProcessBackdropContentPage
: BaseLinkExistingItemBackdropContentPage<LinkExistingProcessViewModel,
                                         ProcessSummaryViewModel,
                                         ProcessUnifiedSearchViewModel>
    {
        public LinkExistingProcessBackdropContentPage()
      : base(x => x.ViewModel.ProcessUnifiedSearchViewModel)
        {
            // Runs after the base constructor has received the selector, then builds the controls
            // declared in the page's XAML.
            InitializeComponent();
        }
    }
}
