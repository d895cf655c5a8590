/*
 * Chooses the template for an auto-fill text field: items that report IsMultiLine as true get the
 * multi-line template, and every other item gets the single-line one.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public class MultiLineTextFieldDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate SingleLineTextFieldDataTemplate
    {
        get;
        set;
    }
    
    public DataTemplate MultiLineTextFieldDataTemplate
    {
        get;
        set;
    }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item is IMultiLineTextField
                {
                    IsMultiLine: true
                })
        {
            return MultiLineTextFieldDataTemplate;
        }

        // This also covers null and items that do not implement IMultiLineTextField, and it
        // returns null if this template was never set.
        return SingleLineTextFieldDataTemplate;
    }
}
