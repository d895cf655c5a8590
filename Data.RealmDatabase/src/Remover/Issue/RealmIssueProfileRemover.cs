/*
 * Removes the tags of an issue profile along with it. RemoveOwned hands the inherited helper the
 * injected tag remover, a filter that keeps only tags whose IssueProfile is this record, and the
 * removal type, so tags of other profiles stay.
 */
using Data.RealmDatabase.Model.Issue;
using Realms;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueProfile"/> with what it owns.
    /// </summary>
    public class RealmIssueProfileRemover : RealmObjectRemover<RealmIssueProfile>
    {
        private readonly IRealmObjectRemover<RealmIssueProfileTag> _issueProfileTagRemover;

        public RealmIssueProfileRemover(IRealmObjectRemover<RealmIssueProfileTag> issueProfileTagRemover)
        {
            _issueProfileTagRemover = issueProfileTagRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmIssueProfile record, RemovalType removalType)
        {
            RemoveOwned(realm, _issueProfileTagRemover, t => t.IssueProfile == record, removalType);
        }
    }
}
