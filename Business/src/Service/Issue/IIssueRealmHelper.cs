/*
 * Reads from a Realm the set of codes of the issue templates that are usable.
 */
using System.Collections.Generic;
using Data.RealmDatabase.Model.Issue;
using Realms;

namespace Business.Service.Issue
{
    using Data.RealmDatabase.Model.Issue;

    public interface IIssueRealmHelper
    {
        ISet<string> GetCodesOfUsableIssueTemplates(Realm realm);
    }
}
