/*
 * Selects one of several bound values by index. The first multi-binding value is the index, and
 * the remaining values are the candidates, so index 0 picks the second binding. HandlingStrategy
 * decides what an index outside the candidates produces.
 */
using System;
using System.Globalization;
using TalreRen.Toolkit.XF.Enums;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class BindingSelectorConverter : MultiValueConverterExtension, IMultiValueConverter
    {
        //Gets or sets how to handle the scenario where index is greater than items available 
        public OutOfBoundHanldingStrategy HandlingStrategy { get; set; } = OutOfBoundHanldingStrategy.ReturnNull;

        public object? Convert(object?[] values, Type targetType, object? parameter, CultureInfo? culture)
        {
            // An empty array ends here, and so does a first value whose text isn't a whole number.
            // The index is parsed from ToString, so the string "2" and the int 2 behave alike.
            if (values.Length == 0 || !long.TryParse(values.GetValue(0)?.ToString(), out var index))
            {
                throw new Exception("First binding value should be the index selector binding");
            }

            // Valid indices run from 0 to values.Length - 2. With four values, meaning the index
            // plus three candidates, only 0, 1 and 2 pass.
            if (index < 0 || index >= values.Length - 1)
            {
                switch (HandlingStrategy)
                {
                    case OutOfBoundHanldingStrategy.ThrowException:
                        throw new ArgumentOutOfRangeException(nameof(index), "Index was out of range");
                    case OutOfBoundHanldingStrategy.ReturnNull:
                        return null;
                    case OutOfBoundHanldingStrategy.ReturnFirstOrDefault:
                        return values.Length > 1 ? values.GetValue(1) : null;
                }
            }

            // Adds one to skip the index slot: index 1 with values ["1", a, b] returns b.
            return values.GetValue(index + 1);
        }

        public object?[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
