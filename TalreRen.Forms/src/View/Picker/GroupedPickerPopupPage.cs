/*
 * Builds the grouped picker's content view for a popup page whose result is a single option value.
 * It binds the view's items to the view model's options and binds its select command by name.
 */
using Presentation.ViewModel.Picker;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker
{
    public class GroupedPickerPopupPage<TValue> : BasePickerPopupPage<GroupedPickerViewModel<TValue>, GroupedPickerContentView, TValue>
        where TValue : IOptionViewModel
    {
        protected override GroupedPickerContentView CreatePickingContentView()
        {
            var pickerContentView = new GroupedPickerContentView();
            pickerContentView.SetBinding(GroupedPickerContentView.ItemsSourceProperty, new Binding(nameof(ViewModel.Options)));
            // The path is the plain string "SelectValueCommand", so it resolves against the
            // binding context the view inherits, not against the content view itself.
            pickerContentView.SetBinding(GroupedPickerContentView.SelectValueCommandProperty, new Binding(nameof(GroupedPickerContentView.SelectValueCommand)));
            return pickerContentView;
        }
    }
}
