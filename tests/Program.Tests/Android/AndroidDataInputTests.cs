/*
 * Drives the Android data-input services end to end. Each Input or Pick call returns a task that
 * is kept but not yet awaited. The dialog it opens is found by its fragment tag on the current
 * activity, its views are changed, and its Set button is clicked before the task is awaited.
 * ShownActivity gives one AppCompatActivity for the whole test, and the label delegates passed to
 * each service supply the Clear and Set button texts.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using ApplicationService.Android.DataInput;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using Common.Contract.Storage;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using Xunit;
using SkiaSharp;
using Xamarin.Controls;
using Resource = global::ApplicationService.Android.Resource;

namespace Program.Tests.Android
{
    /// <summary>
    /// The Android data-input dialogs: each shows over the current activity and returns what was typed or signed.
    /// </summary>
    public class AndroidDataInputTests
    {
        /// <summary>
        /// CurrentActivity is created once per instance, so the service and the Dialog lookup work
        /// on the same activity. Both activity streams are left null.
        /// </summary>
        private class ShownActivity : IActivityManager
        {
            public IObservable<Activity> CreatedActivities => null;
            public IObservable<Activity> DestroyedActivities => null;
            public Activity CurrentActivity { get; } = new AppCompatActivity();
        }

        /// <summary>
        /// Returns the view of the fragment tagged "dataInputPicker". The fragment must already be
        /// added by the time the input task is returned: otherwise FindFragmentByTag gives null and
        /// reading View throws.
        /// </summary>
        private static global::Android.Views.View Dialog(IActivityManager activities) =>
            ((FragmentActivity)activities.CurrentActivity).SupportFragmentManager.FindFragmentByTag("dataInputPicker").View;

        [Fact]
        public async Task TheTextDialogReturnsWhatWasTyped()
        {
            var activities = new ShownActivity();
            var service = new AndroidTextInputService(new RecordingLogger(), activities, () => "Clear", () => "Set");

            // The task is stored instead of awaited. It completes only when a dialog button is
            // clicked, so awaiting it here would never return.
            var input = service.InputTextAsync(new TextInputConfiguration.Builder { Text = "Crack", Title = "Note" }.Build());
            var dialog = Dialog(activities);
            var editText = dialog.FindViewById<EditText>(Resource.Id.editText);
            // Read before it is overwritten, to check that the configured Text was preset into the
            // field.
            var typedOver = editText.Text;
            editText.Text = "Crack in beam B2";
            dialog.FindViewById<Button>(Resource.Id.dialogSetButton).PerformClick();
            var result = await input;

            Assert.Equal("Crack", typedOver);
            Assert.Equal(DataInputResultAction.Set, result.Action);
            Assert.Equal("Crack in beam B2", result.Value.Text);
            Assert.Equal(TextSource.Keyboard, result.Value.TextSource);
        }

        [Fact]
        public async Task TheIntegerDialogSetsTheEvaluatedNumberAndRefusesAnEmptyEntry()
        {
            var activities = new ShownActivity();
            var service = new AndroidNumberInputService(new RecordingLogger(), activities, () => "Clear", () => "Set");

            var input = service.InputIntegerAsync(new IntegerInputConfiguration.Builder { Min = 0, Max = 10, Title = "Floors" }.Build());
            var dialog = Dialog(activities);
            var setButton = dialog.FindViewById<Button>(Resource.Id.dialogSetButton);
            // The first click happens with the field empty. It must report false and leave "-" in
            // the evaluation line, so the task is still pending for the real entry.
            var emptySet = setButton.PerformClick();
            var emptyShows = dialog.FindViewById<TextView>(Resource.Id.numberInputDialogevaluationResultTextView).Text;
            // "3*2" is evaluated as an expression. The result, 6, lies within Min 0 and Max 10, so
            // the second click sets it and completes the task.
            dialog.FindViewById<EditText>(Resource.Id.textInputEditText).Text = "3*2";
            setButton.PerformClick();
            var result = await input;

            Assert.False(emptySet);
            Assert.Equal("-", emptyShows);
            Assert.Equal(6, result.Value.Number);
            Assert.Equal(NumberSource.Keyboard, result.Value.NumberSource);
        }

        [Fact]
        public async Task TheDateTimeDialogReturnsThePickedDayAndTime()
        {
            var activities = new ShownActivity();
            // The stubbed ContainsAsync returns false for every key, so the service finds nothing
            // stored under any key it checks.
            var storage = Stub<IStorageService<string, string>>.Create().Returns("ContainsAsync", Task.FromResult(false));
            var service = new AndroidDateTimeInputService(new RecordingLogger(), activities, new Lazy<IStorageService<string, string>>(() => storage.Object), () => "Clear", () => "Set");

            var input = service.PickDateTimeAsync(new DateTimeInputConfiguration.Builder { InputMode = DateTimeInputMode.DateTime, PresetValue = new DateTime(2026, 3, 14, 8, 0, 0) }.Build());
            var dialog = Dialog(activities);
            var spinner = dialog.FindViewById<DatePicker>(Resource.Id.spinnerDatePicker);
            // The spinner is expected to hold only the date part of the preset: the asserted value
            // drops the 08:00 time.
            var preset = spinner.DateTime;
            spinner.DateTime = new DateTime(2026, 5, 2);
            // Hour and minute are set on the time picker separately. The result must combine them
            // with the spinner's new day, giving that day at 9:30.
            var timePicker = dialog.FindViewById<TimePicker>(Resource.Id.timePicker);
            (timePicker.Hour, timePicker.Minute) = (9, 30);
            dialog.FindViewById<Button>(Resource.Id.dialogSetButton).PerformClick();
            var result = await input;

            Assert.Equal(new DateTime(2026, 3, 14), preset);
            Assert.Equal(new DateTime(2026, 5, 2, 9, 30, 0), result.Value);
        }

        [Fact]
        public async Task TheSignatureDialogGivesTheSignedStrokesAsAnImageOfTheConfiguredSize()
        {
            var activities = new ShownActivity();
            var service = new AndroidSignatureInputService(new RecordingLogger(), activities, () => "Clear", () => "Set");

            var input = service.InputSignatureAsync(new SignatureInputConfiguration.Builder { SignaturePadWidth = 600, SignaturePadHeight = 300, PathWidth = 4 }.Build());
            var dialog = Dialog(activities);
            // The signature pad has no id of its own. It is taken as the first child of the
            // dialog's container layout.
            var pad = (SignaturePadView)((global::Android.Views.ViewGroup)dialog.FindViewById(Resource.Id.dialogContainerLinearLayout)).GetChildAt(0);
            // A single stroke from (10,10) to (200,120) gives the pad some content to export when
            // Set is clicked.
            pad.AddStroke(new System.Drawing.PointF(10, 10), new System.Drawing.PointF(200, 120));
            dialog.FindViewById<Button>(Resource.Id.dialogSetButton).PerformClick();
            var result = await input;

            // The result is encoded image bytes. Decoded, they must have the configured 600 × 300
            // pad size, whatever part of the pad the stroke covers.
            using var image = SKBitmap.Decode(result.Value);
            Assert.Equal((600, 300), (image.Width, image.Height));
        }
    }
}
