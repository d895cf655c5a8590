namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// How an auto-fill field takes its value from the source record.
    /// </summary>
    public interface IFormFieldAutoFillBehavior
    {
    }
}
