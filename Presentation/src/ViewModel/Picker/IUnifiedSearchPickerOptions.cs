namespace Presentation.ViewModel.Picker
{
    /// <summary>
    /// Configurable options for the unified search field picker.
    /// </summary>
    public interface IUnifiedSearchPickerOptions
    {
        /// <summary>
        /// Title of the form field.
        /// </summary>
        string Title { get; }
    }
}
