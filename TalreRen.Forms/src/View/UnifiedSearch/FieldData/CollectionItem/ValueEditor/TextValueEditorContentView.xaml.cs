/*
 * Code-behind for a XAML-defined text value editor bound to TextValueEditorViewModel. The
 * constructor builds its compiled layout, and OnDoneButtonPressed takes focus away from the
 * sending input control.
 */
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    /// <summary>
    /// Defines the <see cref="TextValueEditorContentView" />.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextValueEditorContentView : BaseContentView<Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor.TextValueEditorViewModel>, IDoneButtonListener
    {
        public TextValueEditorContentView()
        {
            // Builds the XAML-compiled child elements; named elements stay null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// The OnDoneButtonPressed.
        /// </summary>
        /// <param name="sender">The sender<see cref="Element"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool OnDoneButtonPressed(Element sender)
        {
            (sender as InputView)?.Unfocus();

            // Returns true even when sender is null or not an InputView, in which case nothing is
            // unfocused.
            return true;
        }
    }
}
