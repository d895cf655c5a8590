// Stands in for Android.Widget's TextView, EditText and Button (the Forms platform's pieces): a text view keeps its
// text, its line settings and its auto-size configuration. Nothing is drawn.
using Android.Content;
using Android.Text;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : Android.Views.View
    {
        public TextView(Context context)
            : base(context)
        {
        }

        private ICharSequence _textFormatted;

        public ICharSequence TextFormatted
        {
            get => _textFormatted;
            set => _textFormatted = value;
        }

        public string Text
        {
            get => _textFormatted?.ToString() ?? string.Empty;
            set => _textFormatted = value == null ? null : new Java.Lang.String(value);
        }

        public BufferType TextBufferType { get; private set; } = BufferType.Normal;

        public void SetText(ICharSequence text, BufferType type)
        {
            _textFormatted = text;
            TextBufferType = type;
        }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public int MaxLines { get; private set; } = int.MaxValue;

        public bool IsSingleLine { get; private set; }

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public void SetSingleLine(bool singleLine) => IsSingleLine = singleLine;

        /// <summary>
        /// The auto-size configuration set (minimum, maximum, step, unit), or null while the text does not size
        /// itself.
        /// </summary>
        public int[] AutoSizeTextConfiguration { get; private set; }

        public void SetAutoSizeTextTypeUniformWithConfiguration(int autoSizeMinTextSize, int autoSizeMaxTextSize, int autoSizeStepGranularity, int unit) =>
            AutoSizeTextConfiguration = new[] { autoSizeMinTextSize, autoSizeMaxTextSize, autoSizeStepGranularity, unit };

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
    }

    public partial class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }
    }
}
