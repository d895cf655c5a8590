/*
 * Defines the view for editing a date and time value, typed to DateTimeValueEditorViewModel
 * through BaseContentView, with its XAML compiled into the assembly at build time.
 */
namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
	using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
	using TalreRen.Forms.View.Base;
	using System.Reactive;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// Content view for datetime value editor.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DateTimeValueEditorContentView
		: BaseContentView<DateTimeValueEditorViewModel>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DateTimeValueEditorContentView()
		{
			// Creates the controls from the matching XAML markup, so the view shows nothing
			// without this call.
			this.InitializeComponent();
		}
	}
}
