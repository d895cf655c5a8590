/*
 * Binds the generic picker popup to form options by supplying the content view that the base page
 * shows.
 */
using Presentation.ViewModel.Picker.Form;

namespace TalreRen.Forms.View.Picker.Form;

public class FormPickerPopupPage : BasePickerPopupPage<FormPickerViewModel, FormPickerContentView, FormOptionViewModel>
{
    /// <summary>
    /// Each call returns a new view instance.
    /// </summary>
    protected override FormPickerContentView CreatePickingContentView() { return new FormPickerContentView(); }
}
