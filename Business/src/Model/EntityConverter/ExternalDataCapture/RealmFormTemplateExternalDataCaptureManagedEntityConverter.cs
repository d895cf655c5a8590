/*
 * Closes the external data capture converter over the form template Realm type. It adds no
 * behaviour and only forwards both dependencies to the base constructor.
 */
using Business.Contract.Model.ExternalDataCapture;
using Business.Model.Entity.ExternalDataCapture;
using Common.Contract.Converter;
using Common.Extension;
using EntitySynchronizer.Contract.Synchronizer;
using Newtonsoft.Json;
using Data.RealmDatabase.Model.ExternalDataCapture;

namespace Business.Model.EntityConverter.ExternalDataCapture
{
    internal class RealmFormTemplateExternalDataCaptureManagedEntityConverter
            : BaseExternalDataCaptureManagedEntityConverter<RealmFormTemplateExternalDataCaptureTemplate>
    {
        /// <summary>
        /// Both arguments go straight to the base constructor, which checks the enum converter and
        /// keeps the synchronizer for the base class.
        /// </summary>
        public RealmFormTemplateExternalDataCaptureManagedEntityConverter(
                IEntitySynchronizer<IExternalDataCaptureTemplate> fieldMappinSynchronizer,
                IEnumConverter<SourceType> inputTypeEnumConverter)
            : base (fieldMappinSynchronizer,inputTypeEnumConverter)
        { }
    }
}
