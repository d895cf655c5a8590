/*
 * Closes the external data capture converter over the issue template Realm type and forwards both
 * dependencies to the base constructor unchanged.
 */
using Business.Contract.Model.ExternalDataCapture;
using Common.Contract.Converter;
using EntitySynchronizer.Contract.Synchronizer;
using Newtonsoft.Json;
using Data.RealmDatabase.Model.ExternalDataCapture;

namespace Business.Model.EntityConverter.ExternalDataCapture
{
    internal class RealmIssueTemplateExternalDataCaptureManagedEntityConverter : BaseExternalDataCaptureManagedEntityConverter<RealmIssueTemplateExternalDataCaptureTemplate>
    {
        public RealmIssueTemplateExternalDataCaptureManagedEntityConverter(
                IEntitySynchronizer<IExternalDataCaptureTemplate> fieldMappinSynchronizer,
                IEnumConverter<SourceType> inputTypeEnumConverter)
            : base (fieldMappinSynchronizer, inputTypeEnumConverter)
        { }
    }
}
