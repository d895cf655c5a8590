/*
 * Specialises the external data capture service for form templates. The only behaviour it adds is
 * the Realm query that selects mapping rows whose FormTemplateId equals the form template's Id.
 * Lookup, threading, conversion and error logging all come from the base class.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Context.Project;
using Business.Model.EntityConverter;
using Common.Contract.Logger;
using System.Linq;

namespace Business.Service.ExternalDataCapture
{
    internal class FormExternalDataCaptureService : BaseExternalDataCaptureService<IFormTemplate, Data.RealmDatabase.Model.ExternalDataCapture.RealmFormTemplateExternalDataCaptureTemplate>
    {
        public FormExternalDataCaptureService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<Data.RealmDatabase.Model.ExternalDataCapture.RealmFormTemplateExternalDataCaptureTemplate, Contract.Model.ExternalDataCapture.IExternalDataCaptureTemplate> externalDataCaptureTemplateEntityConverter)
            : base(logger, businessContextManager, projectContextProvider, externalDataCaptureTemplateEntityConverter)
        { }

        protected override IQueryable<Data.RealmDatabase.Model.ExternalDataCapture.RealmFormTemplateExternalDataCaptureTemplate> GetAllExternalDataCaptureTemplates(Realms.Realm realm, IFormTemplate itemTemplate)
        {
            // Matches on FormTemplateId alone. A form template with no mappings yields an empty
            // list, and the query stays lazy until the base class calls ToList on the realm
            // thread.
            return realm.All<Data.RealmDatabase.Model.ExternalDataCapture.RealmFormTemplateExternalDataCaptureTemplate>()
                .Where(m => m.FormTemplateId == itemTemplate.Id);
        }
    }
}
