using Data.RealmDatabase.Model.Form;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormComment"/>.
    /// </summary>
    public class RealmFormCommentRemover : RealmObjectRemover<RealmFormComment>
    {
    }
}
