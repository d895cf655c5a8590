/*
 * Lets the user pick a time of day inside the shared input dialog and returns that time on today's
 * date, with the picker preset from the configured value's hours and minutes when one is given.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.DataInput;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace ApplicationService.Android.View.Dialog
{
    public class TimeInputDialogFragment : DataInputBaseDialogFragment<DateTime, DateTimeInputConfiguration>
    {
        #region Copy & Paste Area

        public TimeInputDialogFragment(
            IActivityManager activityManager,
            DateTimeInputConfiguration configuration,
            Func<string> clearButtonTitleProvider,
            Func<string> setButtonTitleProvider)
            : base(activityManager, configuration, clearButtonTitleProvider, setButtonTitleProvider)
        {
        }

        #endregion

        private TimePicker _timePicker;

        protected override global::Android.Views.View CreateEmbeddedView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var embeddedView = inflater.Inflate(Resource.Layout.time_input_dialog, container, true);
            _timePicker = embeddedView.FindViewById<TimePicker>(Resource.Id.timePicker);
            if (Configuration.PresetValue.HasValue)
            {
                TimeSpan presetTime = Configuration.PresetValue.Value.TimeOfDay;
                _timePicker.Hour = presetTime.Hours;
                _timePicker.Minute = presetTime.Minutes;
            }

            return embeddedView;
        }

        protected override DateTime GetValue()
        {
            // The date part is today at the moment Set is tapped, whatever the preset's date was;
            // for example, a preset of day D at 08:15 restores 08:15, and Set returns today at
            // 08:15.
            var currentDate = DateTime.Today;
            currentDate = currentDate.AddHours(_timePicker.Hour);
            return currentDate.AddMinutes(_timePicker.Minute);
        }
    }
}
