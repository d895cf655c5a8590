using System;
using System.Reactive.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.Media;
using Common.Extension;
using AndroidX.Fragment.App;
using ReactiveUI.Events;

namespace ApplicationService.Android.Extension
{
    using View = global::Android.Views.View;

    public static class EditTextExtensions
    {
        /// <summary>
        /// Emits the current focus state first, then every change, so subscribers know the state
        /// without waiting for an event.
        /// </summary>
        private static IObservable<bool> FocusObservable(this EditText editText)
        {
            editText.AssertNotNull(nameof(editText));

            return Observable
                .FromEventPattern<EventHandler<View.FocusChangeEventArgs>, View.FocusChangeEventArgs>(
                    h => editText.FocusChange += h,
                    h => editText.FocusChange -= h)
                .Select(ev => ev.EventArgs.HasFocus)
                .StartWith(editText.HasFocus);
        }

        /// <summary>
        /// Requests focus for the edit text. Additionally, will ask the input method to show itself for receiving text.
        /// </summary>
        /// <param name="editText">The edit text.</param>
        /// <param name="flags">Additional flags controlling keyboard display.</param>
        public static void RequestFocusAndShowKeyboard(this EditText editText, ShowFlags flags = ShowFlags.Forced)
        {
            editText.AssertNotNull(nameof(editText));

            editText.RequestFocus();

            // Skips showing the keyboard silently if the input method service is unavailable.
            if (editText.Context.GetSystemService(Context.InputMethodService) is
                InputMethodManager inputMethodManager)
            {
                inputMethodManager.ShowSoftInput(editText, flags);
            }
        }

        /// <summary>
        /// Attaches a view to the presentation layer of the edit text.
        /// It will appear inside a toolbar above the keyboard, accompanied by a "Done" button.
        /// Tapping "Done" will close the keyboard and remove the views.
        /// The attached views will not be disposed and will continue to be reusable objects on subsequent use.
        /// For fragments, you should attach views when the fragment view is created, and detach views when the fragment view is destroyed.
        /// Disposables returned are just wrappers around the detach subscriptions.
        /// </summary>
        /// <param name="editText">The edit text.</param>
        /// <param name="view">The view to attach as a keyboard accessory.</param>
        /// <param name="parentActivity">The parent activity.</param>
        /// <param name="horizontalGravity">The accessory view's content's horizontal gravity within the toolbar.</param>
        /// <returns></returns>
        public static IDisposable AttachKeyboardInputAccessoryView(this EditText editText,
            FragmentActivity parentActivity, View view, GravityFlags horizontalGravity = GravityFlags.Right)
        {
            // The accessory follows this edit text's focus: the focus sequence drives when it is
            // shown or removed.
            return editText.AttachKeyboardInputAccessoryView(parentActivity, view, editText.FocusObservable(),
                horizontalGravity);
        }

        /// <summary>
        /// Attaches a command configurable barcode scanning button to the presentation layer of the edit text.
        /// It will appear inside a toolbar above the keyboard, accompanied by a "Done" button.
        /// Tapping "Done" will close the keyboard and remove the views.
        /// The attached views will not be disposed and will continue to be reusable objects on subsequent use.
        /// For fragments, you should attach views when the fragment view is created, and detach views when the fragment view is destroyed.
        /// Disposables returned are just wrappers around the detach subscriptions.
        /// </summary>
        /// <param name="editText">The edit text.</param>
        /// <param name="parentActivity">The parent activity.</param>
        /// <param name="barcodeScanningCommand">The barcode scanning command.</param>
        /// <param name="commandInputProvider">The command input provider. Will be invoked when the barcode scanning button is pressed.</param>
        /// <param name="horizontalGravity">The barcode scanning button's horizontal gravity within the toolbar.</param>
        /// <typeparam name="TCommandInput">The input type of the command.</typeparam>
        /// <returns></returns>
        public static IDisposable
            AttachBarcodeScanningButtonAsKeyboardInputAccessoryView<TCommandInput>(this EditText editText,
                FragmentActivity parentActivity, ICommand barcodeScanningCommand,
                Func<TCommandInput> commandInputProvider = null, GravityFlags horizontalGravity = GravityFlags.Right)
        {
            // Uses the same focus-driven sequence as the accessory view, so the scan button
            // appears only while the edit text is focused.
            return editText.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity,
                editText.FocusObservable(), barcodeScanningCommand, commandInputProvider, horizontalGravity);
        }

        /// <summary>
        /// Attaches a configurable barcode scanning button to the presentation layer of the edit text.
        /// It will appear inside a toolbar above the keyboard, accompanied by a "Done" button.
        /// Tapping "Done" will close the keyboard and remove the views.
        /// The attached views will not be disposed and will continue to be reusable objects on subsequent use.
        /// For fragments, you should attach views when the fragment view is created, and detach views when the fragment view is destroyed.
        /// Disposables returned are just wrappers around the detach subscriptions.
        /// </summary>
        /// <param name="editText">The edit text.</param>
        /// <param name="parentActivity">The parent activity.</param>
        /// <param name="barcodeScanningService">The barcode scanning service.</param>
        /// <param name="barcodeScanningConversionHandler">A handler to conversion the scanned values as necessary.</param>
        /// <param name="barcodeFormat">The barcode format.</param>
        /// <param name="horizontalGravity">The barcode scanning button's horizontal gravity within the toolbar.</param>
        /// <returns></returns>
        public static IDisposable AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(this EditText editText,
            FragmentActivity parentActivity, IBarcodeScanningService barcodeScanningService,
            Func<string, string> barcodeScanningConversionHandler = null,
            BarcodeFormat barcodeFormat = BarcodeFormat.All, GravityFlags horizontalGravity = GravityFlags.Right)
        {
            // Passes the edit text's current text as the command input, read each time the scan
            // button is pressed.
            return editText.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity,
                editText.FocusObservable(), barcodeScanningService, et => et.Text, barcodeScanningConversionHandler,
                barcodeFormat, horizontalGravity);
        }
    }
}
