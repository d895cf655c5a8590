/*
 * Status labels that pair a title with a color, plus a variant that also carries a font-based
 * icon; both compare their own fields through IEquatable.
 */
using System;
using System.Drawing;
using Presentation.Contract.Icon;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Common
{
    public class StatusLabel: IEquatable<StatusLabel>
    {
        public StatusLabel(string title, Color color)
        {
            Title = title;
            Color = color;
        }

        public string Title { get; }

        public Color Color { get; }

        /// <summary>
        /// Each read builds a new gray label with the localized loading text, so compare it with
        /// Equals rather than by reference.
        /// </summary>
        public static StatusLabel Loading => new StatusLabel(Strings.StatusLabelLoading, Color.Gray);

        public bool Equals(StatusLabel other)
        {
            if (other == null)
            {
                return this == null;
            }
            return this.Title == other.Title && this.Color == other.Color;
        }
    }

    public class StatusLabelWithFontBasedIcon : StatusLabel, IEquatable<StatusLabelWithFontBasedIcon>
    {
        public StatusLabelWithFontBasedIcon(string title, Color color, IFontBasedIcon icon) : base(title, color)
        {
            Icon = icon;
        }

        public IFontBasedIcon Icon { get; }

        public bool Equals(StatusLabelWithFontBasedIcon other)
        {
            if (other == null)
            {
                return this == null;
            }
            // Icon is typed as an interface, so == compares references: two labels are equal only
            // when they share the same icon instance.
            return this.Title == other.Title && this.Color == other.Color && this.Icon == other.Icon;
        }
    }
}
