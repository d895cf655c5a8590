using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Common.Extension;
using Google.Android.Material.FloatingActionButton;
using ReactiveUI;
using Exception = System.Exception;
using System.Reactive;
using System.Reactive.Disposables;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System;
using EventArgs = System.EventArgs;
using AndroidX.Lifecycle;
using ApplicationService.Contract.Media;

namespace ApplicationService.Android.Extension
{
  /// <summary>
  /// Provides utility methods and extensions for Android view components, including keyboard accessory view attachment,
  /// view parent access, and barcode scanning button integration for text input controls.
  /// </summary>
  /// <remarks>ViewExtensions offers helper methods that simplify working with Android views, particularly for
  /// scenarios involving dynamic keyboard accessory views and barcode scanning workflows. These extensions are designed
  /// to ensure views are present in the parent container, to integrate scanning buttons above the keyboard, and to manage
  /// view visibility in response to input focus changes. The methods are intended for use in Android applications where
  /// precise control over input field accessories and barcode scanning is required.</remarks>
  public static class ViewExtensions
  {
    /// <summary>
    /// Gets the parent view of the specified Android view.
    /// </summary>
    /// <param name="view">The view whose parent is to be retrieved. Cannot be null.</param>
    /// <returns>The parent view of the specified view, or null if the view has no parent.</returns>
    public static ViewGroup GetParent(this global::Android.Views.View view)
    {
      // The cast assumes the parent is a ViewGroup or null; any other parent type throws
      // InvalidCastException.
      return (ViewGroup)view.Parent;
    }

    /// <summary>
    /// Removes the specified Android view from its parent view group, if it has one.
    /// </summary>
    /// <param name="view">The Android view to be removed from its parent. If the view does not have a parent, no action is taken.</param>
    public static void RemoveFromParentView(this global::Android.Views.View view)
    {
      var parent = view.GetParent();

      // A view without a parent is left alone, so this can be called more than once.
      parent?.RemoveView(view);
    }

