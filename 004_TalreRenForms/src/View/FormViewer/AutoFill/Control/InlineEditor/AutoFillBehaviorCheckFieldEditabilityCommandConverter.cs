using System;
using System.Globalization;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;

/// <summary>
/// Exposes ShowNotCopiableReasonCommand only for not-copiable behaviors, so copiable fields get a
/// null command.
/// </summary>
public class AutoFillBehaviorCheckFieldEditabilityCommandConverter : ValueConverterExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is INotCopiableFormFieldAutoFillBehavior notCopiableFormFieldAutoFillBehavior)
        {
            return notCopiableFormFieldAutoFillBehavior.ShowNotCopiableReasonCommand;
        }
        
        return null;
    }
    
    /// <summary>
    /// One-way only; writing back through this converter throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
