// Stands in for Xamarin.CommunityToolkit's ItemTappedEventArgsConverter.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// Gives the tapped item of an ItemTappedEventArgs.
    /// </summary>
    public class ItemTappedEventArgsConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == null ? null : value is ItemTappedEventArgs args ? args.Item : throw new ArgumentException("Value is not an ItemTappedEventArgs", nameof(value));
    }
}
