/*
 * Collects the distinct, non-null form template codes stored on form profile records in the given
 * Realm database and returns them as a set.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Extension;
using Realms;

namespace Business.Service.Form
{
    public class FormRealmHelper : IFormRealmHelper
    {
        public ISet<string> GetCodesOfUsableFormTemplates(Realm realm)
        {
            return new HashSet<string>(realm.Search<Data.RealmDatabase.Model.Form.RealmFormProfile>(template => template.FormTemplateCode != null).Select(t => t.FormTemplateCode));
        }
    }
}
