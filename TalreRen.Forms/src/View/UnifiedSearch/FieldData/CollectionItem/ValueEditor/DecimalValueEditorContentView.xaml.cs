/*
 * Builds a XAML view bound to DecimalValueEditorViewModel and, when the done button is pressed on
 * an input view, takes focus away from that view.
 */
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;

using TalreRen.Forms.View.Base;

using TalreRen.Toolkit.XF.Effects;

using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem.ValueEditor;

public partial class DecimalValueEditorContentView : BaseContentView<DecimalValueEditorViewModel>, IDoneButtonListener
{
    public DecimalValueEditorContentView()
    {
        this.InitializeComponent();
    }

    public bool OnDoneButtonPressed(Element sender)
    {
        if (sender is InputView _view)
        {
            _view.Unfocus();
        }
        // Returns true whether or not the sender was an InputView.
        return true;
    }
}
