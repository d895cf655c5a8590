namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    /// <summary>
    /// An action that can be enable by the user.
    /// </summary>
    public interface IUserEnabledDocumentAction : IDocumentAction
    {
        /// <summary>
        /// Initial on or off state; when CanUserChangeValue is false this state stays fixed.
        /// </summary>
        bool IsEnabledByDefault { get; }

        bool CanUserChangeValue { get; }
    }
}
