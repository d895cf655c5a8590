/*
 * Two-value field action, SetValue or ClearValue; SetValue is the default value.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    internal enum FieldAction
    {
        SetValue,
        ClearValue
    }
}
