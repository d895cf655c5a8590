/*
 * Defines the view for editing a checkbox value, typed to CheckboxValueEditorViewModel through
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
	/// Content view for checkbox value editor.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckboxValueEditorContentView
		: BaseContentView<CheckboxValueEditorViewModel>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public CheckboxValueEditorContentView()
		{
			// Builds the controls declared in the paired XAML file, so the view stays empty
			// without it.
			this.InitializeComponent();
		}
	}
}
