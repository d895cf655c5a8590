/*
 * Rebuilds the table of link references between items from the link-field history of issues and
 * forms. In the project Realm it keeps one history entry of type Link with non-empty meta for each
 * item and field template. It parses that entry's JSON meta and emits one projection row per
 * linked issue or process id. After this scan completes, it switches to the projection Realm,
 * deletes all existing rows and inserts the new set in one write. Entries whose meta fails to
 * parse are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Service.Projection;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Query;
using Newtonsoft.Json;
using Realms;
using ItemType = Business.Contract.Model.ItemType;

namespace Business.Implementation.Service.Projection.ProjectionBuilder
{
    internal class LinkReferenceProjectionBuilder : IProjectionBuilder
    {
        private readonly ILogger _logger;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// Converters turn enum values into the strings stored in Realm, used both in query filters
        /// and in the projection rows.
        /// </summary>
        private readonly IEnumConverter<ItemType> _itemTypeConverter;
        private readonly IEnumConverter<IssueFieldTemplateContentType> _issueFieldTemplateContentTypeConverter;
        private readonly IEnumConverter<FormFieldTemplateContentType> _formFieldTemplateContentTypeConverter;

        public LinkReferenceProjectionBuilder(
            ILogger logger,
            IProjectContextProvider projectContextProvider,
            IEnumConverter<ItemType> itemTypeConverter,
            IEnumConverter<IssueFieldTemplateContentType> issueFieldTemplateContentTypeConverter,
            IEnumConverter<FormFieldTemplateContentType> formFieldTemplateContentTypeConverter)
        {
            logger.AssertNotNull(nameof(logger));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            itemTypeConverter.AssertNotNull(nameof(itemTypeConverter));
            issueFieldTemplateContentTypeConverter.AssertNotNull(nameof(issueFieldTemplateContentTypeConverter));
            formFieldTemplateContentTypeConverter.AssertNotNull(nameof(formFieldTemplateContentTypeConverter));

            _logger = logger;
            _projectContextProvider = projectContextProvider;
            _itemTypeConverter = itemTypeConverter;
            _issueFieldTemplateContentTypeConverter = issueFieldTemplateContentTypeConverter;
            _formFieldTemplateContentTypeConverter = formFieldTemplateContentTypeConverter;
        }

        /// <summary>
        /// The two realm calls run strictly in order: the list filled by the first callback is only
        /// written by the second, after the first awaited call returns.
        /// </summary>
        public async Task RegenerateProjectProjectionAsync(IUser user, IProject project)
        {
            var realmLinkReferenceProjections = new List<RealmLinkReferenceProjection>();

            var projectContext = _projectContextProvider.GetProjectContext(user, project);

            await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Item types are stored as converted strings; issues and processes serve as link
                // targets, while issues and forms appear as parents.
                var linkIssueItemType = _itemTypeConverter.ToString(ItemType.Issue);
                var linkProcessItemType = _itemTypeConverter.ToString(ItemType.Process);
                var compatibleFormReferenceParentItemType = _itemTypeConverter.ToString(ItemType.Form);

                // Traverse issue field history with the type of "Reference".

                using (_logger.Time("Issue field history: Build scanning projection"))
                {
                    // The Link content type in its stored string form, compared against each
                    // history entry's template field type.
                    var compatibleContentType = _issueFieldTemplateContentTypeConverter.ToString(IssueFieldTemplateContentType.Link);

                    // Entries are filtered in the query, loaded into memory, grouped by issue and
                    // then by field template, and one entry per pair is kept: an unreceived one if
                    // any, else the latest received, with ties broken by latest creation. For
                    // example, entries received at 09:00 and 10:00 plus one not yet received yield
                    // the unreceived one. The filter runs first, so only entries with non-empty
                    // meta compete.
                    var dataForScanning = new ExtendedRealmQuery<RealmIssueFieldHistory>(realm)
                        .Where(h => compatibleContentType == h.IssueFieldTemplate.FieldType && h.Meta != null && h.Meta != "{}")
                        .ToList()
                        .GroupBy(h => h.IssueId)
                        .SelectMany(g => g
                            .GroupBy(x => x.IssueFieldTemplateId)
                            .Select(h => h.OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.CreatedDate).FirstOrDefault())
                            .ToList());

                    foreach (var fieldHistory in dataForScanning)
                    {
                        // A failure on one entry is logged and skips only that entry's rows; the
                        // scan continues with the next entry.
                        try
                        {
                            var linkInfo = ParseMetaDataLinkInfo(fieldHistory);

                            // A key absent from the JSON leaves its list null, which is read here
                            // as no links.
                            foreach (var linkedIssueId in linkInfo.LinkedIssueIds ?? Enumerable.Empty<string>())
                            {
                                // One row per linked id: meta
                                // {"issueIds":["a","b"],"processIds":["p"]} gives two
                                // issue-to-issue rows here and one issue-to-process row below, all
                                // sharing the entry's dates.
                                realmLinkReferenceProjections.Add(new RealmLinkReferenceProjection
                                {
                                    ParentItemType = linkIssueItemType,
                                    ParentFieldTemplateId = fieldHistory.IssueFieldTemplateId,
                                    ParentItemId = fieldHistory.IssueId,
                                    LinkedItemType = linkIssueItemType,
                                    LinkedItemId = linkedIssueId,
                                    ReferenceReceivedDate = fieldHistory.ReceivedDate,
                                    ReferenceCreatedDate = fieldHistory.CreatedDate
                                });
                            }

                            foreach (var linkedProcessId in linkInfo.LinkedProcessIds ?? Enumerable.Empty<string>())
                            {
                                realmLinkReferenceProjections.Add(new RealmLinkReferenceProjection
                                {
                                    ParentItemType = linkIssueItemType,
                                    ParentFieldTemplateId = fieldHistory.IssueFieldTemplateId,
                                    ParentItemId = fieldHistory.IssueId,
                                    LinkedItemType = linkProcessItemType,
                                    LinkedItemId = linkedProcessId,
                                    ReferenceReceivedDate = fieldHistory.ReceivedDate,
                                    ReferenceCreatedDate = fieldHistory.CreatedDate
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.Error(e);
                        }
                    }
                }

                // Traverse form field history with the type of "Reference".

                using (_logger.Time("Form field history: Build scanning projection"))
                {
                    var compatibleContentType = _formFieldTemplateContentTypeConverter.ToString(FormFieldTemplateContentType.Link);

                    // Same selection as for issues, grouped by form and form field template; this
                    // list is materialized, whereas the issue sequence is evaluated lazily by its
                    // loop.
                    var dataForScanning = new ExtendedRealmQuery<RealmFormFieldHistory>(realm)
                        .Where(h => compatibleContentType == h.FormFieldTemplate.FieldType && h.Meta != null && h.Meta != "{}")
                        .ToList()
                        .GroupBy(h => h.FormId)
                        .SelectMany(g => g
                            .GroupBy(x => x.FormFieldTemplateId)
                            .Select(h => h.OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.CreatedDate).FirstOrDefault())
                            .ToList())
                        .ToList();

                    foreach (var fieldHistory in dataForScanning)
                    {
                        try
                        {
                            var linkInfo = ParseMetaDataLinkInfo(fieldHistory);

                            foreach (var linkedIssueId in linkInfo.LinkedIssueIds ?? Enumerable.Empty<string>())
                            {
                                // Form parents carry the Form item type string, while link targets
                                // use the same issue and process type strings as above.
                                realmLinkReferenceProjections.Add(new RealmLinkReferenceProjection
                                {
                                    ParentItemType = compatibleFormReferenceParentItemType,
                                    ParentFieldTemplateId = fieldHistory.FormFieldTemplateId,
                                    ParentItemId = fieldHistory.FormId,
                                    LinkedItemType = linkIssueItemType,
                                    LinkedItemId = linkedIssueId,
                                    ReferenceReceivedDate = fieldHistory.ReceivedDate,
                                    ReferenceCreatedDate = fieldHistory.CreatedDate
                                });
                            }

                            foreach (var linkedProcessId in linkInfo.LinkedProcessIds ?? Enumerable.Empty<string>())
                            {
                                realmLinkReferenceProjections.Add(new RealmLinkReferenceProjection
                                {
                                    ParentItemType = compatibleFormReferenceParentItemType,
                                    ParentFieldTemplateId = fieldHistory.FormFieldTemplateId,
                                    ParentItemId = fieldHistory.FormId,
                                    LinkedItemType = linkProcessItemType,
                                    LinkedItemId = linkedProcessId,
                                    ReferenceReceivedDate = fieldHistory.ReceivedDate,
                                    ReferenceCreatedDate = fieldHistory.CreatedDate
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.Error(e);
                        }
                    }
                }
            });

            // Writes happen in the separate projection Realm, once the scan above has finished.
            await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Removal and insertion run inside one write transaction, so they commit together.
                realm.Write(() =>
                {
                    using (_logger.Time("Writting projections"))
                    {
                        // Every existing row is deleted, so the new list is the complete
                        // projection rather than a delta; an empty scan leaves the table empty.
                        realm.RemoveAll<RealmLinkReferenceProjection>();
                        // Passing false inserts plainly instead of updating by primary key; the
                        // table was just cleared in this same transaction.
                        realm.Add(realmLinkReferenceProjections, false);
                    }
                });
            });
        }

        /// <summary>
        /// Returns null for null or empty meta, otherwise deserializes it with Newtonsoft.Json,
        /// which throws on malformed JSON; that exception is caught by the scan loop.
        /// </summary>
        private LinkFieldJsonWrapper ParseMetaDataLinkInfo(RealmIssueFieldHistory fieldHistory)
        {
            if (string.IsNullOrEmpty(fieldHistory.Meta))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<LinkFieldJsonWrapper>(fieldHistory.Meta);
        }

        /// <summary>
        /// Mirror of the issue overload for form history entries, which are a separate Realm type.
        /// </summary>
        private LinkFieldJsonWrapper ParseMetaDataLinkInfo(RealmFormFieldHistory fieldHistory)
        {
            if (string.IsNullOrEmpty(fieldHistory.Meta))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<LinkFieldJsonWrapper>(fieldHistory.Meta);
        }

        /// <summary>
        /// Expected meta shape: an object with optional issueIds and processIds arrays of id
        /// strings; other keys are ignored during deserialization.
        /// </summary>
        private class LinkFieldJsonWrapper
        {
            [JsonProperty("issueIds")]
            public List<string> LinkedIssueIds { get; set; }

            [JsonProperty("processIds")]
            public List<string> LinkedProcessIds { get; set; }
        }
    }
}
