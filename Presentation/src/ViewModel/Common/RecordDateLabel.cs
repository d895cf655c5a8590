/*
 * Immutable label holding a record's date text, its tooltip and a synchronized flag, compared
 * field by field through IEquatable.
 */
using System;

namespace Presentation.ViewModel.Common
{
    public class RecordDateLabel: IEquatable<RecordDateLabel>
    {
        public string Date { get; }
        public string Tooltip { get; }
        public bool IsSynchronized { get; }

        public RecordDateLabel(string date, string tooltip, bool isSynchronized)
        {
            Date = date;
            Tooltip = tooltip;
            IsSynchronized = isSynchronized;
        }

        public bool Equals(RecordDateLabel other)
        {
            if (other == null)
            {
                return this == null;
            }
            // Strings compare by value here, so labels built from equal text are equal even when
            // they hold different string instances.
            return this.Date == other.Date && this.Tooltip == other.Tooltip && this.IsSynchronized == other.IsSynchronized;
        }
    }
}
