/*
 * Page code-behind typed on SelectedProcessListViewModel through BaseContentPage; its constructor
 * just loads the XAML markup.
 */
using Presentation.ViewModel.LinkField.Add.Item;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.LinkField.Add.Item
{
    public partial class SelectedProcessListContentPage
        : BaseContentPage<SelectedProcessListViewModel>
    {
        public SelectedProcessListContentPage()
        {
            // Builds the controls declared in this page's XAML.
            InitializeComponent();
        }
    }
}
