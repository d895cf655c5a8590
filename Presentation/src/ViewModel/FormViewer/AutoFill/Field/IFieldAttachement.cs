namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// What an auto-fill editor attaches to a field view model for drawing it.
    /// </summary>
    public interface IFieldAttachement
    {
    }
}
