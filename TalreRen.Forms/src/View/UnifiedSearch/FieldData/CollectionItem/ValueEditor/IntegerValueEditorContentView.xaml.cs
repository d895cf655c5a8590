/*
 * Code-behind for a XAML view of an integer value editor; when the done button is pressed, it
 * removes focus from the input that sent the press.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Effects;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor
{
    public partial class IntegerValueEditorContentView : BaseContentView<IntegerValueEditorViewModel>, IDoneButtonListener
    {
        public IntegerValueEditorContentView()
        {
            InitializeComponent();
        }

        public bool OnDoneButtonPressed(Element sender)
        {
            if (sender is InputView input)
                input.Unfocus();
            // This returns true for every sender, including one that is not an InputView and so
            // keeps its focus.
            return true;
        }
    }
}
