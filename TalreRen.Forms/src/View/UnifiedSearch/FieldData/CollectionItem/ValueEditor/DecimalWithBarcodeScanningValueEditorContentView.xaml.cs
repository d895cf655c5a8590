/*
 * Loads its XAML layout, typed to its view model, and reacts to a Done press by taking focus away
 * from the input that sent it.
 */
using System.Runtime.CompilerServices;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    public partial class DecimalWithBarcodeScanningValueEditorContentView : BaseContentView<DecimalWithBarcodeScanningValueEditorViewModel>, IDoneButtonListener
    {
        public DecimalWithBarcodeScanningValueEditorContentView()
        {
            InitializeComponent();
        }

        #region IDoneButtonListener Methods
        public bool OnDoneButtonPressed(Element sender)
        {
            // Only input views lose focus; any other sender is left as it is.
            if (sender is InputView inputView)
                inputView.Unfocus();
            // True is returned for every sender, even when nothing was unfocused.
            return true;
        }
        #endregion

    }
}
