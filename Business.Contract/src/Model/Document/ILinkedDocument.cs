namespace Business.Contract.Model.Document
{
    /// <summary>
    /// A document linked from a link field, with its state towards the server.
    /// </summary>
    public interface ILinkedDocument : IDocument
    {
        bool IsSynchronized { get; }

        bool ExistsOnServer { get; }
    }
}
