/*
 * Supplies a picker popup's list content, binding its items and selection command to the view
 * model's Options and SelectValueCommand, while the base page supplies the rest of the popup.
 */
using System.Reactive.Disposables;
using Presentation.ViewModel.Picker;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker
{
    public class PickerPopupPage<TValue> : BasePickerPopupPage<PickerViewModel<TValue>, PickerContentView, TValue> where TValue : IOptionViewModel
    {
        protected override PickerContentView CreatePickingContentView()
        {
            // Both bindings are plain paths, so they resolve against whatever binding context the
            // content view inherits.
            return new PickerContentView()
                .Apply(o => { o.SetBinding(PickerContentView.ItemsSourceProperty, nameof(ViewModel.Options)); })
                .Apply(o => { o.SetBinding(PickerContentView.SelectValueCommandProperty, nameof(ViewModel.SelectValueCommand)); })
                ;
        }
    }
}
