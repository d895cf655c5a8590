/*
 * Rebuilds the scanning and data-input projection for one user's project. It first reads the issue
 * and form field history rows that pass the filter on the project realm's thread. Each row becomes
 * a projection row, with scan details taken from the row itself or parsed from its Meta JSON. The
 * two lists declared at the top are filled inside the first realm callback and read inside the
 * second, so the read must finish before the write starts. The write then clears both projection
 * tables and inserts the new rows in the projection realm.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Extension.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Context.Project;
using Business.Service.Projection;
using Business.Model.EnumConverter.Common.Field.History.MetaData;
using Business.Model.JsonConverter.Common.Field.History.MetaData;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Projection;
using Newtonsoft.Json;
using Realms;
using Realms.Extensions;

namespace Business.Implementation.Service.Projection.ProjectionBuilder
{
    /// <summary>
    /// Rebuilds the projection of issue and form field history entries that carry scanning or
    /// data-input details. The previous projection is replaced in full on every run.
    /// </summary>
    internal class FieldHistoryScanningProjectionBuilder : IProjectionBuilder
    {
        /// <summary>
        /// Matches the shape of the Meta JSON, whose data-input details sit under a "dataInputInfo"
        /// property.
        /// </summary>
        private class DataInputInfoJsonWrapper
        {
            /// <summary>
            /// Stays null when the Meta JSON has no "dataInputInfo" property, and
            /// ParseMetaDataDataInputInfo then returns null for that row.
            /// </summary>
            public DataInputInfo? DataInputInfo { get; set; }
        }

        /// <summary>
        /// Used only to time the step that writes the projections.
        /// </summary>
        private readonly ILogger                                                _logger;
        /// <summary>
        /// Supplies the per-user, per-project context, which holds both the history realm service
        /// that is read and the projection realm service that is written.
        /// </summary>
        private readonly IProjectContextProvider                                _projectContextProvider;
        /// <summary>
        /// Turns the scanning type parsed from Meta into the stored string, but only when the
        /// history row has no ScanningType of its own.
        /// </summary>
        private readonly IEnumConverter<ScanningType>                           _scanningTypeEnumConverter;
        /// <summary>
        /// Maps an issue history row's DataInputType to the string stored in DataInputTypes.
        /// </summary>
        private readonly IEnumConverter<IssueFieldTemplateContentType>          _issueFieldTemplateContentTypeConverter;
        /// <summary>
        /// The form counterpart of the converter above, used for form history rows.
        /// </summary>
        private readonly IEnumConverter<FormFieldTemplateContentType>           _formFieldTemplateContentTypeConverter;
        /// <summary>
        /// Camel-case names and these converters must produce the same JSON shape as
        /// DataInputInfoJsonWrapper, in both directions. Null values are left out of the output.
        /// </summary>
        private readonly JsonSerializerSettings                                 _jsonSerializerSettings = new JsonSerializerSettings
                                                                                {
                                                                                    ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                                                                                    Converters = new List<JsonConverter>
                                                                                    {
                                                                                        new DataInputTypeEnumConverter().ToJsonConverter(),
                                                                                        new ScanningTypeEnumConverter().ToJsonConverter(),
                                                                                        new DataInputInfoJsonConverter(),
                                                                                        new ScanningInfoJsonConverter()
                                                                                    },
                                                                                    NullValueHandling = NullValueHandling.Ignore
                                                                                };

        /// <summary>
        /// All five dependencies are required; nothing here opens a realm or reads data until
        /// RegenerateProjectProjectionAsync runs.
        /// </summary>
        public FieldHistoryScanningProjectionBuilder(ILogger                                  logger,
                                                     IProjectContextProvider                  projectContextProvider,
                                                     IEnumConverter<ScanningType>             scanningTypeEnumConverter,
                                                     IEnumConverter<IssueFieldTemplateContentType> issueFieldTemplateContentTypeConverter,
                                                     IEnumConverter<FormFieldTemplateContentType>  formFieldTemplateContentTypeConverter)
        {
            // Each argument goes through AssertNotNull before any field is assigned.
            logger.AssertNotNull(nameof(logger));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            scanningTypeEnumConverter.AssertNotNull(nameof(scanningTypeEnumConverter));
            issueFieldTemplateContentTypeConverter.AssertNotNull(nameof(issueFieldTemplateContentTypeConverter));
            formFieldTemplateContentTypeConverter.AssertNotNull(nameof(formFieldTemplateContentTypeConverter));

            // The fields are assigned only after all five checks have run.
            _logger                                       = logger;
            _projectContextProvider                       = projectContextProvider;
            _scanningTypeEnumConverter                    = scanningTypeEnumConverter;
            _issueFieldTemplateContentTypeConverter       = issueFieldTemplateContentTypeConverter;
            _formFieldTemplateContentTypeConverter        = formFieldTemplateContentTypeConverter;
        }

        /// <inheritdoc />
        public async Task RegenerateProjectProjectionAsync(Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            // Projections are collected here while the history realm is open, then written from
            // the projection realm's own thread.
            var issueFiedHistoryProjections = new List<RealmIssueFieldScanningDataInputProjection>();
            // Filled from the same read as the issue list and written in the same transaction.
            var formFiedHistoryProjections  = new List<RealmFormFieldScanningDataInputProjection>();

            // Both realm services used below come from this one context, so the history that is
            // read and the projection that is written belong to the same user and project.
            var projectContext = _projectContextProvider.GetProjectContext(user, project);

            // Each projection takes its history row's Id as its own Id. A history row with Id
            // "abc" therefore yields a projection row with Id "abc", so one history row gives at
            // most one projection row.
            await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Only entries that have a data-input type, a scanning type, scanning info or
                // data-input info in their Meta (as received from the server) are projected.
                // ToList materialises the query before the projection is built in memory, because
                // the Realm query cannot run these converters. The projection keeps the scan's
                // type and hash (and an NFC scan's tag identifier) with the entry's issue, value and
                // dates, as the search reads them.
                var issueFieldDataInputHistories = realm.All<RealmIssueFieldHistory>()
                                                        .Filter("DataInputType != nil OR ScanningType != nil OR ScanningInfoJson != nil OR Meta CONTAINS 'dataInputInfo'")
                                                        .ToList()
                                                        .Select(fieldHistory => new RealmIssueFieldScanningDataInputProjection
                                                        {
                                                            Id                             = fieldHistory.Id,
                                                            IssueFieldHistoryId            = fieldHistory.Id,
                                                            IssueId                        = fieldHistory.IssueId,
                                                            IssueFieldHistoryValue         = fieldHistory.Value,
                                                            CreatedDate                    = fieldHistory.CreatedDate,
                                                            ReceivedDate                   = fieldHistory.ReceivedDate,
                                                            ScanningType                   = fieldHistory.ScanningType ?? ParseMetaDataDataInputInfo(fieldHistory).TryCastOrDefault(dii => dii.TryGetScanningInfo(out var info) ? _scanningTypeEnumConverter.ToString(info.ScanningType) : null),
                                                            ScanningContentHash            = ParseMetaDataDataInputInfo(fieldHistory).TryCastOrDefault(dii => dii.TryGetScanningInfo(out var info) ? info.ContentHash : null),
                                                            Extra                          = ParseMetaDataDataInputInfo(fieldHistory).TryCastOrDefault(dii => dii.TryGetScanningInfo(out var info) && info.Extra is NFCScanningInfoExtra extra ? extra.TagIdentifier : null),
                                                            ScanningInfoJson               = fieldHistory.ScanningInfoJson,
                                                            DataInputTypes                 = _issueFieldTemplateContentTypeConverter.ToString(((IssueFieldTemplateContentType?) fieldHistory.DataInputType).SafeValue()),
                                                            DataInputInfoJson              = fieldHistory.DataInputInfoJson,                                                            
                                                            MetaDataDataInputInfoJson      = ParseMetaDataDataInputInfo(fieldHistory)
                                                                                                    .TryCastOrDefault(dii => $"{{\"dataInputInfo\":{JsonConvert.SerializeObject(dii, _jsonSerializerSettings)}}}")
                                                        });

                // Select is lazy, so AddRange is where the mapping actually runs: Realm properties
                // are read and Meta is parsed while still on this realm's thread. Meta is parsed
                // again for each field that needs it. A row that has its own ScanningType parses
                // Meta three times, and a row without one parses it four times.
                issueFiedHistoryProjections.AddRange(issueFieldDataInputHistories);

                // A form's entries likewise, with the entry's form and process.
                var formFieldDataInputHistory = realm.All<RealmFormFieldHistory>()
                                                         .Filter("DataInputType != nil OR ScanningType != nil OR ScanningInfoJson != nil OR Meta CONTAINS 'dataInputInfo'")
                                                         .ToList()
                                                         .Select(fieldHistory => new RealmFormFieldScanningDataInputProjection
                                                         {
                                                             Id                             = fieldHistory.Id,
                                                             FormFieldHistoryId             = fieldHistory.Id,
                                                             FormId                         = fieldHistory.FormId,
                                                             ProcessId                      = fieldHistory.Form?.ProcessId,
                                                             ScanningType                   = fieldHistory.ScanningType ?? ParseMetaDataDataInputInfo(fieldHistory).TryCastOrDefault(dii => dii.TryGetScanningInfo(out var info) ? _scanningTypeEnumConverter.ToString(info.ScanningType) : null),
                                                             ScanningContentHash            = ParseMetaDataDataInputInfo(fieldHistory).TryCastOrDefault(dii => dii.TryGetScanningInfo(out var info) ? info.ContentHash : null),
                                                             Extra                          = ParseMetaDataDataInputInfo(fieldHistory).TryCastOrDefault(dii => dii.TryGetScanningInfo(out var info) && info.Extra is NFCScanningInfoExtra extra ? extra.TagIdentifier : null),
                                                             ScanningInfoJson               = fieldHistory.ScanningInfoJson,
                                                             DataInputTypes                 = _formFieldTemplateContentTypeConverter.ToString(((FormFieldTemplateContentType?) fieldHistory.DataInputType).SafeValue()),
                                                             DataInputInfoJson              = fieldHistory.DataInputInfoJson,
                                                             MetaDataDataInputInfoJson      = ParseMetaDataDataInputInfo(fieldHistory)
                                                                                                    .TryCastOrDefault(dii => $"{{\"dataInputInfo\":{JsonConvert.SerializeObject(dii, _jsonSerializerSettings)}}}")
                                                         });

                // Running the lazy mapping here also reads ProcessId through the Form relation
                // while the realm is open. A history row without a Form gets a null ProcessId.
                formFiedHistoryProjections.AddRange(formFieldDataInputHistory);
            });

            // Removal and insertion run in one write transaction, so readers never see a
            // half-rebuilt projection. If any add throws, the old rows remain.
            await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // The awaited read above has already filled both lists before this transaction
                // starts.
                realm.Write(() =>
                {
                    // The using scope covers both removals and both inserts, and it ends before
                    // the transaction commits.
                    using (_logger.Time($"Writting projections"))
                    {
                        // The old rows must be cleared first. The new rows reuse history Ids as
                        // primary keys, and plain inserts would hit those same keys if the
                        // previous run's rows were still there.
                        realm.RemoveAll<RealmIssueFieldScanningDataInputProjection>();
                        // Form projections are cleared in full as well. A form history row that no
                        // longer passes the filter leaves no stale row behind.
                        realm.RemoveAll<RealmFormFieldScanningDataInputProjection>();

                        // Passing false means plain inserts. A duplicate primary key throws
                        // instead of updating the existing row.
                        realm.Add(issueFiedHistoryProjections, false);
                        // When both lists are empty, the transaction still commits the removals,
                        // which leaves both projection tables empty.
                        realm.Add(formFiedHistoryProjections, false);
                    }
                });
            });
        }

        /// <summary>
        /// Empty or missing Meta yields null. Meta that is not valid JSON makes the deserializer
        /// throw, which fails the whole rebuild.
        /// </summary>
        private DataInputInfo? ParseMetaDataDataInputInfo(RealmIssueFieldHistory fieldHistory)
        {
            // Only null and the empty string take this early return. Whitespace-only Meta goes on
            // to the deserializer.
            if (string.IsNullOrEmpty(fieldHistory.Meta))
            {
                // With a null result, the mapping keeps the row's own ScanningType, and
                // ScanningContentHash, Extra and MetaDataDataInputInfoJson come from
                // TryCastOrDefault on null.
                return null;
            }

            // A Meta of the JSON literal "null" deserializes to a null wrapper, so this
            // dereference would throw.
            return JsonConvert.DeserializeObject<DataInputInfoJsonWrapper>(fieldHistory.Meta, _jsonSerializerSettings).DataInputInfo;
        }

        /// <summary>
        /// Same steps as the issue overload, applied to form history rows.
        /// </summary>
        private DataInputInfo? ParseMetaDataDataInputInfo(RealmFormFieldHistory fieldHistory)
        {
            // Same early return for null or empty Meta as in the issue overload.
            if (string.IsNullOrEmpty(fieldHistory.Meta))
            {
                // A null result here feeds the same fallbacks in the form mapping.
                return null;
            }

            // Uses the same settings that later serialize the result into
            // MetaDataDataInputInfoJson. So the camel-case names and converters apply in both
            // directions, and the stored JSON has the {"dataInputInfo": ...} wrapper shape.
            return JsonConvert.DeserializeObject<DataInputInfoJsonWrapper>(fieldHistory.Meta, _jsonSerializerSettings).DataInputInfo;
        }
    }
}
