/*
 * Code-behind for a content view typed to its editor view model; when the keyboard's done button
 * is pressed, it takes focus away from the input view that raised it.
 */
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    public partial class IntegerWithBarcodeScanningValueEditorContentView : Base.BaseContentView<IntegerWithBarcodeScanningValueEditorViewModel>, IDoneButtonListener
    {
        public IntegerWithBarcodeScanningValueEditorContentView()
        {
            InitializeComponent();
        }

        public bool OnDoneButtonPressed(Element sender)
        {
            // Senders that are not input views are left alone, yet the method still returns true.
            if (sender is InputView view)
            {
                view.Unfocus();
            }

            return true;
        }
    }
}
