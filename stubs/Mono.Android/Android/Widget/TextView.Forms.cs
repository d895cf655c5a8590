// Stands in for Android.Widget.TextView (the Forms platform's pieces): the ellipsis, auto-size configuration, text
// size unit, typeface, shadow, autofill hints and link settings set are kept; a caller fires an editor action
// (OnEditorAction). Nothing is drawn.
using System;
using Android.Text;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class TextView
    {
        private string[] _autofillHints;

        public TextUtils.TruncateAt Ellipsize { get; set; }

        /// <summary>
        /// The auto-size configuration set (minimum, maximum, step, unit), or null while the text does not size
        /// itself.
        /// </summary>
        public int[] AutoSizeTextConfiguration { get; private set; }

        public void SetAutoSizeTextTypeUniformWithConfiguration(int autoSizeMinTextSize, int autoSizeMaxTextSize, int autoSizeStepGranularity, int unit) =>
            AutoSizeTextConfiguration = new[] { autoSizeMinTextSize, autoSizeMaxTextSize, autoSizeStepGranularity, unit };

        public Android.Graphics.Typeface Typeface { get; set; }

        public Android.Util.ComplexUnitType TextSizeUnit { get; private set; } = Android.Util.ComplexUnitType.Sp;

        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
            TextSizeUnit = unit;
            TextSize = size;
        }

        public Android.Content.Res.ColorStateList TextColors { get; private set; }

        public void SetTextColor(Android.Content.Res.ColorStateList colors)
        {
            TextColors = colors;
            SetTextColor(new Android.Graphics.Color(colors.DefaultColor));
        }

        public void SetText(string text, BufferType type) => SetText(new Java.Lang.String(text), type);

        public void SetLines(int lines)
        {
            SetMinLines(lines);
            SetMaxLines(lines);
        }

        public (float Radius, float Dx, float Dy, Android.Graphics.Color Color) ShadowLayer { get; private set; }

        public void SetShadowLayer(float radius, float dx, float dy, Android.Graphics.Color color) => ShadowLayer = (radius, dx, dy, color);

        public string[] GetAutofillHints() => _autofillHints;

        public void SetAutofillHints(params string[] autofillHints) => _autofillHints = autofillHints;

        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }

        public bool LinksClickable { get; set; } = true;

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public Android.Graphics.Color LinkTextColor { get; private set; }

        public void SetLinkTextColor(Android.Graphics.Color color) => LinkTextColor = color;

        public int TotalPaddingLeft => PaddingLeft;

        public int TotalPaddingTop => PaddingTop;

        public Android.Text.Layout Layout => new Android.Text.Layout(Text.Length);

        /// <summary>
        /// A touch on the text goes to the movement method first, then to the view's Touch handlers.
        /// </summary>
        public override bool DispatchTouchEvent(Android.Views.MotionEvent e) =>
            (MovementMethod != null && TextFormatted is Android.Text.ISpannable spannable && MovementMethod.OnTouchEvent(this, spannable, e))
            || base.DispatchTouchEvent(e);

        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// The keyboard's action key (Done, Search...) pressed on the text view; true when a handler took it.
        /// </summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(true, actionCode, null);
            EditorAction?.Invoke(this, args);
            return EditorAction != null && args.Handled;
        }

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, Android.Views.KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public Android.Views.KeyEvent Event { get; }
        }
    }

    public partial class ImageView
    {
        public Android.Graphics.Color? ColorFilter { get; private set; }

        public void SetColorFilter(Android.Graphics.Color color) => ColorFilter = color;
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }
}
