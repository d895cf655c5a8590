/*
 * Converts an auto-fill behavior bound in XAML into the command that shows why its field cannot be
 * copied, so a control can bind its command directly to the behavior.
 */
using System;
using System.Globalization;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public class AutoFillBehaviorCheckFieldEditabilityCommandConverter : ValueConverterExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is INotCopiableIssueFieldAutoFillBehavior notCopiableIssueFieldAutoFillBehavior)
        {
            return notCopiableIssueFieldAutoFillBehavior.ShowNotCopiableReasonCommand;
        }
        
        // Null and any value that is not an INotCopiableIssueFieldAutoFillBehavior give no
        // command.
        return null;
    }
    
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only one-way use works; converting back throws.
        throw new NotImplementedException();
    }
}
