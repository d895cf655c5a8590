// Stands in for Android.Text: text with spans (the spans set are kept), input filters, input types and the
// text-change event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Java.Lang;

namespace Android.Text
{
    public partial interface ISpanned : ICharSequence
    {
    }

    public partial interface IEditable : ISpanned
    {
    }

    public partial interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public partial class SpannableString : Java.Lang.Object, ISpanned
    {
        protected readonly StringBuilder _text;

        public SpannableString(string text)
        {
            _text = new StringBuilder(text ?? string.Empty);
        }

        /// <summary>
        /// The spans set, with their start, end and flags.
        /// </summary>
        public IList<(Java.Lang.Object Span, int Start, int End, SpanTypes Flags)> Spans { get; } = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public char CharAt(int index) => _text[index];

        public int Length() => _text.Length;

        /// <summary>
        /// Each call adds an entry, with no range check, where Android moves a span already set and
        /// throws for a start or end outside the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end, flags));

        public IEnumerator<char> GetEnumerator() => _text.ToString().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => _text.ToString();
    }

    public partial class SpannableStringBuilder : SpannableString, IEditable
    {
        public SpannableStringBuilder()
            : base(string.Empty)
        {
        }

        public SpannableStringBuilder(string text)
            : base(text)
        {
        }

        public SpannableStringBuilder Append(string text)
        {
            // Spans already set keep their ends here; on Android, a span with an inclusive end at
            // the end of the text grows over the appended text.
            _text.Append(text);
            return this;
        }

        public SpannableStringBuilder Append(ICharSequence text)
        {
            var start = _text.Length;
            _text.Append(text.ToString());
            if (text is SpannableString spannable)
            {
                foreach (var span in spannable.Spans)
                {
                    Spans.Add((span.Span, span.Start + start, span.End + start, span.Flags));
                }
            }
            return this;
        }
    }

    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        InclusiveExclusive = 17,
        InclusiveInclusive = 18
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288,
        TextVariationPassword = 128,
        NumberVariationNormal = 0
    }
}

namespace Android.Text.Style
{
    public partial class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }
    }

    public partial class AbsoluteSizeSpan : Java.Lang.Object
    {
        public AbsoluteSizeSpan(int size, bool dip)
        {
            Size = size;
            Dip = dip;
        }

        public int Size { get; }

        public bool Dip { get; }
    }

    public partial class RelativeSizeSpan : Java.Lang.Object
    {
        public RelativeSizeSpan(float proportion)
        {
            SizeChange = proportion;
        }

        public float SizeChange { get; }
    }
}
