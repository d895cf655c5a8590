using Data.RealmDatabase.Model.Document;

namespace Data.RealmDatabase.Remover.Document
{
    /// <summary>
    /// Removes a <see cref="RealmFormDocument"/>.
    /// </summary>
    public class RealmFormDocumentRemover : RealmObjectRemover<RealmFormDocument>
    {
    }
}
