/*
 * Fills in a missing server received date on pulled sync entities before they are used.
 * NormalizeAsync walks the upsert collections as one sequence, including subcategories, issue
 * template statuses and field templates, and process form templates with their statuses, fields
 * and pages. Each entity whose received date is still default gets its created date if its type
 * name contains "Template", and its synced date otherwise. The first entity found with a received
 * date already set turns normalization off for this instance, and every later call returns the DTO
 * unchanged.
 */
using CoreWebApi.Models.Interface;
using CoreWebApi.Sync;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Implementation.Synchronization.DataNormalizer
{
    public class ReceivedDateSyncDTODataNormalizer : ISyncDTODataNormalizer
    {
        /// <summary>
        /// Starts true and can only go from true to false; once false, this instance never
        /// normalizes again, so it assumes that once pulled data carries received dates, all later
        /// pulls do too.
        /// </summary>
        private bool _shouldNormalize = true;
        // Older Web API data that is synced to this app does not have received date value. This normalizes them by
        // using the synced/created date.
        public Task<SyncPullDTO> NormalizeAsync(SyncPullDTO syncPullDTO)
        {
            if (_shouldNormalize) // Perf optimization to shortcut on the first call. This always returns false on a service restart with a pull.
            {
                SyncPullUpsertDTO syncPullUpsertDTO = syncPullDTO.Upsert;
                // The chained sequence is lazy, so entities are visited in the order listed and
                // breaking out skips the remaining collections; each element is cast to
                // IServerReceivedDate below, so every type listed must implement it or the cast
                // throws.
                foreach (ISyncedEntity syncedEntity in syncPullUpsertDTO.BundleDocuments
                    .Cast<ISyncedEntity>()
                    .Concat(syncPullUpsertDTO.Bundles)
                    .Concat(syncPullUpsertDTO.Categories)
                    .Concat(syncPullUpsertDTO.Categories.SelectMany(c => c.Subcategories))
                    .Concat(syncPullUpsertDTO.ComputationTemplates)
                    .Concat(syncPullUpsertDTO.Dashboards)
                    .Concat(syncPullUpsertDTO.Documents)
                    .Concat(syncPullUpsertDTO.Drawings)
                    .Concat(syncPullUpsertDTO.DrawingSets)
                    .Concat(syncPullUpsertDTO.DrawingTags)
                    .Concat(syncPullUpsertDTO.DrillDowns)
                    .Concat(syncPullUpsertDTO.FormAssignees)
                    .Concat(syncPullUpsertDTO.FormComments)
                    .Concat(syncPullUpsertDTO.FormDataCaptureTemplates)
                    .Concat(syncPullUpsertDTO.FormFieldHistories)
                    .Concat(syncPullUpsertDTO.FormProfiles)
                    .Concat(syncPullUpsertDTO.Forms)
                    .Concat(syncPullUpsertDTO.FormStatusHistories)
                    .Concat(syncPullUpsertDTO.FormSubscribers)
                    .Concat(syncPullUpsertDTO.FormTeamParticipants)
                    .Concat(syncPullUpsertDTO.FormUserParticipants)
                    .Concat(syncPullUpsertDTO.InaccessibleFormPercentageCompletes)
                    .Concat(syncPullUpsertDTO.IssueAssignees)
                    .Concat(syncPullUpsertDTO.IssueComments)
                    .Concat(syncPullUpsertDTO.IssueControllers)
                    .Concat(syncPullUpsertDTO.IssueDataCaptureTemplates)
                    .Concat(syncPullUpsertDTO.IssueFieldHistories)
                    .Concat(syncPullUpsertDTO.IssueProfiles)
                    .Concat(syncPullUpsertDTO.IssueProfileTags)
                    .Concat(syncPullUpsertDTO.Issues)
                    .Concat(syncPullUpsertDTO.IssueStatusHistories)
                    .Concat(syncPullUpsertDTO.IssueSubscribers)
                    .Concat(syncPullUpsertDTO.IssueTeamParticipants)
                    .Concat(syncPullUpsertDTO.IssueTemplates)
                    .Concat(syncPullUpsertDTO.IssueTemplates.SelectMany(t => t.IssueStatuses))
                    .Concat(syncPullUpsertDTO.IssueTemplates.SelectMany(t => t.IssueFieldTemplates))
                    .Concat(syncPullUpsertDTO.IssueUserParticipants)
                    .Concat(syncPullUpsertDTO.Locations)
                    .Concat(syncPullUpsertDTO.LocationTags)
                    .Concat(syncPullUpsertDTO.Presets)
                    .Concat(syncPullUpsertDTO.ProcessControllers)
                    .Concat(syncPullUpsertDTO.Processes)
                    .Concat(syncPullUpsertDTO.ProcessProfiles)
                    .Concat(syncPullUpsertDTO.ProcessProfileTags)
                    .Concat(syncPullUpsertDTO.ProcessTeamParticipants)
                    .Concat(syncPullUpsertDTO.ProcessTemplates)
                    .Concat(syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates))
                    .Concat(syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates).SelectMany(t => t.FormStatuses))
                    .Concat(syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates).SelectMany(t => t.FormFieldTemplates))
                    .Concat(syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates).SelectMany(t => t.FormPageTemplates))
                    .Concat(syncPullUpsertDTO.ProcessUserParticipants)
                    .Concat(syncPullUpsertDTO.Resources)
                    .Concat(syncPullUpsertDTO.TeamProfiles)
                    .Concat(syncPullUpsertDTO.Teams)
                    .Concat(syncPullUpsertDTO.TeamTags)
                    .Concat(syncPullUpsertDTO.TeamUsers)
                    .Concat(syncPullUpsertDTO.Users))
                {
                    // Reassigned for each entity, so it reflects the entity just read: with two
                    // bundle documents that have default dates followed by a bundle with a date
                    // set, both documents are fixed, then the bundle sets it false and ends the
                    // loop. If every collection is empty, the flag stays true.
                    _shouldNormalize = ((IServerReceivedDate)syncedEntity).ReceivedDate == default;
                    if (!_shouldNormalize)
                        break; // No sense in iterating more. Also note, this is perf hack and won't properly set a few types to normalize the first request if no entities exist.
                    // Matches on the runtime type name, so any class whose name contains Template
                    // must implement ICreatedDate, and every other type must implement
                    // IServerSyncedDate.
                    if (syncedEntity.GetType().Name.Contains("Template"))
                        ((IServerReceivedDate)syncedEntity).ReceivedDate = ((ICreatedDate)syncedEntity).CreatedDate;
                    else
                        ((IServerReceivedDate)syncedEntity).ReceivedDate = ((IServerSyncedDate)syncedEntity).SyncedDate;
                }
            }
            // Entities are changed in place, so the result is the same DTO instance that was
            // passed in, wrapped in a completed task.
            return Task.FromResult(syncPullDTO);
        }
    }
}
