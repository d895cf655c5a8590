/*
 * Lets the user pick a date, optionally with a time of day, inside the shared input dialog.
 * CreateEmbeddedView inflates a date-only or date-and-time layout, presets the pickers from the
 * configuration and bounds them by its min and max dates. For date-based modes, a toggle switches
 * between a calendar view and a spinner date picker. The chosen style is read from the storage
 * service when the view is built and written back in the background on every switch. GetValue
 * reads the date from whichever picker is visible and adds the time picker's hours and minutes
 * when one is present.
 */
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;
using Common.Contract.Storage;
using Common.Extension;
using Google.Android.Material.Button;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace ApplicationService.Android.View.Dialog
{
    public class DateTimeInputDialogFragment : DataInputBaseDialogFragment<DateTime, DateTimeInputConfiguration>
    {
        #region Copy & Paste Area

        public DateTimeInputDialogFragment(
            IActivityManager activityManager,
            DateTimeInputConfiguration configuration,
            Func<string> clearButtonTitleProvider,
            Func<string> setButtonTitleProvider,
            Lazy<IStorageService<string, string>> lazyStorageService) :
            base(activityManager, configuration, clearButtonTitleProvider, setButtonTitleProvider)
        {
            lazyStorageService.AssertNotNull(nameof(lazyStorageService));
            _lazyStorageService = lazyStorageService;
        }

        #endregion

        /// <summary>
        /// Storage key and the two values stored under it; any stored value other than the calendar
        /// one, or no entry at all, means spinner.
        /// </summary>
        private const string _preferredDatePickerStyleStorageKey = "PreferredDatePickerStyleStorageKey";
        private const string _calendarMode = "calendar";
        private const string _spinnerMode = "spinner";

        private readonly Lazy<IStorageService<string, string>> _lazyStorageService;

        private ViewGroup _calendarViewContainer;
        private CalendarView _calendarView;

        /// <summary>
        /// Mirror of the calendar's selected day, updated by DateChange and whenever the code sets
        /// the calendar, so GetValue can read it as a DateTime.
        /// </summary>
        private DateTime _calendarViewSelectedDate;
        private DatePicker _spinnerDatePicker;
        private TimePicker _timePicker;

        private MaterialButtonToggleGroup _modeButtonToggleGroup;

        /// <summary>
        /// Landscape lays the layout's children side by side and portrait stacks them; nothing
        /// happens when the current layout has no such view.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            var changedOrientation = newConfig.Orientation;

            var linearLayout = View.FindViewById<LinearLayout>(Resource.Id.linearLayout);
            if (linearLayout is not null)
            {
                linearLayout.Orientation = changedOrientation == global::Android.Content.Res.Orientation.Landscape ? global::Android.Widget.Orientation.Horizontal : global::Android.Widget.Orientation.Vertical;
            }
        }

        protected override global::Android.Views.View CreateEmbeddedView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            global::Android.Views.View embeddedView;
            if (Configuration.InputMode == DateTimeInputMode.Date)
            {
                embeddedView = inflater.Inflate(Resource.Layout.date_input_dialog, container, true);
            }
            else
            {
                embeddedView = inflater.Inflate(Resource.Layout.datetime_input_dialog, container, true);
                var linearLayout = embeddedView.FindViewById<LinearLayout>(Resource.Id.linearLayout);
                // Same orientation rule as OnConfigurationChanged, applied once for the
                // orientation at creation time.
                linearLayout.Orientation = Activity.Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Landscape ? global::Android.Widget.Orientation.Horizontal : global::Android.Widget.Orientation.Vertical;
            }

            _calendarViewContainer = embeddedView.FindViewById<RelativeLayout>(Resource.Id.calendarViewContainer);

            _calendarView = embeddedView.FindViewById<CalendarView>(Resource.Id.calendarViewPicker);
            _calendarView.DateChange += OnCalendarViewDateSelected;

            _spinnerDatePicker = embeddedView.FindViewById<DatePicker>(Resource.Id.spinnerDatePicker);

            // The spinner is the default visible picker; the stored preference may switch to the
            // calendar below.
            if (_calendarView is not null && _spinnerDatePicker is not null)
            {
                _calendarViewContainer.Visibility = ViewStates.Gone;
                _spinnerDatePicker.Visibility = ViewStates.Visible;

                // For example, a preset of day D at 14:35 puts both date pickers on day D; the
                // time part goes to the time picker further down.
                var selectedDate = DateTime.Now.Date;
                if (Configuration.PresetValue.HasValue)
                {
                    selectedDate = Configuration.PresetValue.Value.Date;
                }

                // CalendarView takes milliseconds since the Unix epoch, so the DateTime is
                // converted; the spinner is set through its DateTime property.
                _calendarView.Date = (long)selectedDate.ToUnixEpoch().TotalMilliseconds;
                _calendarViewSelectedDate = selectedDate;
                _spinnerDatePicker.DateTime = selectedDate;

                if (Configuration.MinDate.HasValue)
                {
                    // Both pickers get the same millisecond bound, so switching style cannot step
                    // outside the range.
                    long min = (long)Configuration.MinDate.Value.ToUnixEpoch().TotalMilliseconds;
                    _calendarView.MinDate = min;
                    _spinnerDatePicker.MinDate = min;
                }

                if (Configuration.MaxDate.HasValue)
                {
                    long max = (long)Configuration.MaxDate.Value.ToUnixEpoch().TotalMilliseconds;
                    _calendarView.MaxDate = max;
                    _spinnerDatePicker.MaxDate = max;
                }

                _modeButtonToggleGroup = embeddedView.FindViewById<MaterialButtonToggleGroup>(Resource.Id.pickerModeButtonToggleGroup);
                _modeButtonToggleGroup.Visibility = ViewStates.Gone;

                // The toggle is shown only for these three modes; in any other mode it stays
                // hidden and the spinner stays visible.
                if (Configuration.InputMode == DateTimeInputMode.Date ||
                    Configuration.InputMode == DateTimeInputMode.DateTime ||
                    Configuration.InputMode == DateTimeInputMode.DateTimeWithSeconds)
                {
                    _modeButtonToggleGroup.Visibility = ViewStates.Visible;

                    var storageService = _lazyStorageService.Value;

                    bool isCalendarMode = false;
                    // The stored preference is read synchronously by blocking on the async calls,
                    // so the right picker is visible before the view is returned.
                    if (storageService.ContainsAsync(_preferredDatePickerStyleStorageKey).GetAwaiter().GetResult())
                    {
                        isCalendarMode = storageService.RestoreAsync(
                            _preferredDatePickerStyleStorageKey).GetAwaiter().GetResult() == _calendarMode;
                    }

                    if (isCalendarMode)
                    {
                        _calendarViewContainer.Visibility = ViewStates.Visible;
                        _spinnerDatePicker.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _calendarViewContainer.Visibility = ViewStates.Gone;
                        _spinnerDatePicker.Visibility = ViewStates.Visible;
                    }

                    int preferredButtonId = isCalendarMode ? Resource.Id.calendarModeButton : Resource.Id.spinnerModeButton;
                    _modeButtonToggleGroup.Check(preferredButtonId);

                    // Runs on every toggle change. The date is read through GetValue while the
                    // outgoing picker is still visible, stripped of its time, and copied into both
                    // pickers so the incoming one shows the same day.
                    _modeButtonToggleGroup.ButtonChecked += (s, e) =>
                    {
                        // make sure that changing picker mode doesn't reset the current date
                        var currentDate = GetValue().Date;
                        _calendarView.Date = (long)currentDate.Date.ToUnixEpoch().TotalMilliseconds;
                        _calendarViewSelectedDate = currentDate;
                        _spinnerDatePicker.DateTime = currentDate.Date;

                        bool _ = e.P1;

                        // Only the spinner button selects the spinner; any other checked id shows
                        // the calendar.
                        bool pickerAsCalendar = _modeButtonToggleGroup.CheckedButtonId != Resource.Id.spinnerModeButton;

                        if (pickerAsCalendar)
                        {
                            _calendarViewContainer.Visibility = ViewStates.Visible;
                            _spinnerDatePicker.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            _calendarViewContainer.Visibility = ViewStates.Gone;
                            _spinnerDatePicker.Visibility = ViewStates.Visible;
                        }

                        // The new style is saved off the UI thread and not awaited; an existing
                        // entry is removed before the new value is saved.
                        Task.Run(async () =>
                        {
                            if (await storageService.ContainsAsync(_preferredDatePickerStyleStorageKey))
                            {
                                await storageService.RemoveAsync(_preferredDatePickerStyleStorageKey);
                            }

                            string value = pickerAsCalendar ? _calendarMode : _spinnerMode;
                            await storageService.SaveAsync(_preferredDatePickerStyleStorageKey, value);
                        });
                    };
                }
            }

            // May be absent from the inflated layout; then no time is preset and GetValue returns
            // the date at midnight.
            _timePicker = embeddedView.FindViewById<TimePicker>(Resource.Id.timePicker);

            if (_timePicker is not null)
            {
                if (Configuration.PresetValue.HasValue)
                {
                    // Only hours and minutes are copied; for example, a preset at 14:35 sets Hour
                    // 14 and Minute 35.
                    var presetTime = Configuration.PresetValue.Value.TimeOfDay;
                    _timePicker.Hour = presetTime.Hours;
                    _timePicker.Minute = presetTime.Minutes;
                }
            }

            return embeddedView;
        }

        private void OnCalendarViewDateSelected(object sender, CalendarView.DateChangeEventArgs a)
        {
            // CalendarView reports months starting from 0, so Month 0 becomes January (1); the
            // components are read as Gregorian.
            _calendarViewSelectedDate = new DateTime(a.Year, a.Month + 1, a.DayOfMonth, new GregorianCalendar());
        }

        protected override DateTime GetValue()
        {
            DateTime selectedDate;
            // Visibility decides which picker supplies the date, matching the one the user last
            // saw.
            if (_calendarViewContainer.Visibility == ViewStates.Visible)
            {
                selectedDate = _calendarViewSelectedDate;
            }
            else
            {
                selectedDate = _spinnerDatePicker.DateTime.Date;
            }

            if (_timePicker is not null)
            {
                // For example, day D at midnight plus Hour 9 and Minute 30 gives D at 09:30;
                // TimePicker hours run from 0 to 23, so the result stays on day D.
                selectedDate = selectedDate
                    .AddHours(_timePicker.Hour)
                    .AddMinutes(_timePicker.Minute);
            }

            return selectedDate;
        }
    }
}
