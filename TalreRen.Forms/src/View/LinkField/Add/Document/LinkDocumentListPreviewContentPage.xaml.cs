/*
 * Code-behind for a document-list preview page bound to LinkDocumentListPreviewViewModel through
 * its banner base page; the constructor only builds the XAML layout.
 */
using Presentation.ViewModel.LinkField.Add.Document;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add.Document
{
	public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel>
	{
		private TalreRen.Forms.Controls.CarouselView CarouselView;

		public LinkDocumentListPreviewContentPage()
		{
			// Builds the controls declared in this page's XAML markup.
			InitializeComponent();
		}
	}
}
