// Stands in for Android.Widget's text views (TextView, EditText, Button): the text, hint and text settings set
// on them are kept; setting the text (by code or as a user types) runs the input filters and raises
// TextChanged, as on Android.
using System;
using System.Linq;
using Android.Content;
using Android.Text;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : Android.Views.View
    {
        private ICharSequence _text = new Java.Lang.String(string.Empty);

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        public string Text
        {
            get => _text.ToString();
            set => SetText(new Java.Lang.String(value), BufferType.Normal);
        }

        public ICharSequence TextFormatted
        {
            get => _text;
            set => SetText(value, BufferType.Normal);
        }

        public string Hint { get; set; }

        public Android.Text.Method.IKeyListener KeyListener { get; set; }

        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public int MinLines { get; private set; }

        public int MaxLines { get; private set; } = int.MaxValue;

        public bool IsSingleLine { get; private set; }

        public int CurrentTextColor { get; private set; } = Android.Graphics.Color.Black;

        public float TextSize { get; set; } = 14;

        public Android.Views.GravityFlags Gravity { get; set; }

        public IInputFilter[] GetFilters() => _filters;

        private IInputFilter[] _filters = new IInputFilter[0];

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public virtual void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];

        public void SetText(ICharSequence text, BufferType type)
        {
            text ??= new Java.Lang.String(string.Empty);
            var before = _text.Length();
            foreach (var filter in _filters)
            {
                text = filter.FilterFormatted(text, 0, text.Length(), new SpannableString(_text.ToString()), 0, _text.Length()) ?? text;
            }
            _text = text;
            // No watcher hears of the change before it is made here, while Android calls
            // beforeTextChanged on each watcher before the text is replaced.
            TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before, text.Length()));
            // The BufferType argument is ignored, and AfterTextChanged gets null unless the text
            // is already an IEditable; on Android, a view with text watchers keeps an Editable
            // buffer and always passes it to afterTextChanged.
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(text as IEditable));
        }

        public void SetText(int resid) => Text = Resources.GetString(resid);

        public void SetSingleLine(bool singleLine) => IsSingleLine = singleLine;

        public void SetMinLines(int minLines) => MinLines = minLines;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
        }

        public EditText(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        /// <summary>
        /// The body is empty, so no cursor is kept and an index out of range is not refused, while
        /// Android's EditText moves the cursor and throws IndexOutOfBoundsException for such an
        /// index.
        /// </summary>
        public void SetSelection(int index)
        {
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }

        public Button(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }
    }

    public partial class ImageView : Android.Views.View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;

        public void SetImageResource(int resId) => Drawable = Resources.GetDrawable(resId, null);
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
        }
    }
}
