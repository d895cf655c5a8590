// Stands in for Android.Text's ISpannable (text whose spans can be looked up, moved and removed), Selection,
// TextPaint and Layout: a spannable string keeps its spans; nothing is drawn, so a layout has
// one line of one-pixel characters.
using System.Linq;
using Java.Lang;

namespace Android.Text
{
    public partial interface ISpannable : ISpanned
    {
        Object[] GetSpans(int start, int end, Class type);

        int GetSpanStart(Object tag);

        int GetSpanEnd(Object tag);

        void RemoveSpan(Object what);

        void SetSpan(Object what, int start, int end, SpanTypes flags);
    }

    public partial class SpannableString : ISpannable
    {
        /// <summary>
        /// The spans of the type that overlap start..end (touching it counts).
        /// </summary>
        public Object[] GetSpans(int start, int end, Class type) =>
            Spans.Where(span => type.Type.IsInstanceOfType(span.Span) && span.Start <= end && span.End >= start).Select(span => span.Span).ToArray();

        public int GetSpanStart(Object tag) => Spans.Where(span => span.Span == tag).Select(span => span.Start).DefaultIfEmpty(-1).First();

        public int GetSpanEnd(Object tag) => Spans.Where(span => span.Span == tag).Select(span => span.End).DefaultIfEmpty(-1).First();

        public void RemoveSpan(Object what)
        {
            foreach (var span in Spans.Where(span => span.Span == what).ToList())
            {
                Spans.Remove(span);
            }
        }
    }

    public static partial class Selection
    {
        /// <summary>
        /// The selection is not kept: nothing shows it here.
        /// </summary>
        public static void SetSelection(ISpannable text, int start, int stop)
        {
        }
    }

    public partial class TextPaint : Object
    {
        public bool UnderlineText { get; set; }
    }

    public partial class Layout : Object
    {
        private readonly int _length;

        public Layout(int length)
        {
            _length = length;
        }

        public int GetLineForVertical(int vertical) => 0;

        public int GetOffsetForHorizontal(int line, float horiz) => System.Math.Max(0, System.Math.Min(_length, (int)horiz));
    }
}
