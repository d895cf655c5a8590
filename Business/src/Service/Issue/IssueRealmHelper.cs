/*
 * Collects the distinct issue template codes referenced by issue profiles in a Realm.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Extension;
using Data.RealmDatabase.Model.Issue;
using Realms;

namespace Business.Service.Issue
{
    public class IssueRealmHelper : IIssueRealmHelper
    {
        public ISet<string> GetCodesOfUsableIssueTemplates(Realm realm)
        {
            // Profiles without a code are excluded, and the set collapses codes shared by several
            // profiles.
            return new HashSet<string>(realm
                .Search<RealmIssueProfile>(template => template.IssueTemplateCode != null)
                .Select(t => t.IssueTemplateCode));
        }
    }
}