    /// <summary>
    /// Attaches an Android view as a keyboard input accessory view to the specified text input control, displaying the
    /// accessory view above the keyboard when the input control is focused.
    /// </summary>
    /// <remarks>The accessory view is automatically shown when the text input control gains focus and hidden
    /// when focus is lost. The returned IDisposable should be disposed when the
    /// accessory view is no longer needed to release event subscriptions and UI resources.</remarks>
    /// <typeparam name="TTextInput">The type of the text input control to which the keyboard input accessory view will be attached. Must be a class
    /// derived from Android.Views.View.</typeparam>
    /// <param name="textInput">The text input control that will trigger the display of the accessory view when focused.</param>
    /// <param name="parentActivity">The FragmentActivity that hosts the text input control and provides the window context for the accessory view.</param>
    /// <param name="view">The Android view to be displayed as the keyboard input accessory.</param>
    /// <param name="hasFocusObservable">An observable sequence that reports whether the text input control has focus. When true, the accessory view is
    /// shown; when false, it is hidden.</param>
    /// <param name="horizontalGravity">The horizontal alignment of the accessory view above the keyboard. The default is GravityFlags.Right.</param>
    /// <returns>An IDisposable that removes the accessory view and cleans up event subscriptions when disposed.</returns>
    /// <exception cref="ArgumentNullException">Thrown if textInput, parentActivity, or view is null.</exception>
    public static IDisposable AttachKeyboardInputAccessoryView<TTextInput>(this TTextInput textInput, FragmentActivity parentActivity, global::Android.Views.View view, IObservable<bool> hasFocusObservable, GravityFlags horizontalGravity = GravityFlags.Right)
      where TTextInput : global::Android.Views.View
    {
      // Only these three are checked here; hasFocusObservable is used without a check.
      textInput.AssertNotNull(nameof(textInput));
      parentActivity.AssertNotNull(nameof(parentActivity));
      view.AssertNotNull(nameof(view));

      var disposable = new CompositeDisposable();
      // Holds the one dialog shown for the current focus period. It is replaced on each show and
      // read by the dismiss action and the position updates.
      KeyboardToolbarDialogFragment? dialogFragment = null;

      // Does nothing when no dialog is showing. DismissAllowingStateLoss is used so a dismiss
      // after the activity has saved its state does not throw, and any other exception is
      // swallowed, so closing the accessory never breaks disposal.
      var dismissInputAccessoryView = new System.Action(() => 
      {
        if(dialogFragment?.Dialog is null)
          return;

        try
        {
          dialogFragment!.DismissAllowingStateLoss();
        }
        catch (Exception)
        {
        }
      });

      var showInputAccessoryView = new System.Action(() =>
      {
        // Guards against showing a second dialog while one is already up, for example when focus
        // is reported as true twice.
        if (dialogFragment?.Dialog is not null)
          return;

        // A new fragment is made for every show, because a dismissed DialogFragment is not reused
        // here.
        dialogFragment = new KeyboardToolbarDialogFragment(parentActivity.Window, view, horizontalGravity);

        try
        {
          // The tag is the same for every attached input. Exceptions from Show, such as a fragment
          // manager whose state is already saved, are ignored, which leaves the accessory hidden.
          dialogFragment.Show(parentActivity.SupportFragmentManager, "KeyboardToolbarDialogFragment");
        }
        catch
        {
          // ignore
        }
      });

      // This is registered first, so disposing the returned object also closes any dialog still
      // showing.
      Disposable.Create(dismissInputAccessoryView).DisposeWith(disposable);

      // Observe the 'focused' state of our input field and show or hide the accessory view.
      hasFocusObservable
        .DistinctUntilChanged()
        .Subscribe(hasFocus =>
        {
          // DistinctUntilChanged above makes repeated equal focus values do nothing.
          if (hasFocus)
          {
            showInputAccessoryView();
          }
          else
          {
            dismissInputAccessoryView();
          }
        })
        .DisposeWith(disposable);

      // Layout changes of the whole decor view signal the keyboard opening, closing or resizing.
      var rootContentView = parentActivity.Window.DecorView.RootView;

      // While focused, this ticks every 200 ms so the position is corrected even when no layout
      // change is raised. On focus loss, Switch moves to Never, which stops the ticks. The ticks
      // are moved to the main thread because window attributes may only be changed there.
      var heartBeatInterval = hasFocusObservable
                                .DistinctUntilChanged()
                                .Select(hasFocus =>
                                {
                                  return hasFocus
                                    ? Observable.Interval(TimeSpan.FromMilliseconds(200))
                                                .Select(ev => Unit.Default)
                                    : Observable.Never<Unit>();
                                })
                                .Switch()
                                .ObserveOn(RxApp.MainThreadScheduler);

      // Respond to keyboard pops up/down events to adjust the position of the accessory view so it always is displayed above the keyboard.
      Observable.Merge(
                  Observable
                    .FromEventPattern<EventHandler<global::Android.Views.View.LayoutChangeEventArgs>, global::Android.Views.View.LayoutChangeEventArgs>(h => rootContentView.LayoutChange += h, h => rootContentView.LayoutChange -= h)
                    .Select(ev => Unit.Default),
                  heartBeatInterval
                 )
                .Subscribe(_ =>
                {
                  // Runs on every layout change and on every heartbeat. It is a no-op until the
                  // first dialog exists.
                  try
                  {
                    if (dialogFragment is null)
                      return;

                    // ObjectDisposedException means the managed wrapper of the dialog or window is
                    // already gone, so the accessory is closed instead of being repositioned.
                    dialogFragment.AdjustPosition(parentActivity.Window);
                  }
                  catch (ObjectDisposedException)
                  {
                    dismissInputAccessoryView();
                  }
                })
                .DisposeWith(disposable);

      // Disposing this ends both subscriptions and closes the dialog. It does not reset the soft
      // input mode of the parent window.
      return disposable;
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view to the specified text input control.
    /// The button is displayed above the keyboard when the input control is focused, allowing the user to trigger a
    /// barcode scan and insert the result via the provided command.
    /// </summary>
    /// <typeparam name="TTextInput">The type of the text input control to which the barcode scanning button will be attached. Must be a subclass of Android.Views.View.</typeparam>
    /// <typeparam name="TCommandInput">The type of the input parameter for the barcode scanning command.</typeparam>
    /// <param name="textInput">The text input control to which the barcode scanning button will be attached. Cannot be null.</param>
    /// <param name="parentActivity">The activity that hosts the text input control and provides the context for displaying the accessory view.</param>
    /// <param name="hasFocusObservable">An observable sequence that notifies when the text input control gains or loses focus, controlling the visibility of the accessory view.</param>
    /// <param name="barcodeScanningCommand">The command to execute when the barcode scanning button is clicked. Cannot be null.</param>
    /// <param name="commandInputProvider">A delegate that provides the input parameter for the barcode scanning command. If null, a default input is used.</param>
    /// <param name="horizontalGravity">The horizontal alignment for the barcode scanning button. Determines on which side of the keyboard the button will appear.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning button and event subscriptions from the text input control.</returns>
    /// <exception cref="ArgumentNullException">Thrown if textInput or barcodeScanningCommand is null.</exception>
    public static IDisposable AttachBarcodeScanningButtonAsKeyboardInputAccessoryView<TTextInput, TCommandInput>(this TTextInput textInput, FragmentActivity parentActivity, IObservable<bool> hasFocusObservable, ICommand barcodeScanningCommand, Func<TCommandInput>? commandInputProvider = null, GravityFlags horizontalGravity = GravityFlags.Right)
    where TTextInput : global::Android.Views.View
    {
      // textInput and parentActivity are checked by AttachKeyboardInputAccessoryView further down,
      // not here.
      barcodeScanningCommand.AssertNotNull(nameof(barcodeScanningCommand));

      // With no provider, the command receives default(TCommandInput), which is null for reference
      // types.
      commandInputProvider = commandInputProvider ?? (() => default(TCommandInput));

      var scanButton = new FloatingActionButton(parentActivity);
      scanButton.SetImageResource(Resource.Drawable.ic_qr_code);

      // The button is wrapped in a RelativeLayout so that its margins take effect inside the
      // dialog's content view.
      RelativeLayout layout = new RelativeLayout(parentActivity);

      // The margins are raw pixels, not dp, so the visual gap shrinks on dense screens.
      RelativeLayout.LayoutParams scanButtonLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
      {
        LeftMargin = 16,
        RightMargin = 16,
        TopMargin = 16,
        BottomMargin = 16
      };

      layout.AddView(scanButton, scanButtonLayoutParams);

      CompositeDisposable disposable = new CompositeDisposable();

      // Each click calls the provider at click time. InvokeCommand skips the click while the
      // command cannot execute, so a scan already running is not started twice.
      scanButton.Events().Click
                        .Select(_ => commandInputProvider())
                        .InvokeCommand(barcodeScanningCommand)
                        .DisposeWith(disposable);

      // The layout, not the button, becomes the dialog content, and this disposal removes it
      // again.
      textInput.AttachKeyboardInputAccessoryView(parentActivity, layout, hasFocusObservable, horizontalGravity)
               .DisposeWith(disposable);

      return disposable;
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view to the specified text input control.
    /// </summary>
    /// <typeparam name="TTextInput">The type of the text input control to which the barcode scanning button will be attached. Must be a subclass of Android.Views.View.</typeparam>
    /// <param name="textInput">The text input control to which the barcode scanning button will be attached. Cannot be null.</param>
    /// <param name="parentActivity">The activity that hosts the text input control and provides the context for displaying the accessory view.</param>
    /// <param name="hasFocusObservable">An observable sequence that notifies when the text input control gains or loses focus, controlling the visibility of the accessory view.</param>
    /// <param name="barcodeScanningService">The service used to perform barcode scanning operations. Cannot be null.</param>
    /// <param name="textPropertySetter">An action that sets the text property of the input control in response to scanning. Cannot be null.</param>
    /// <param name="barcodeScanningConversionHandler">An optional function that converts or processes the scanned barcode value before it is set. If null, the raw scanned value is used.</param>
    /// <param name="barcodeFormat">The barcode format to recognize during scanning. Specifies which type of barcode should be detected.</param>
    /// <param name="horizontalGravity">The horizontal alignment for the barcode scanning button. Determines on which side of the keyboard the button will appear.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning button and event subscriptions from the text input control.</returns>
    /// <exception cref="ArgumentNullException">Thrown if textInput, barcodeScanningService, or textPropertySetter is null.</exception>
    public static IDisposable AttachBarcodeScanningButtonAsKeyboardInputAccessoryView<TTextInput>(this TTextInput textInput, FragmentActivity parentActivity, IObservable<bool> hasFocusObservable, IBarcodeScanningService barcodeScanningService, Action<TTextInput, String> textPropertySetter, Func<string, string>? barcodeScanningConversionHandler = null, BarcodeFormat barcodeFormat = BarcodeFormat.All, GravityFlags horizontalGravity = GravityFlags.Right)
      where TTextInput : global::Android.Views.View
    {
      barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
      textPropertySetter.AssertNotNull(nameof(textPropertySetter));

      // Identity by default, so the raw scan result is used unchanged.
      barcodeScanningConversionHandler ??= new Func<string, string>(a => a);

      // The returned command stays non-executable while a scan is running, which blocks repeated
      // taps.
      var barcodeScanningCommand = ReactiveCommand.CreateFromTask(async cancellationToken =>
                                                                  {
                                                                    try
                                                                    {
                                                                      var barcodeScanningResult = await barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder()
                                                                                                                                                                {
                                                                                                                                                                  BarcodeFormat = barcodeFormat
                                                                                                                                                                }.Build());

                                                                      // An empty or null result, raw or after conversion,
                                                                      // leaves the field untouched.
                                                                      var convertedBarcodeScanningResult = barcodeScanningConversionHandler?.Invoke(barcodeScanningResult);

                                                                      if (!string.IsNullOrEmpty(convertedBarcodeScanningResult))
                                                                      {
                                                                        // The scan may resume off the UI thread, so the
                                                                        // setter is marshalled to the main thread before
                                                                        // touching the view.
                                                                        Observable
                                                                          .Return(convertedBarcodeScanningResult)
                                                                          .ObserveOn(RxApp.MainThreadScheduler)
                                                                          .Subscribe(v => textPropertySetter(textInput, v));
                                                                      }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                  });

      // Unit with a null provider: the command takes no meaningful input.
      return textInput.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView<TTextInput, Unit>(parentActivity, hasFocusObservable, barcodeScanningCommand, null, horizontalGravity);
    }

    /// <summary>
    /// Attaches a barcode scanning button as a keyboard input accessory view to the specified text input control, using
    /// a service and property selector to set the scanned value.
    /// </summary>
    /// <typeparam name="TTextInput">The type of the text input control to which the barcode scanning button will be attached. Must be a subclass of Android.Views.View.</typeparam>
    /// <param name="textInput">The text input control to which the barcode scanning button will be attached. Cannot be null.</param>
    /// <param name="parentActivity">The activity that hosts the text input control and provides the context for displaying the accessory view.</param>
    /// <param name="hasFocusObservable">An observable sequence that notifies when the text input control gains or loses focus, controlling the visibility of the accessory view.</param>
    /// <param name="barcodeScanningService">The service used to perform barcode scanning operations. Cannot be null.</param>
    /// <param name="textPropertySelector">An expression that selects the text property of the input control to be updated with the scanned value. Cannot be null.</param>
    /// <param name="barcodeScanningConversionHandler">An optional function that converts or processes the scanned barcode value before it is set. If null, the raw scanned value is used.</param>
    /// <param name="barcodeFormat">The barcode format to recognize during scanning. Specifies which type of barcode should be detected.</param>
    /// <param name="horizontalGravity">The horizontal alignment for the barcode scanning button. Determines on which side of the keyboard the button will appear.</param>
    /// <returns>An IDisposable that, when disposed, removes the barcode scanning button and event subscriptions from the text input control.</returns>
    /// <exception cref="ArgumentNullException">Thrown if textInput or barcodeScanningService is null.</exception>
    public static IDisposable AttachBarcodeScanningButtonAsKeyboardInputAccessoryView<TTextInput>(this TTextInput textInput, FragmentActivity parentActivity, IObservable<bool> hasFocusObservable, IBarcodeScanningService barcodeScanningService, Expression<Func<TTextInput,string>> textPropertySelector, Func<string, string>? barcodeScanningConversionHandler = null, BarcodeFormat barcodeFormat = BarcodeFormat.All, GravityFlags horizontalGravity = GravityFlags.Right)
      where TTextInput : global::Android.Views.View
    {
      // Delegates to the setter overload. The selector is applied through BindTo, which writes the
      // value to the selected property on each call.
      return textInput.AttachBarcodeScanningButtonAsKeyboardInputAccessoryView(parentActivity,
                                                                               hasFocusObservable,
                                                                               barcodeScanningService,
                                                                               (textInput_, value) =>
                                                                                {
                                                                                  Observable
                                                                                    .Return(value)
                                                                                    .BindTo(textInput_, textPropertySelector);
                                                                                },
                                                                               barcodeScanningConversionHandler,
                                                                               barcodeFormat,
                                                                               horizontalGravity);
    }

    /// <summary>
    /// A non-focusable, non-modal dialog placed above the keyboard. Because it cannot take focus,
    /// the keyboard stays open for the underlying input while the dialog floats above it.
    /// </summary>
    private class KeyboardToolbarDialogFragment : DialogFragment
    {
      private readonly global::Android.Views.Window _parentWindow;
      /// <summary>
      /// The same view instance is reused for each new fragment, so it must be detached from the
      /// old dialog (see OnDismiss) before it can be shown again.
      /// </summary>
      private readonly global::Android.Views.View _contentView;
      private readonly GravityFlags _gravity;
      private SoftInput _originalSoftInput;


      public KeyboardToolbarDialogFragment()
      {
      }

      public KeyboardToolbarDialogFragment(global::Android.Views.Window parentWindow, global::Android.Views.View contentView, GravityFlags gravity)
      {
        _parentWindow = parentWindow;
        _contentView = contentView;
        _gravity = gravity;
      }

      public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
      {
        base.OnCreate(savedInstanceState);
        // A fragment re-created by the fragment manager has no content view to show, so it
        // removes itself; the focus subscription creates a new one when needed.
        if (_contentView is null)
        {
          ShowsDialog = false;
          DismissAllowingStateLoss();
        }
      }

      public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
      {
        // Returning an existing view means it must have no parent here; adding it while it is
        // still attached elsewhere throws.
        return _contentView;
      }

      public override global::Android.App.Dialog OnCreateDialog(global::Android.OS.Bundle savedInstanceState)
      {
        global::Android.App.Dialog dialog = base.OnCreateDialog(savedInstanceState);

        dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
        // Back presses and outside touches do not close it; only focus loss or disposal does.
        dialog.SetCancelable(false);
        dialog.SetCanceledOnTouchOutside(false);

        var window = dialog.Window;

        // Remembered only so OnDismiss can restore it.
        _originalSoftInput = window.Attributes.SoftInputMode;
        var softType = SoftInput.AdjustResize;

        // Top gravity makes the Y attribute an offset from the top of the screen, which
        // AdjustPosition relies on. Only the horizontal bits of the caller's gravity are kept.
        window.SetGravity(GravityFlags.Top | (_gravity & GravityFlags.HorizontalGravityMask));
        window.ClearFlags(WindowManagerFlags.DimBehind);
        // NotFocusable keeps input focus and the keyboard on the text field. NotTouchModal lets
        // touches outside the button reach the activity.
        window.AddFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal);
        window.SetSoftInputMode(softType);
        // A transparent background so only the button is visible.
        window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent));

        // Positions the dialog before its first show, to avoid one frame at the top of the screen.
        this.AdjustPosition(_parentWindow, dialog);

        return dialog;
      }

