/*
 * Defines the view for editing a date-only value, typed to DateValueEditorViewModel through
 * BaseContentView, with its XAML compiled into the assembly at build time.
 */
namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
	using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
	using TalreRen.Forms.View.Base;
	using System.Reactive;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// Content view for date value editor.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DateValueEditorContentView
		: BaseContentView<DateValueEditorViewModel>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DateValueEditorContentView()
		{
			// Builds the controls described in the companion XAML file, so the view stays empty
			// without it.
			this.InitializeComponent();
		}
	}
}
