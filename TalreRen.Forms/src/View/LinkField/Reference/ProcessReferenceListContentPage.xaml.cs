/*
 * Xamarin.Forms page built from its XAML markup, with ProcessReferenceListViewModel as the
 * BaseContentPage type argument.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.LinkField.Reference
{
    public partial class ProcessReferenceListContentPage : BaseContentPage<Presentation.ViewModel.LinkField.Reference.ProcessReferenceListViewModel>
    {
		public ProcessReferenceListContentPage ()
		{
			// Builds the controls declared in the XAML; named elements stay null until this call
			// runs.
			InitializeComponent ();

		}
	}
}
