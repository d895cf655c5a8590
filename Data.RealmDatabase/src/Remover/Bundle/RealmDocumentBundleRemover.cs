using Data.RealmDatabase.Model.Bundle;

namespace Data.RealmDatabase.Remover.Bundle
{
    /// <summary>
    /// Removes a <see cref="RealmDocumentBundle"/>.
    /// </summary>
    public class RealmDocumentBundleRemover : RealmObjectRemover<RealmDocumentBundle>
    {
    }
}
