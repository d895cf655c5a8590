namespace Presentation.Contract.Service.AuthenticatedOperation
{
    /// <summary>
    /// Base context of an operation that may need authentication.
    /// </summary>
    public interface IOperationContext
    {
    }
}
