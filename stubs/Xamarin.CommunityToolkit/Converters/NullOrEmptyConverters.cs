// Stands in for Xamarin.CommunityToolkit's IsNullOrEmptyConverter, IsNotNullOrEmptyConverter,
// ListIsNullOrEmptyConverter and ListIsNotNullOrEmptyConverter.
using System;
using System.Collections;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// True for null and for a string that is empty or white space.
    /// </summary>
    public class IsNullOrEmptyConverter : BaseConverterOneWay
    {
        internal static bool IsNullOrEmpty(object value) => value == null || value is string s && string.IsNullOrWhiteSpace(s);

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            IsNullOrEmpty(value);
    }

    /// <summary>
    /// False for null and for a string that is empty or white space.
    /// </summary>
    public class IsNotNullOrEmptyConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !IsNullOrEmptyConverter.IsNullOrEmpty(value);
    }

    /// <summary>
    /// True for null and for a sequence with no items.
    /// </summary>
    public class ListIsNullOrEmptyConverter : BaseConverterOneWay
    {
        internal static bool IsNullOrEmpty(object value)
        {
            if (value == null)
            {
                return true;
            }

            if (value is not IEnumerable enumerable)
            {
                throw new ArgumentException("Value is not a sequence", nameof(value));
            }

            return !enumerable.GetEnumerator().MoveNext();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            IsNullOrEmpty(value);
    }

    /// <summary>
    /// False for null and for a sequence with no items.
    /// </summary>
    public class ListIsNotNullOrEmptyConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !ListIsNullOrEmptyConverter.IsNullOrEmpty(value);
    }
}
