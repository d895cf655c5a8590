/*
 * Converts an auto-fill behavior bound in XAML into its command for switching whether the field
 * keeps its original value, so a control can bind its command to the behavior.
 */
using System;
using System.Globalization;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public class AutoFillBehaviorSwitchValueCommandConverter : ValueConverterExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ICopiableIssueFieldAutoFillBehavior copiableIssueFieldAutoFillBehavior)
        {
            return copiableIssueFieldAutoFillBehavior.SetKeepOriginalValueCommand;
        }
        
        // Null and anything that is not a copiable behavior give no command.
        return null;
    }
    
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Converting back throws, so only one-way bindings work.
        throw new NotImplementedException();
    }
}
