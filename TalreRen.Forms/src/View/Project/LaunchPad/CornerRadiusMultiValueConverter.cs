/*
 * Chooses a corner radius for a list item from two bound booleans, first-item flag then last-item
 * flag, returning one of four radii set as properties. Bindings that don't supply exactly two
 * booleans get a zero radius.
 */
using System;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Project.LaunchPad
{
    public class CornerRadiusMultiValueConverter: IMultiValueConverter
    {
        public CornerRadius IsFirstItemCornerRadius { get; set; }

        public CornerRadius IsLastItemCornerRadius { get; set; }

        public CornerRadius IsOnlyItemItemCornerRadius { get; set; }

        public CornerRadius IsInBetweenItemItemCornerRadius { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isFirstPhotoItem;
            bool isLastPhotoItem;
            // Any other count or a non-bool value, such as null before bindings resolve, falls
            // through to the zero radius.
            if (values.Length == 2 && values[0] is bool b1 && values[1] is bool b2)
            {
                isFirstPhotoItem = b1;
                isLastPhotoItem = b2;
            }
            else
            {
                return new CornerRadius(0.0);
            }

            // Neither flag set means a middle item; both set means the list holds one item.
            var cornerRadiusToSet = IsInBetweenItemItemCornerRadius;

            if (isFirstPhotoItem && isLastPhotoItem)
            {
                cornerRadiusToSet = IsOnlyItemItemCornerRadius;
            }
            else if (isFirstPhotoItem)
            {
                cornerRadiusToSet = IsFirstItemCornerRadius;
            }
            else if (isLastPhotoItem)
            {
                cornerRadiusToSet = IsLastItemCornerRadius;
            }

            return cornerRadiusToSet;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }

    }
}
