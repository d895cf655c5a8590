/*
 * Extends the form service with a Realm-level call that adds a form for a process and form
 * template at a creation date. The rank is optional and null by default.
 */
using System;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Data.RealmDatabase.Model.Form;
using Realms;

namespace Business.Service.Form
{
    using Data.RealmDatabase.Model.Process;

    public interface IFormServiceInternal : IFormService
    {
        RealmForm AddForm(
            Realm realm,
            RealmProcess process,
            RealmFormTemplate formTemplate,
            DateTimeOffset createdDate,
            decimal? rank = default
        );
    }
}
