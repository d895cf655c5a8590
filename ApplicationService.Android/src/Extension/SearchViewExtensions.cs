using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using ApplicationService.Contract.Media;
using Common.Extension;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace ApplicationService.Android.Extension
{
  /// <summary>
  /// Provides extension methods for integrating custom keyboard input accessory views with Android SearchView controls,
  /// including barcode scanning support and observable focus state handling.
  /// </summary>
  /// <remarks>Use these extension methods to attach a custom view or barcode scanning button as a keyboard input
  /// accessory above the Android keyboard when a SearchView or AppCompat SearchView control is focused. This enables
  /// scenarios such as displaying a barcode scanner button directly above the keyboard for quick data entry. The
  /// extensions also provide observable focus abstraction for both native and AndroidX SearchView controls. All methods
  /// are static and intended for use within Android applications that require advanced search input customization.
  /// </remarks>
  public static class SearchViewExtensions
  {
    /// <summary>
    /// Bridges the Java focus-change callback to an Rx observer.
    /// </summary>
    private class FocusObserver : Java.Lang.Object, global::Android.Views.View.IOnFocusChangeListener
    {
      private readonly IObserver<bool> _focusObserver;

      public FocusObserver(IObserver<bool> focusObserver)
      {
        _focusObserver = focusObserver;
      }

      public void OnFocusChange(global::Android.Views.View? v, bool hasFocus)
      {
        _focusObserver?.OnNext(hasFocus);
      }
    }

    /// <summary>
    /// Each call installs a new listener, which replaces any earlier one, and returns a fresh
    /// Subject. Only the latest stream receives updates. The current focus is emitted first so an
    /// already focused view shows the accessory immediately. The subject never completes.
    /// </summary>
    private static IObservable<bool> FocusObservable(this SearchView searchView)
    {
      searchView.AssertNotNull(nameof(searchView));

      var subject = new Subject<bool>();
      searchView.SetOnQueryTextFocusChangeListener(new FocusObserver(subject));
      return subject.AsObservable()
                    .StartWith(searchView.HasFocus);
    }

    /// <summary>
    /// Same as the AndroidX overload, for the framework SearchView.
    /// </summary>
    private static IObservable<bool> FocusObservable(this global::Android.Widget.SearchView searchView)
    {
      searchView.AssertNotNull(nameof(searchView));

      var subject = new Subject<bool>();
      searchView.SetOnQueryTextFocusChangeListener(new FocusObserver(subject));
      return subject.AsObservable()
                    .StartWith(searchView.HasFocus);
    }

    /// <summary>
    /// Attaches a custom Android view as the keyboard input accessory view for the specified SearchView, displaying the
    /// view above the keyboard whenever the SearchView gains focus.
    /// </summary>
    /// <remarks>The accessory view is positioned above the keyboard using the specified horizontal gravity and
    /// is automatically shown or hidden based on the SearchView's focus state. This method is intended for AndroidX
    /// SearchView controls.</remarks>
    /// <param name="searchView">The SearchView instance to which the keyboard input accessory view will be attached.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the SearchView. Used to access the current window for accessory view management.</param>
    /// <param name="view">The Android view to display as the keyboard input accessory above the keyboard.</param>
    /// <param name="horizontalGravity">The horizontal gravity flag specifying where the accessory view should appear above the keyboard. Defaults to GravityFlags.  Right.</param>
    /// <returns>An IDisposable that, when disposed, removes the keyboard input accessory view from the SearchView.</returns>
    public static IDisposable AttachKeyboardInputAccessoryView(this SearchView searchView, FragmentActivity parentActivity, global::Android.Views.View view, GravityFlags horizontalGravity = GravityFlags.Right)
    {
      // Focus is taken from the query text field listener, not from the SearchView itself.
      return searchView.AttachKeyboardInputAccessoryView(parentActivity, view, searchView.FocusObservable(), horizontalGravity);
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view above the keyboard for the specified
    /// SearchView control.
    /// </summary>
    /// <remarks>The barcode button is shown above the keyboard when the SearchView has focus and is positioned
    /// using the specified horizontal gravity. The command provided must implement the ICommand interface for correct
    /// binding and event handling. Attaching multiple barcode buttons to the same SearchView may result in duplicate UI
    /// and unexpected behavior.</remarks>
    /// <typeparam name="TCommandInput">The type of the input parameter to be passed to the barcode scanning command.</typeparam>
    /// <param name="searchView">The SearchView instance to which the barcode scanning button will be attached.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the SearchView. Used to access the current window and manage the accessory view.</param>
    /// <param name="barcodeScanningCommand">The command to execute when the barcode scanning button is pressed.</param>
    /// <param name="commandInputProvider">An optional function that provides the input parameter for the barcode scanning command. If null, a default input is used.</param>
    /// <param name="horizontalGravity">The horizontal gravity flag specifying where the accessory view should appear above the keyboard. Defaults to GravityFlags.  Right.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning button accessory view from the SearchView.</returns>
    public static IDisposable AttachCodeBarcodecanningButtonAsKeyboardInputAccessoryView<TCommandInput>(this SearchView searchView, FragmentActivity parentActivity, ICommand barcodeScanningCommand, Func<TCommandInput>? commandInputProvider = null, GravityFlags horizontalGravity = GravityFlags.Right)
    {
      // The focus listener set here replaces any listener attached by an earlier call on the same
      // view.
      return searchView.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity, searchView.FocusObservable(), barcodeScanningCommand, commandInputProvider, horizontalGravity);
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view to the specified SearchView component,
    /// enabling barcode input directly from the on-screen keyboard.
    /// </summary>
    /// <remarks>The barcode scanning button is displayed above the keyboard when the SearchView gains focus,
    /// allowing users to initiate barcode scans without dismissing the keyboard. The conversion handler can be used to
    /// process or format the scanned barcode data before it is set in the SearchView.</remarks>
    /// <param name="searchView">The SearchView instance to which the barcode scanning button will be attached. Cannot be null.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the SearchView. Used to manage the lifecycle and UI context of the barcode scanning process. Cannot be null.</param>
    /// <param name="barcodeScanningService">The service responsible for initiating and handling barcode scan operations. Cannot be null.</param>
    /// <param name="barcodeScanningConversionHandler">An optional function that transforms the scanned barcode string before it is set in the SearchView. If null, the scanned value is used as-is.</param>
    /// <param name="barcodeFormat">Specifies the barcode format to recognize during scanning. Defaults to BarcodeFormat.All.</param>
    /// <param name="horizontalGravity">The horizontal gravity flag specifying where the accessory view should appear above the keyboard. Defaults to GravityFlags.  Right.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning button accessory view from the SearchView.</returns>
    public static IDisposable AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(this SearchView searchView, FragmentActivity parentActivity, IBarcodeScanningService barcodeScanningService, Func<string, string>? barcodeScanningConversionHandler = null, BarcodeFormat barcodeFormat = BarcodeFormat.All, GravityFlags horizontalGravity = GravityFlags.Right)
    {
      // SetQuery with false only fills the query and does not submit it.
      return searchView.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity, searchView.FocusObservable(), barcodeScanningService, (searchView_, value) => searchView_.SetQuery(value, false), barcodeScanningConversionHandler, barcodeFormat, horizontalGravity);
    }

    /// <summary>
    /// Attaches a custom view as a keyboard input accessory view to the specified native Android SearchView.
    /// </summary>
    /// <remarks>The provided view is displayed above the keyboard when the SearchView gains focus, allowing
    /// for custom input accessories such as action buttons or additional controls. The accessory view is automatically
    /// managed with the focus state of the SearchView, and the horizontal alignment can be adjusted using the
    /// horizontalGravity parameter.</remarks>
    /// <param name="searchView">The native Android SearchView instance to which the custom input accessory view will be attached. Cannot be null.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the SearchView. Used to access the current window context. Cannot be null.</param>
    /// <param name="view">The Android view to display as the keyboard input accessory above the keyboard. Cannot be null.</param>
    /// <param name="horizontalGravity">The horizontal gravity flag specifying where the accessory view should appear above the keyboard. Defaults to GravityFlags.  Right.</param>
    /// <returns>An IDisposable that, when disposed, removes the custom input accessory view from the SearchView.</returns>
    public static IDisposable AttachKeyboardInputAccessoryView(this global::Android.Widget.SearchView searchView, FragmentActivity parentActivity, global::Android.Views.View view, GravityFlags horizontalGravity = GravityFlags.Right)
    {
      // Uses the framework SearchView focus stream.
      return searchView.AttachKeyboardInputAccessoryView(parentActivity, view, searchView.FocusObservable(), horizontalGravity);
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view to the specified native Android SearchView.
    /// </summary>
    /// <remarks>This method displays a barcode scanning button above the keyboard when the SearchView gains
    /// focus, allowing users to initiate barcode scans directly from the search interface. The command provided will be
    /// executed when the button is pressed, and an optional input provider can supply arguments to the command. The
    /// accessory view is automatically managed in response to focus changes, and its positioning can be customized using
    /// the horizontalGravity parameter.</remarks>
    /// <typeparam name="TCommandInput">The type of input parameter to be passed to the barcode scanning command.</typeparam>
    /// <param name="searchView">The native Android SearchView instance to which the barcode scanning button will be attached.</param>
    /// <param name="barcodeScanningCommand">The command to execute when the barcode scanning button is pressed. Cannot be null.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the SearchView. Used to access the window for displaying the accessory view.</param>
    /// <param name="commandInputProvider">An optional function that provides the input parameter for the barcode scanning command. If null, a default input is used.</param>
    /// <param name="horizontalGravity">The horizontal alignment for the barcode scanning button above the keyboard. Defaults to GravityFlags.Right.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning accessory view from the SearchView.</returns>
    public static IDisposable AttachCodeBarcodecanningButtonAsKeyboardInputAccessoryView<TCommandInput>(this global::Android.Widget.SearchView searchView, FragmentActivity parentActivity, ICommand barcodeScanningCommand, Func<TCommandInput>? commandInputProvider = null, GravityFlags horizontalGravity = GravityFlags.Right)
    {
      // Replaces any earlier query focus listener on this SearchView.
      return searchView.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity, searchView.FocusObservable(), barcodeScanningCommand, commandInputProvider, horizontalGravity);
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view to the specified native Android SearchView
    /// control.
    /// </summary>
    /// <remarks>Use this method to provide a barcode scanning button above the keyboard in a SearchView for
    /// improved user experience when scanning barcodes directly into the search field. The scanning behavior and
    /// conversion of scanned values can be customized using the provided parameters. The button remains visible as long
    /// as the SearchView has focus, and is positioned above the keyboard according to the specified horizontal
    /// alignment.</remarks>
    /// <param name="searchView">The native Android SearchView instance to which the barcode scanning button will be attached. Cannot be null.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the SearchView. Used to manage the lifecycle and display of UI components. Cannot be null.</param>
    /// <param name="barcodeScanningService">The service responsible for performing barcode scanning operations. Cannot be null.</param>
    /// <param name="barcodeScanningConversionHandler">An optional function that transforms the scanned barcode string before it is set in the SearchView. If null, the scanned value is used as-is.</param>
    /// <param name="barcodeFormat">Specifies the barcode format to recognize during scanning. Defaults to BarcodeFormat.All.</param>
    /// <param name="horizontalGravity">The horizontal gravity flag specifying where the accessory view should appear above the keyboard. Defaults to GravityFlags.  Right.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning button accessory view from the SearchView.</returns>
    public static IDisposable AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(this global::Android.Widget.SearchView searchView, FragmentActivity parentActivity, IBarcodeScanningService barcodeScanningService, Func<string, string>? barcodeScanningConversionHandler = null, BarcodeFormat barcodeFormat = BarcodeFormat.All, GravityFlags horizontalGravity = GravityFlags.Right)
    {
      // Fills the query without submitting, as in the AndroidX version.
      return searchView.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity, searchView.FocusObservable(), barcodeScanningService, (searchView_, value) => searchView_.SetQuery(value, false), barcodeScanningConversionHandler, barcodeFormat, horizontalGravity);
    }
  }
}
