/*
 * Extends the public form field service with a Realm-level call that adds read-only form field
 * histories for a form within a process at a creation date, returning them as a list.
 */
using System;
using System.Collections.Generic;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Process;
using Business.Contract.Service.Form;
using Realms;

namespace Business.Service.Form
{
    public interface IFormFieldServiceInternal : IFormFieldService
    {
        IReadOnlyList<RealmFormFieldHistory> AddReadOnlyFormFieldHistory(
            Realm realm,
            RealmProcess realmProcess,
            RealmForm realmForm,
            DateTimeOffset createdDate
        );
    }
}
