/*
 * Builds a picker popup whose list is bound like the plain picker, and whose search bar gains a
 * keyboard accessory view with a scan-barcode button wired to the view model's ScanCodeCommand.
 * The accessory is attached in InitUi after the base setup runs.
 */
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalreRen.Forms.Controls.AccessoryView;
using TalreRen.Toolkit.XF.Effects;
using Presentation.ViewModel.Picker;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker
{
    public class PickerWithBarcodeScanningPopupPage<TValue> : BasePickerPopupPage<PickerWithBarcodeScanningViewModel<TValue>, PickerContentView, TValue> where TValue : IOptionViewModel
    {
        protected override PickerContentView CreatePickingContentView()
        {
            return new PickerContentView()
                .Apply(o => { o.SetBinding(PickerContentView.ItemsSourceProperty, nameof(ViewModel.Options)); })
                .Apply(o => { o.SetBinding(PickerContentView.SelectValueCommandProperty, nameof(ViewModel.SelectValueCommand)); })
                ;
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Adding only when no accessory effect is present means a repeated InitUi call does
            // not stack a second accessory.
            if (!SearchBar.Effects.Any(e => e is InputViewKeyboardAccessoryViewEffect))
            {
                var textInputAccessoryView = new TextInputAccessoryView()
                    .Apply(ov =>
                    {
                        // The source is the page itself with the path ViewModel.ScanCodeCommand,
                        // so the command follows the page's ViewModel property rather than the
                        // accessory's own binding context.
                        ov.SetBinding(TextInputAccessoryView.ScanBarcodeCommandProperty, new Binding(nameof(ViewModel)+"."+nameof(ViewModel.ScanCodeCommand), source: this));
                    });
                
                var keyboardAccessoryViewEffect = new InputViewKeyboardAccessoryViewEffect()
                {
                    AccessoryView = textInputAccessoryView
                };
                
                SearchBar.Effects.Add(keyboardAccessoryViewEffect);
            }
        }
    }
}
