/*
 * Code-behind for a Xamarin.Forms view typed to DateFilterViewModel, whose layout comes from
 * compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DateFilterContentView : BaseContentView<DateFilterViewModel>
	{
		public DateFilterContentView()
		{
			// Loads the XAML-defined layout; named elements stay null until this call.
			InitializeComponent();
		}
	}
}
