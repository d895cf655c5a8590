/*
 * Specialises the external data capture service for issue templates. The only behaviour it adds is
 * the Realm query that selects mapping rows whose IssueTemplateId equals the issue template's Id.
 * Lookup, threading, conversion and error logging all come from the base class.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Context.Project;
using Business.Model.EntityConverter;
using Common.Contract.Logger;
using System.Linq;

namespace Business.Service.ExternalDataCapture
{
    internal class IssueExternalDataCaptureService : BaseExternalDataCaptureService<IIssueTemplate, Data.RealmDatabase.Model.ExternalDataCapture.RealmIssueTemplateExternalDataCaptureTemplate>
    {
        public IssueExternalDataCaptureService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<Data.RealmDatabase.Model.ExternalDataCapture.RealmIssueTemplateExternalDataCaptureTemplate, Contract.Model.ExternalDataCapture.IExternalDataCaptureTemplate> externalDataCaptureTemplateEntityConverter)
            : base(logger, businessContextManager, projectContextProvider, externalDataCaptureTemplateEntityConverter)
        { }

        protected override IQueryable<Data.RealmDatabase.Model.ExternalDataCapture.RealmIssueTemplateExternalDataCaptureTemplate> GetAllExternalDataCaptureTemplates(Realms.Realm realm, IIssueTemplate itemTemplate)
        {
            // Matches on IssueTemplateId alone. An issue template with no mappings yields an empty
            // list, and the query stays lazy until the base class calls ToList on the realm
            // thread.
            return realm.All<Data.RealmDatabase.Model.ExternalDataCapture.RealmIssueTemplateExternalDataCaptureTemplate>()
                .Where(m => m.IssueTemplateId == itemTemplate.Id);
        }
    }
}
