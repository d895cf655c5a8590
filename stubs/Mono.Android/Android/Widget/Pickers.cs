// Stands in for Android.Widget's date and time pickers (DatePicker, TimePicker, CalendarView): each keeps the value
// set on it (a caller picks by setting it) and its bounds; CalendarView tells its date changes.
using System;
using Android.Content;

namespace Android.Widget
{
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context)
            : base(context)
        {
        }

        public DateTime DateTime { get; set; } = DateTime.Today;

        public long MinDate { get; set; }

        public long MaxDate { get; set; }
    }

    public partial class TimePicker : FrameLayout
    {
        public TimePicker(Context context)
            : base(context)
        {
        }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView)
        {
        }
    }

    public partial class CalendarView : FrameLayout
    {
        private long _date = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public CalendarView(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The selected day, in milliseconds since 1970; setting it does not raise DateChange, as on Android.
        /// </summary>
        public long Date
        {
            get => _date;
            set => _date = value;
        }

        public long MinDate { get; set; }

        public long MaxDate { get; set; }

        public event EventHandler<DateChangeEventArgs> DateChange;

        /// <summary>
        /// A user picking a day (month from 0, as Android counts).
        /// </summary>
        public void PickDate(int year, int month, int dayOfMonth)
        {
            _date = new DateTimeOffset(year, month + 1, dayOfMonth, 0, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
            DateChange?.Invoke(this, new DateChangeEventArgs(this, year, month, dayOfMonth));
        }

        public partial class DateChangeEventArgs : EventArgs
        {
            public DateChangeEventArgs(CalendarView view, int year, int month, int dayOfMonth)
            {
                View = view;
                Year = year;
                Month = month;
                DayOfMonth = dayOfMonth;
            }

            public CalendarView View { get; }

            public int Year { get; }

            public int Month { get; }

            public int DayOfMonth { get; }
        }
    }
}

namespace Java.Lang
{
    public sealed partial class Boolean : Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public static implicit operator Boolean(bool value) => new Boolean(value);

        public override string ToString() => Value ? "true" : "false";
    }
}
