/*
 * Code-behind for a XAML-defined value editor bound to
 * TextWithBarcodeScanningValueEditorViewModel, following the same pattern as
 * TextValueEditorContentView. Its compiled layout is built in the constructor, and
 * OnDoneButtonPressed takes focus away from the sending input control.
 */
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    /// <summary>
    /// Defines the <see cref="TextWithBarcodeScanningValueEditorContentView" />.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextWithBarcodeScanningValueEditorContentView : BaseContentView<Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor.TextWithBarcodeScanningValueEditorViewModel>, IDoneButtonListener
    {
        public TextWithBarcodeScanningValueEditorContentView()
        {
            // Creates the elements declared in XAML, which are compiled at build time because of
            // XamlCompilationOptions.Compile.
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

            // The null-conditional cast makes a sender that is not an InputView a no-op, but true
            // is returned either way.
            return true;
        }
    }
}