      public override void OnDismiss(IDialogInterface dialog)
      {
        base.OnDismiss(dialog);

        // Detach the shared content view so a later fragment can add it again.
        _contentView.RemoveFromParentView();

        if (Dialog?.Window is not null)
        {
          Dialog.Window.SetSoftInputMode(_originalSoftInput);
        }
      }

      /// <summary>
      /// The dialog argument is needed during OnCreateDialog, when this.Dialog is not yet set.
      /// </summary>
      public void AdjustPosition(global::Android.Views.Window parentWindow, global::Android.App.Dialog? dialog = null)
      {
        dialog = dialog ?? this.Dialog;

        if (dialog is null)
          return;

        var layout = parentWindow.Attributes;
        var keyboardDialogLayout = dialog.Window.Attributes;
        var visibleFrame = new Rect();
        parentWindow.DecorView.RootView.GetWindowVisibleDisplayFrame(visibleFrame);

        var height = visibleFrame.Height();

        // Before the first layout pass MeasuredHeight is 0, so an unspecified measure is forced to
        // get the natural height.
        if (_contentView.MeasuredHeight == 0)
        {
          _contentView.Measure(global::Android.Views.View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), global::Android.Views.View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
        }

        ///compute the target position of our little static dialog above the keyboard 
        keyboardDialogLayout.Y = height + layout.Y - _contentView.MeasuredHeight;
        // Setting Attributes again is what applies the new Y to the window.
        dialog.Window.Attributes = keyboardDialogLayout;
      }
    }
  }
}
