/*
 * Carries every upserted list of a pull as one MessagePack map of fifty-one entries, where each
 * key names one list and each value is written by the list formatter the resolver returns for that
 * list's type. Serialize always writes all fifty-one keys in one fixed order, even for empty
 * lists. Deserialize reads keys in whatever order they arrive and routes each one to the matching
 * property through a switch. Elements inside the lists go through their own formatters, such as
 * SyncProcessTemplateDTOFormatter and the participant formatters when the resolver maps those
 * types to them, so the whole upsert becomes one nested value inside the pull map.
 */
using System.Collections.Generic;
using global::CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Formats the upsert part of a pull as a map keyed by list name. Unknown keys are skipped,
    /// and a list whose key is absent keeps its empty default.
    /// </summary>
    public sealed class SyncPullUpsertDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<SyncPullUpsertDTO>
    {
        /// <summary>
        /// Reached from SyncPullDTOFormatter when the resolver maps SyncPullUpsertDTO here. A null
        /// upsert becomes nil, and Deserialize turns that nil back into null rather than into an
        /// object with empty lists.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, SyncPullUpsertDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // Fetched once and reused for all fifty-one lookups below. GetFormatterWithVerify
            // throws if the resolver has no formatter for a list type, so every list type used
            // here must be resolvable.
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Fifty-one is the exact number of key/value pairs written below. Adding or removing a
            // list means changing this count, the write and the matching case in Deserialize
            // together. A count that is one too low leaves the last pair outside the map, where
            // the caller would read it as the next value.
            writer.WriteMapHeader(51);
            // Each pair is a key string followed by the list. The key text must match the case
            // label in Deserialize character for character; on a mismatch the list falls to the
            // default branch, is skipped, and the property keeps its default.
            writer.Write("Resources");
            formatterResolver.GetFormatterWithVerify<List<SyncResourceDTO>>().Serialize(ref writer, value.Resources, options);
            writer.Write("Users");
            formatterResolver.GetFormatterWithVerify<List<SyncUserDTO>>().Serialize(ref writer, value.Users, options);
            writer.Write("TeamProfiles");
            formatterResolver.GetFormatterWithVerify<List<SyncTeamProfileDTO>>().Serialize(ref writer, value.TeamProfiles, options);
            writer.Write("Teams");
            formatterResolver.GetFormatterWithVerify<List<SyncTeamDTO>>().Serialize(ref writer, value.Teams, options);
            writer.Write("TeamUsers");
            formatterResolver.GetFormatterWithVerify<List<SyncTeamUserDTO>>().Serialize(ref writer, value.TeamUsers, options);
            writer.Write("TeamTags");
            formatterResolver.GetFormatterWithVerify<List<SyncTeamTagDTO>>().Serialize(ref writer, value.TeamTags, options);
            // Writes happen in this fixed order, but Deserialize matches keys by name, so moving a
            // pair here changes only the byte layout, not what this formatter reads back.
            writer.Write("Documents");
            formatterResolver.GetFormatterWithVerify<List<SyncDocumentDTO>>().Serialize(ref writer, value.Documents, options);
            writer.Write("Bundles");
            formatterResolver.GetFormatterWithVerify<List<SyncBundleDTO>>().Serialize(ref writer, value.Bundles, options);
            writer.Write("BundleDocuments");
            formatterResolver.GetFormatterWithVerify<List<SyncBundleDocumentDTO>>().Serialize(ref writer, value.BundleDocuments, options);
            writer.Write("DrawingSets");
            formatterResolver.GetFormatterWithVerify<List<SyncDrawingSetDTO>>().Serialize(ref writer, value.DrawingSets, options);
            // A null list is handed to the list formatter as is, and the library's List formatter
            // writes it as nil. A reader that receives this key then assigns null instead of
            // keeping the empty default.
            writer.Write("Drawings");
            formatterResolver.GetFormatterWithVerify<List<SyncDrawingDTO>>().Serialize(ref writer, value.Drawings, options);
            writer.Write("Locations");
            formatterResolver.GetFormatterWithVerify<List<SyncLocationDTO>>().Serialize(ref writer, value.Locations, options);
            writer.Write("DrillDowns");
            formatterResolver.GetFormatterWithVerify<List<SyncDrillDownDTO>>().Serialize(ref writer, value.DrillDowns, options);
            writer.Write("LocationTags");
            formatterResolver.GetFormatterWithVerify<List<SyncLocationTagDTO>>().Serialize(ref writer, value.LocationTags, options);
            writer.Write("DrawingTags");
            formatterResolver.GetFormatterWithVerify<List<SyncDrawingTagDTO>>().Serialize(ref writer, value.DrawingTags, options);
            writer.Write("Categories");
            formatterResolver.GetFormatterWithVerify<List<SyncCategoryDTO>>().Serialize(ref writer, value.Categories, options);
            writer.Write("Presets");
            formatterResolver.GetFormatterWithVerify<List<SyncPresetDTO>>().Serialize(ref writer, value.Presets, options);
            writer.Write("IssueTemplates");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueTemplateDTO>>().Serialize(ref writer, value.IssueTemplates, options);
            // Each process template in this list goes through the template formatter the resolver
            // returns. That formatter nests the template's form templates and display template
            // inside the element, so this one value can hold several map levels.
            writer.Write("ProcessTemplates");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessTemplateDTO>>().Serialize(ref writer, value.ProcessTemplates, options);
            writer.Write("ComputationTemplates");
            formatterResolver.GetFormatterWithVerify<List<SyncComputationTemplateDTO>>().Serialize(ref writer, value.ComputationTemplates, options);
            writer.Write("FormDataCaptureTemplates");
            formatterResolver.GetFormatterWithVerify<List<SyncDataCaptureTemplateDTO>>().Serialize(ref writer, value.FormDataCaptureTemplates, options);
            // FormDataCaptureTemplates and IssueDataCaptureTemplates share an element type, so
            // only the key tells them apart. Writing one list under the other's key, or swapping
            // their case labels, would decode without error into the wrong property.
            writer.Write("IssueDataCaptureTemplates");
            formatterResolver.GetFormatterWithVerify<List<SyncDataCaptureTemplateDTO>>().Serialize(ref writer, value.IssueDataCaptureTemplates, options);
            // Deserialize keeps accepting a key as long as its case stays, so dropping a pair here
            // alone still lets older payloads that carry it be read.
            writer.Write("IssueProfiles");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueProfileDTO>>().Serialize(ref writer, value.IssueProfiles, options);
            writer.Write("IssueProfileTags");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueProfileTagDTO>>().Serialize(ref writer, value.IssueProfileTags, options);
            writer.Write("ProcessProfiles");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessProfileDTO>>().Serialize(ref writer, value.ProcessProfiles, options);
            writer.Write("ProcessProfileTags");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessProfileTagDTO>>().Serialize(ref writer, value.ProcessProfileTags, options);
            writer.Write("FormProfiles");
            formatterResolver.GetFormatterWithVerify<List<SyncFormProfileDTO>>().Serialize(ref writer, value.FormProfiles, options);
            writer.Write("Issues");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueDTO>>().Serialize(ref writer, value.Issues, options);
            writer.Write("IssueFieldHistories");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueFieldHistoryDTO>>().Serialize(ref writer, value.IssueFieldHistories, options);
            writer.Write("IssueComments");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueCommentDTO>>().Serialize(ref writer, value.IssueComments, options);
            writer.Write("IssueAssignees");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueAssigneeDTO>>().Serialize(ref writer, value.IssueAssignees, options);
            writer.Write("IssueStatusHistories");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueStatusHistoryDTO>>().Serialize(ref writer, value.IssueStatusHistories, options);
            writer.Write("IssueControllers");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueControllerDTO>>().Serialize(ref writer, value.IssueControllers, options);
            writer.Write("IssueSubscribers");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueSubscriberDTO>>().Serialize(ref writer, value.IssueSubscribers, options);
            writer.Write("IssueTeamParticipants");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueTeamParticipantDTO>>().Serialize(ref writer, value.IssueTeamParticipants, options);
            writer.Write("IssueUserParticipants");
            formatterResolver.GetFormatterWithVerify<List<SyncIssueUserParticipantDTO>>().Serialize(ref writer, value.IssueUserParticipants, options);
            writer.Write("Processes");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessDTO>>().Serialize(ref writer, value.Processes, options);
            writer.Write("Forms");
            formatterResolver.GetFormatterWithVerify<List<SyncFormDTO>>().Serialize(ref writer, value.Forms, options);
            writer.Write("FormComments");
            formatterResolver.GetFormatterWithVerify<List<SyncFormCommentDTO>>().Serialize(ref writer, value.FormComments, options);
            writer.Write("FormAssignees");
            formatterResolver.GetFormatterWithVerify<List<SyncFormAssigneeDTO>>().Serialize(ref writer, value.FormAssignees, options);
            writer.Write("FormFieldHistories");
            formatterResolver.GetFormatterWithVerify<List<SyncFormFieldHistoryDTO>>().Serialize(ref writer, value.FormFieldHistories, options);
            writer.Write("FormStatusHistories");
            formatterResolver.GetFormatterWithVerify<List<SyncFormStatusHistoryDTO>>().Serialize(ref writer, value.FormStatusHistories, options);
            writer.Write("ProcessControllers");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessControllerDTO>>().Serialize(ref writer, value.ProcessControllers, options);
            writer.Write("FormSubscribers");
            formatterResolver.GetFormatterWithVerify<List<SyncFormSubscriberDTO>>().Serialize(ref writer, value.FormSubscribers, options);
            // Each participant element adds its own eight key names to the payload, because the
            // participant formatters write maps keyed by property name rather than by position.
            writer.Write("ProcessTeamParticipants");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessTeamParticipantDTO>>().Serialize(ref writer, value.ProcessTeamParticipants, options);
            writer.Write("ProcessUserParticipants");
            formatterResolver.GetFormatterWithVerify<List<SyncProcessUserParticipantDTO>>().Serialize(ref writer, value.ProcessUserParticipants, options);
            writer.Write("FormUserParticipants");
            formatterResolver.GetFormatterWithVerify<List<SyncFormUserParticipantDTO>>().Serialize(ref writer, value.FormUserParticipants, options);
            writer.Write("FormTeamParticipants");
            formatterResolver.GetFormatterWithVerify<List<SyncFormTeamParticipantDTO>>().Serialize(ref writer, value.FormTeamParticipants, options);
            writer.Write("LinkEvents");
            formatterResolver.GetFormatterWithVerify<List<SyncEventDTO>>().Serialize(ref writer, value.LinkEvents, options);
            // Like every key here, this one is written in full for every pull, since the layout is
            // keyed by name rather than by position.
            writer.Write("InaccessibleFormPercentageCompletes");
            formatterResolver.GetFormatterWithVerify<List<SyncPullInaccessibleFormPercentageCompleteDTO>>().Serialize(ref writer, value.InaccessibleFormPercentageCompletes, options);
            // Dashboards is the fifty-first and last pair; the header count above must include any
            // pair added after it.
            writer.Write("Dashboards");
            formatterResolver.GetFormatterWithVerify<List<SyncDashboardDTO>>().Serialize(ref writer, value.Dashboards, options);
        }

        /// <summary>
        /// Accepts any map that uses these key names, not only the fifty-one-pair layout Serialize
        /// writes, because it reads exactly as many pairs as the header announces.
        /// </summary>
        public SyncPullUpsertDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil in place of the map yields null, not an upsert with empty lists, so a pull
            // whose Upsert was nil carries null here.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep counts this map as one level on top of the pull map that holds it and
            // throws past the limit in options.Security. Element formatters that call DepthStep,
            // like the template and participant ones, add further levels beneath it.
            options.Security.DepthStep(ref reader);
            // The same resolver is used for every list read below. It decides the concrete
            // formatters, so changing the options changes how every nested element is decoded.
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // ReadMapHeader throws if the value is not a map, so an upsert encoded as an array is
            // rejected here rather than misread.
            int length = reader.ReadMapHeader();
            var result = new SyncPullUpsertDTO();
            // The loop runs once per announced pair. For a map with Users, Teams and one unknown
            // key, length is 3: Users and Teams are replaced, the third value is skipped, and the
            // other forty-nine lists are left as constructed.
            for (int i = 0; i < length; i++)
            {
                // Keys must be MessagePack strings and are matched exactly, case included;
                // ReadString throws on a key of another type.
                switch (reader.ReadString())
                {
                    // A present key always replaces the property with the formatter's result, even
                    // for an empty or nil list. A key that appears twice is read twice, and the
                    // later list wins.
                    case "Resources":
                        result.Resources = formatterResolver.GetFormatterWithVerify<List<SyncResourceDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Users":
                        result.Users = formatterResolver.GetFormatterWithVerify<List<SyncUserDTO>>().Deserialize(ref reader, options);
                        break;
                    case "TeamProfiles":
                        result.TeamProfiles = formatterResolver.GetFormatterWithVerify<List<SyncTeamProfileDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Teams":
                        result.Teams = formatterResolver.GetFormatterWithVerify<List<SyncTeamDTO>>().Deserialize(ref reader, options);
                        break;
                    case "TeamUsers":
                        result.TeamUsers = formatterResolver.GetFormatterWithVerify<List<SyncTeamUserDTO>>().Deserialize(ref reader, options);
                        break;
                    case "TeamTags":
                        result.TeamTags = formatterResolver.GetFormatterWithVerify<List<SyncTeamTagDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Documents":
                        result.Documents = formatterResolver.GetFormatterWithVerify<List<SyncDocumentDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Bundles":
                        result.Bundles = formatterResolver.GetFormatterWithVerify<List<SyncBundleDTO>>().Deserialize(ref reader, options);
                        break;
                    case "BundleDocuments":
                        result.BundleDocuments = formatterResolver.GetFormatterWithVerify<List<SyncBundleDocumentDTO>>().Deserialize(ref reader, options);
                        break;
                    case "DrawingSets":
                        result.DrawingSets = formatterResolver.GetFormatterWithVerify<List<SyncDrawingSetDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Drawings":
                        result.Drawings = formatterResolver.GetFormatterWithVerify<List<SyncDrawingDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Locations":
                        result.Locations = formatterResolver.GetFormatterWithVerify<List<SyncLocationDTO>>().Deserialize(ref reader, options);
                        break;
                    case "DrillDowns":
                        result.DrillDowns = formatterResolver.GetFormatterWithVerify<List<SyncDrillDownDTO>>().Deserialize(ref reader, options);
                        break;
                    case "LocationTags":
                        result.LocationTags = formatterResolver.GetFormatterWithVerify<List<SyncLocationTagDTO>>().Deserialize(ref reader, options);
                        break;
                    case "DrawingTags":
                        result.DrawingTags = formatterResolver.GetFormatterWithVerify<List<SyncDrawingTagDTO>>().Deserialize(ref reader, options);
                        break;
                    // Subcategories arrive only inside these category elements; this map has no
                    // separate subcategory key.
                    case "Categories":
                        result.Categories = formatterResolver.GetFormatterWithVerify<List<SyncCategoryDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Presets":
                        result.Presets = formatterResolver.GetFormatterWithVerify<List<SyncPresetDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueTemplates":
                        result.IssueTemplates = formatterResolver.GetFormatterWithVerify<List<SyncIssueTemplateDTO>>().Deserialize(ref reader, options);
                        break;
                    // Template elements are decoded by the formatter the resolver holds for
                    // SyncProcessTemplateDTO. When that is SyncProcessTemplateDTOFormatter, a nil
                    // or non-boolean Current or IsPublished makes ReadBoolean throw and aborts the
                    // whole upsert.
                    case "ProcessTemplates":
                        result.ProcessTemplates = formatterResolver.GetFormatterWithVerify<List<SyncProcessTemplateDTO>>().Deserialize(ref reader, options);
                        break;
                    case "ComputationTemplates":
                        result.ComputationTemplates = formatterResolver.GetFormatterWithVerify<List<SyncComputationTemplateDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormDataCaptureTemplates":
                        result.FormDataCaptureTemplates = formatterResolver.GetFormatterWithVerify<List<SyncDataCaptureTemplateDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueDataCaptureTemplates":
                        result.IssueDataCaptureTemplates = formatterResolver.GetFormatterWithVerify<List<SyncDataCaptureTemplateDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueProfiles":
                        result.IssueProfiles = formatterResolver.GetFormatterWithVerify<List<SyncIssueProfileDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueProfileTags":
                        result.IssueProfileTags = formatterResolver.GetFormatterWithVerify<List<SyncIssueProfileTagDTO>>().Deserialize(ref reader, options);
                        break;
                    case "ProcessProfiles":
                        result.ProcessProfiles = formatterResolver.GetFormatterWithVerify<List<SyncProcessProfileDTO>>().Deserialize(ref reader, options);
                        break;
                    case "ProcessProfileTags":
                        result.ProcessProfileTags = formatterResolver.GetFormatterWithVerify<List<SyncProcessProfileTagDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormProfiles":
                        result.FormProfiles = formatterResolver.GetFormatterWithVerify<List<SyncFormProfileDTO>>().Deserialize(ref reader, options);
                        break;
                    // Issues and their related lists are separate keys, so an issue and its
                    // comments or assignees arrive in different lists of the same map; this
                    // formatter does not join them.
                    case "Issues":
                        result.Issues = formatterResolver.GetFormatterWithVerify<List<SyncIssueDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueFieldHistories":
                        result.IssueFieldHistories = formatterResolver.GetFormatterWithVerify<List<SyncIssueFieldHistoryDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueComments":
                        result.IssueComments = formatterResolver.GetFormatterWithVerify<List<SyncIssueCommentDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueAssignees":
                        result.IssueAssignees = formatterResolver.GetFormatterWithVerify<List<SyncIssueAssigneeDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueStatusHistories":
                        result.IssueStatusHistories = formatterResolver.GetFormatterWithVerify<List<SyncIssueStatusHistoryDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueControllers":
                        result.IssueControllers = formatterResolver.GetFormatterWithVerify<List<SyncIssueControllerDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueSubscribers":
                        result.IssueSubscribers = formatterResolver.GetFormatterWithVerify<List<SyncIssueSubscriberDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueTeamParticipants":
                        result.IssueTeamParticipants = formatterResolver.GetFormatterWithVerify<List<SyncIssueTeamParticipantDTO>>().Deserialize(ref reader, options);
                        break;
                    case "IssueUserParticipants":
                        result.IssueUserParticipants = formatterResolver.GetFormatterWithVerify<List<SyncIssueUserParticipantDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Processes":
                        result.Processes = formatterResolver.GetFormatterWithVerify<List<SyncProcessDTO>>().Deserialize(ref reader, options);
                        break;
                    case "Forms":
                        result.Forms = formatterResolver.GetFormatterWithVerify<List<SyncFormDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormComments":
                        result.FormComments = formatterResolver.GetFormatterWithVerify<List<SyncFormCommentDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormAssignees":
                        result.FormAssignees = formatterResolver.GetFormatterWithVerify<List<SyncFormAssigneeDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormFieldHistories":
                        result.FormFieldHistories = formatterResolver.GetFormatterWithVerify<List<SyncFormFieldHistoryDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormStatusHistories":
                        result.FormStatusHistories = formatterResolver.GetFormatterWithVerify<List<SyncFormStatusHistoryDTO>>().Deserialize(ref reader, options);
                        break;
                    case "ProcessControllers":
                        result.ProcessControllers = formatterResolver.GetFormatterWithVerify<List<SyncProcessControllerDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormSubscribers":
                        result.FormSubscribers = formatterResolver.GetFormatterWithVerify<List<SyncFormSubscriberDTO>>().Deserialize(ref reader, options);
                        break;
                    // Elements here are read by the process team participant formatter when the
                    // resolver maps that type to it. Unknown keys inside each element are skipped
                    // there, just as unknown list keys are skipped here.
                    case "ProcessTeamParticipants":
                        result.ProcessTeamParticipants = formatterResolver.GetFormatterWithVerify<List<SyncProcessTeamParticipantDTO>>().Deserialize(ref reader, options);
                        break;
                    case "ProcessUserParticipants":
                        result.ProcessUserParticipants = formatterResolver.GetFormatterWithVerify<List<SyncProcessUserParticipantDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormUserParticipants":
                        // FormUserParticipants comes before FormTeamParticipants, the reverse of
                        // the process participant pairs; neither method relies on that order.
                        result.FormUserParticipants = formatterResolver.GetFormatterWithVerify<List<SyncFormUserParticipantDTO>>().Deserialize(ref reader, options);
                        break;
                    case "FormTeamParticipants":
                        result.FormTeamParticipants = formatterResolver.GetFormatterWithVerify<List<SyncFormTeamParticipantDTO>>().Deserialize(ref reader, options);
                        break;
                    case "LinkEvents":
                        result.LinkEvents = formatterResolver.GetFormatterWithVerify<List<SyncEventDTO>>().Deserialize(ref reader, options);
                        break;
                    case "InaccessibleFormPercentageCompletes":
                        result.InaccessibleFormPercentageCompletes = formatterResolver.GetFormatterWithVerify<List<SyncPullInaccessibleFormPercentageCompleteDTO>>().Deserialize(ref reader, options);
                        break;
                    // Dashboards is the last case only by position; the switch compares the whole
                    // key, so its place among the cases has no effect on matching.
                    case "Dashboards":
                        result.Dashboards = formatterResolver.GetFormatterWithVerify<List<SyncDashboardDTO>>().Deserialize(ref reader, options);
                        break;
                    default:
                        // Skip consumes the whole value of an unrecognised key, including any
                        // nested lists or maps, so the next ReadString lands on the following key.
                        reader.Skip();
                        break;
                }
            }

            // Brings the depth back to the pull map's level by balancing DepthStep, so the Remove
            // part, read next by the pull formatter, starts from the same depth.
            reader.Depth--;
            return result;
        }
    }
}
