/*
 * Reads from a Realm the set of codes of the form templates that are usable.
 */
using System.Collections.Generic;
using Data.RealmDatabase.Model.Form;
using Realms;

namespace Business.Service.Form
{
    using Data.RealmDatabase.Model.Process;

    public interface IFormRealmHelper
    {
        ISet<string> GetCodesOfUsableFormTemplates(Realm realm);
    }
}
