/*
 * Maps a fixed set of types from the CoreWebApi.Sync namespace, plus some List and ICollection
 * types of them and of string, to MessagePack formatter instances. A static constructor fills a
 * table from Type to int once. GetFormatter looks the requested type up in that table, then
 * switches on the int to build the matching formatter, and returns null for any type the table
 * lacks. The table and the switch share only these integer keys, so each key in the table must
 * name the same type as the case with that number. Nothing is cached here: each successful call
 * builds a new formatter object.
 */
using System;
using MessagePack;

namespace MessagePack.Resolvers
{
    using System;
    using MessagePack;

    /// <summary>
    /// Static and internal, so it holds no per-instance state. Its only shared state is the lookup
    /// table, which is written once in the static constructor and after that only read by
    /// GetFormatter. The result is typed object, so a caller has to cast it to the formatter type
    /// it expects for the type it asked about.
    /// </summary>
    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Keys are exact Type objects, so a lookup succeeds only for the very type listed. A
        /// subclass of List&lt;T&gt;, an IList&lt;T&gt;, or a List whose element type appears here
        /// only as a single type is not found. The int values 0..133 carry no meaning of their own;
        /// they only select the case in GetFormatter.
        /// </summary>
        private static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        /// <summary>
        /// The runtime runs this constructor once, before the first access to a static member, so
        /// GetFormatter never sees a missing or half-filled table. If the constructor throws, for
        /// example because a type was listed twice, the class cannot be used: every later call to
        /// GetFormatter fails with TypeInitializationException instead of returning null.
        /// </summary>
        static GeneratedResolverGetFormatterHelper()
        {
            // The capacity of 134 equals the number of entries, so the dictionary is sized once
            // and does not grow while it is filled; more entries would still work, only with a
            // resize. The collection initializer calls Add for each pair, and Add throws
            // ArgumentException on a repeated key, so each Type may appear only once. The entries
            // form three groups: keys 0..5 are six ICollection<T> types, 6..61 are fifty-six
            // List<T> types, and 62..133 are seventy-two single types. To add a type, give it the
            // next free number here and add a case with that same number below.
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(134)
            {
                {typeof(global::System.Collections.Generic.ICollection<CoreWebApi.Sync.SyncFormFieldTemplateDTO>), 0 },
                {typeof(global::System.Collections.Generic.ICollection<CoreWebApi.Sync.SyncFormPageTemplateDTO>), 1 },
                {typeof(global::System.Collections.Generic.ICollection<CoreWebApi.Sync.SyncFormStatusDTO>), 2 },
                {typeof(global::System.Collections.Generic.ICollection<CoreWebApi.Sync.SyncFormTemplateDTO>), 3 },
                {typeof(global::System.Collections.Generic.ICollection<CoreWebApi.Sync.SyncSubcategoryDTO>), 4 },
                {typeof(global::System.Collections.Generic.ICollection<string>), 5 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncBundleDocumentDTO>), 6 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncBundleDTO>), 7 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncCategoryDTO>), 8 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncComputationCellAttributeDTO>), 9 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncComputationTemplateDTO>), 10 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDashboardDTO>), 11 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDataCaptureTemplateDTO>), 12 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDocumentDTO>), 13 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDrawingDTO>), 14 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDrawingSetDTO>), 15 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDrawingTagDTO>), 16 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncDrillDownDTO>), 17 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncEventDTO>), 18 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormAssigneeDTO>), 19 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormCommentDTO>), 20 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormDTO>), 21 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormFieldHistoryDTO>), 22 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormProfileDTO>), 23 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormStatusHistoryDTO>), 24 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormSubscriberDTO>), 25 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormTeamParticipantDTO>), 26 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncFormUserParticipantDTO>), 27 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueAssigneeDTO>), 28 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueCommentDTO>), 29 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueControllerDTO>), 30 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO>), 31 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueDTO>), 32 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueFieldHistoryDTO>), 33 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueFieldTemplateDTO>), 34 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueProfileDTO>), 35 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueProfileTagDTO>), 36 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueStatusDTO>), 37 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueStatusHistoryDTO>), 38 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueSubscriberDTO>), 39 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueTeamParticipantDTO>), 40 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueTemplateDTO>), 41 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncIssueUserParticipantDTO>), 42 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncLocationDTO>), 43 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncLocationTagDTO>), 44 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncPresetDTO>), 45 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessControllerDTO>), 46 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessDTO>), 47 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessProfileDTO>), 48 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessProfileTagDTO>), 49 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessTeamParticipantDTO>), 50 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessTemplateDTO>), 51 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncProcessUserParticipantDTO>), 52 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncPullInaccessibleFormPercentageCompleteDTO>), 53 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncResourceDTO>), 54 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncResourceEntity>), 55 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncTeamDTO>), 56 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncTeamProfileDTO>), 57 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncTeamTagDTO>), 58 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncTeamUserDTO>), 59 },
                {typeof(global::System.Collections.Generic.List<CoreWebApi.Sync.SyncUserDTO>), 60 },
                {typeof(global::System.Collections.Generic.List<string>), 61 },
                {typeof(global::CoreWebApi.Sync.ResourceType), 62 },
                {typeof(global::CoreWebApi.Sync.SyncBundleDocumentDTO), 63 },
                {typeof(global::CoreWebApi.Sync.SyncBundleDTO), 64 },
                {typeof(global::CoreWebApi.Sync.SyncCategoryDTO), 65 },
                {typeof(global::CoreWebApi.Sync.SyncComputationCellAttributeDTO), 66 },
                {typeof(global::CoreWebApi.Sync.SyncComputationTemplateDTO), 67 },
                {typeof(global::CoreWebApi.Sync.SyncDashboardDTO), 68 },
                {typeof(global::CoreWebApi.Sync.SyncDataCaptureTemplateDTO), 69 },
                {typeof(global::CoreWebApi.Sync.SyncDocumentDTO), 70 },
                {typeof(global::CoreWebApi.Sync.SyncDrawingDTO), 71 },
                {typeof(global::CoreWebApi.Sync.SyncDrawingSetDTO), 72 },
                {typeof(global::CoreWebApi.Sync.SyncDrawingTagDTO), 73 },
                {typeof(global::CoreWebApi.Sync.SyncDrillDownDTO), 74 },
                {typeof(global::CoreWebApi.Sync.SyncEventDTO), 75 },
                {typeof(global::CoreWebApi.Sync.SyncFormAssigneeDTO), 76 },
                {typeof(global::CoreWebApi.Sync.SyncFormCommentDTO), 77 },
                {typeof(global::CoreWebApi.Sync.SyncFormDTO), 78 },
                {typeof(global::CoreWebApi.Sync.SyncFormFieldHistoryDTO), 79 },
                {typeof(global::CoreWebApi.Sync.SyncFormFieldTemplateDTO), 80 },
                {typeof(global::CoreWebApi.Sync.SyncFormPageTemplateDTO), 81 },
                {typeof(global::CoreWebApi.Sync.SyncFormProfileDTO), 82 },
                {typeof(global::CoreWebApi.Sync.SyncFormStatusDTO), 83 },
                {typeof(global::CoreWebApi.Sync.SyncFormStatusHistoryDTO), 84 },
                {typeof(global::CoreWebApi.Sync.SyncFormSubscriberDTO), 85 },
                {typeof(global::CoreWebApi.Sync.SyncFormTeamParticipantDTO), 86 },
                {typeof(global::CoreWebApi.Sync.SyncFormTemplateDTO), 87 },
                {typeof(global::CoreWebApi.Sync.SyncFormUserParticipantDTO), 88 },
                {typeof(global::CoreWebApi.Sync.SyncIssueAssigneeDTO), 89 },
                {typeof(global::CoreWebApi.Sync.SyncIssueCommentDTO), 90 },
                {typeof(global::CoreWebApi.Sync.SyncIssueControllerDTO), 91 },
                {typeof(global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO), 92 },
                {typeof(global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO), 93 },
                {typeof(global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO), 94 },
                {typeof(global::CoreWebApi.Sync.SyncIssueDTO), 95 },
                {typeof(global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO), 96 },
                {typeof(global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO), 97 },
                {typeof(global::CoreWebApi.Sync.SyncIssueProfileDTO), 98 },
                {typeof(global::CoreWebApi.Sync.SyncIssueProfileTagDTO), 99 },
                {typeof(global::CoreWebApi.Sync.SyncIssueStatusDTO), 100 },
                {typeof(global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO), 101 },
                {typeof(global::CoreWebApi.Sync.SyncIssueSubscriberDTO), 102 },
                {typeof(global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO), 103 },
                {typeof(global::CoreWebApi.Sync.SyncIssueTemplateDTO), 104 },
                {typeof(global::CoreWebApi.Sync.SyncIssueUserParticipantDTO), 105 },
                {typeof(global::CoreWebApi.Sync.SyncLocationDTO), 106 },
                {typeof(global::CoreWebApi.Sync.SyncLocationTagDTO), 107 },
                {typeof(global::CoreWebApi.Sync.SyncPresetDTO), 108 },
                {typeof(global::CoreWebApi.Sync.SyncProcessControllerDTO), 109 },
                {typeof(global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO), 110 },
                {typeof(global::CoreWebApi.Sync.SyncProcessDisplayTemplateDTO), 111 },
                {typeof(global::CoreWebApi.Sync.SyncProcessDTO), 112 },
                {typeof(global::CoreWebApi.Sync.SyncProcessProfileDTO), 113 },
                {typeof(global::CoreWebApi.Sync.SyncProcessProfileTagDTO), 114 },
                {typeof(global::CoreWebApi.Sync.SyncProcessTeamParticipantDTO), 115 },
                {typeof(global::CoreWebApi.Sync.SyncProcessTemplateDTO), 116 },
                {typeof(global::CoreWebApi.Sync.SyncProcessUserParticipantDTO), 117 },
                {typeof(global::CoreWebApi.Sync.SyncPullDTO), 118 },
                {typeof(global::CoreWebApi.Sync.SyncPullInaccessibleFormPercentageCompleteDTO), 119 },
                {typeof(global::CoreWebApi.Sync.SyncPullRemoveDTO), 120 },
                {typeof(global::CoreWebApi.Sync.SyncPullSessionResourcesDTO), 121 },
                {typeof(global::CoreWebApi.Sync.SyncPullUpsertDTO), 122 },
                {typeof(global::CoreWebApi.Sync.SyncPushDTO), 123 },
                {typeof(global::CoreWebApi.Sync.SyncPushResultDTO), 124 },
                {typeof(global::CoreWebApi.Sync.SyncResourceConfig), 125 },
                {typeof(global::CoreWebApi.Sync.SyncResourceDTO), 126 },
                {typeof(global::CoreWebApi.Sync.SyncResourceEntity), 127 },
                {typeof(global::CoreWebApi.Sync.SyncSubcategoryDTO), 128 },
                {typeof(global::CoreWebApi.Sync.SyncTeamDTO), 129 },
                {typeof(global::CoreWebApi.Sync.SyncTeamProfileDTO), 130 },
                {typeof(global::CoreWebApi.Sync.SyncTeamTagDTO), 131 },
                {typeof(global::CoreWebApi.Sync.SyncTeamUserDTO), 132 },
                {typeof(global::CoreWebApi.Sync.SyncUserDTO), 133 },
            };
        }

        /// <summary>
        /// Returns a new formatter for t, or null when t is not one of the 134 listed types. For
        /// example, t = typeof(List&lt;SyncUserDTO&gt;) finds key 60 and yields a new
        /// ListFormatter&lt;SyncUserDTO&gt;. t = typeof(SyncUserDTO) finds 133 and yields a
        /// SyncUserDTOFormatter. t = typeof(List&lt;SyncSubcategoryDTO&gt;) is not in the table,
        /// because only ICollection&lt;SyncSubcategoryDTO&gt; is listed, so it yields null. A null
        /// t makes the dictionary lookup throw ArgumentNullException rather than return null.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            // Holds the case number found in the table; it is read only after TryGetValue has
            // returned true.
            int key;
            // TryGetValue does one hash lookup and reports a miss without throwing, so an unknown
            // type costs one failed lookup and returns null before the switch. Reading with the
            // indexer instead would throw KeyNotFoundException for every type outside the table.
            if (!lookup.TryGetValue(t, out key)) return null;

            // The switch turns the key into a concrete formatter whose element or DTO type is
            // fixed in the source, so no reflection is needed to build it. Every case calls new,
            // so two calls for the same type give two distinct objects. A caller that wants to
            // reuse a formatter must keep the result itself.
            switch (key)
            {
                // Keys 0..5 are the ICollection<T> entries, and each builds an
                // InterfaceCollectionFormatter2 over the element type. They match only when the
                // requested type is exactly that interface. For example,
                // typeof(ICollection<SyncFormStatusDTO>) gives key 2, while
                // List<SyncFormStatusDTO> is not found at all, since no List entry exists for that
                // element type.
                case 0: return new MessagePack.Formatters.InterfaceCollectionFormatter2<global::CoreWebApi.Sync.SyncFormFieldTemplateDTO>();
                case 1: return new MessagePack.Formatters.InterfaceCollectionFormatter2<global::CoreWebApi.Sync.SyncFormPageTemplateDTO>();
                case 2: return new MessagePack.Formatters.InterfaceCollectionFormatter2<global::CoreWebApi.Sync.SyncFormStatusDTO>();
                case 3: return new MessagePack.Formatters.InterfaceCollectionFormatter2<global::CoreWebApi.Sync.SyncFormTemplateDTO>();
                case 4: return new MessagePack.Formatters.InterfaceCollectionFormatter2<global::CoreWebApi.Sync.SyncSubcategoryDTO>();
                // string is the only element type here that is not a Sync type.
                // ICollection<string> (key 5) and List<string> (key 61) are separate keys and get
                // different formatter classes.
                case 5: return new MessagePack.Formatters.InterfaceCollectionFormatter2<string>();
                // Keys 6..61 are the List<T> entries, and each builds a ListFormatter for the same
                // element type as its table entry. For example, List<SyncBundleDocumentDTO> maps
                // to 6 and gets ListFormatter<SyncBundleDocumentDTO>. Element types such as
                // SyncPullDTO or SyncPushDTO have a single-type entry but no List entry, so a List
                // of them returns null.
                case 6: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncBundleDocumentDTO>();
                case 7: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncBundleDTO>();
                case 8: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncCategoryDTO>();
                case 9: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncComputationCellAttributeDTO>();
                case 10: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncComputationTemplateDTO>();
                case 11: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDashboardDTO>();
                case 12: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDataCaptureTemplateDTO>();
                case 13: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDocumentDTO>();
                case 14: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDrawingDTO>();
                case 15: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDrawingSetDTO>();
                case 16: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDrawingTagDTO>();
                case 17: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncDrillDownDTO>();
                case 18: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncEventDTO>();
                case 19: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormAssigneeDTO>();
                case 20: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormCommentDTO>();
                case 21: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormDTO>();
                case 22: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormFieldHistoryDTO>();
                case 23: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormProfileDTO>();
                case 24: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormStatusHistoryDTO>();
                case 25: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormSubscriberDTO>();
                case 26: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormTeamParticipantDTO>();
                case 27: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncFormUserParticipantDTO>();
                case 28: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueAssigneeDTO>();
                case 29: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueCommentDTO>();
                case 30: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueControllerDTO>();
                // The icon template type has a List entry at key 31. The related
                // SyncIssueDisplayFieldTemplateDTO and SyncIssueDisplayTemplateDTO appear only as
                // single types (keys 93 and 94), so lists of those two are not found.
                case 31: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO>();
                case 32: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueDTO>();
                case 33: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO>();
                case 34: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO>();
                case 35: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueProfileDTO>();
                case 36: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueProfileTagDTO>();
                case 37: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueStatusDTO>();
                case 38: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO>();
                case 39: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueSubscriberDTO>();
                case 40: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO>();
                case 41: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueTemplateDTO>();
                case 42: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncIssueUserParticipantDTO>();
                case 43: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncLocationDTO>();
                case 44: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncLocationTagDTO>();
                case 45: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncPresetDTO>();
                case 46: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessControllerDTO>();
                case 47: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessDTO>();
                case 48: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessProfileDTO>();
                case 49: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessProfileTagDTO>();
                case 50: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessTeamParticipantDTO>();
                case 51: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessTemplateDTO>();
                case 52: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncProcessUserParticipantDTO>();
                case 53: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncPullInaccessibleFormPercentageCompleteDTO>();
                case 54: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncResourceDTO>();
                // SyncResourceEntity does not end in DTO but is looked up the same way as the
                // others. It has both this List entry and a single-type entry at key 127.
                case 55: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncResourceEntity>();
                case 56: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncTeamDTO>();
                case 57: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncTeamProfileDTO>();
                case 58: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncTeamTagDTO>();
                case 59: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncTeamUserDTO>();
                case 60: return new MessagePack.Formatters.ListFormatter<global::CoreWebApi.Sync.SyncUserDTO>();
                // Last List case. The keys run without gaps from 0 to 133, so inserting a new List
                // entry here would mean renumbering every later key in both the table and this
                // switch. Appending key 134 to both avoids that.
                case 61: return new MessagePack.Formatters.ListFormatter<string>();
                // Keys 62..133 are single types. Each gets a formatter class in the
                // MessagePack.Formatters.CoreWebApi.Sync namespace, named after the type with
                // Formatter appended. ResourceType is the only type here whose name lacks the Sync
                // prefix.
                case 62: return new MessagePack.Formatters.CoreWebApi.Sync.ResourceTypeFormatter();
                // The formatter for a single SyncBundleDocumentDTO. The list of them is handled by
                // case 6, so a type used both alone and in a list needs two table entries and two
                // cases.
                case 63: return new MessagePack.Formatters.CoreWebApi.Sync.SyncBundleDocumentDTOFormatter();
                case 64: return new MessagePack.Formatters.CoreWebApi.Sync.SyncBundleDTOFormatter();
                case 65: return new MessagePack.Formatters.CoreWebApi.Sync.SyncCategoryDTOFormatter();
                case 66: return new MessagePack.Formatters.CoreWebApi.Sync.SyncComputationCellAttributeDTOFormatter();
                case 67: return new MessagePack.Formatters.CoreWebApi.Sync.SyncComputationTemplateDTOFormatter();
                case 68: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDashboardDTOFormatter();
                case 69: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDataCaptureTemplateDTOFormatter();
                case 70: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDocumentDTOFormatter();
                case 71: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDrawingDTOFormatter();
                case 72: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDrawingSetDTOFormatter();
                case 73: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDrawingTagDTOFormatter();
                case 74: return new MessagePack.Formatters.CoreWebApi.Sync.SyncDrillDownDTOFormatter();
                case 75: return new MessagePack.Formatters.CoreWebApi.Sync.SyncEventDTOFormatter();
                case 76: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormAssigneeDTOFormatter();
                case 77: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormCommentDTOFormatter();
                case 78: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormDTOFormatter();
                case 79: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormFieldHistoryDTOFormatter();
                // SyncFormFieldTemplateDTO, like the page template, status and form template types
                // at 81, 83 and 87, also has an ICollection entry (keys 0, 1, 2 and 3) rather than
                // a List entry. Only the interface type is found for those collections.
                case 80: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormFieldTemplateDTOFormatter();
                case 81: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormPageTemplateDTOFormatter();
                case 82: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormProfileDTOFormatter();
                case 83: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormStatusDTOFormatter();
                case 84: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormStatusHistoryDTOFormatter();
                case 85: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormSubscriberDTOFormatter();
                case 86: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormTeamParticipantDTOFormatter();
                case 87: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormTemplateDTOFormatter();
                case 88: return new MessagePack.Formatters.CoreWebApi.Sync.SyncFormUserParticipantDTOFormatter();
                case 89: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueAssigneeDTOFormatter();
                case 90: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueCommentDTOFormatter();
                case 91: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueControllerDTOFormatter();
                case 92: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTOFormatter();
                case 93: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTOFormatter();
                case 94: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueDisplayTemplateDTOFormatter();
                case 95: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueDTOFormatter();
                case 96: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueFieldHistoryDTOFormatter();
                case 97: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueFieldTemplateDTOFormatter();
                case 98: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueProfileDTOFormatter();
                case 99: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueProfileTagDTOFormatter();
                case 100: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueStatusDTOFormatter();
                case 101: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueStatusHistoryDTOFormatter();
                case 102: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueSubscriberDTOFormatter();
                case 103: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueTeamParticipantDTOFormatter();
                case 104: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueTemplateDTOFormatter();
                case 105: return new MessagePack.Formatters.CoreWebApi.Sync.SyncIssueUserParticipantDTOFormatter();
                case 106: return new MessagePack.Formatters.CoreWebApi.Sync.SyncLocationDTOFormatter();
                case 107: return new MessagePack.Formatters.CoreWebApi.Sync.SyncLocationTagDTOFormatter();
                case 108: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPresetDTOFormatter();
                case 109: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessControllerDTOFormatter();
                // The process display field and process display templates (110 and 111) have no
                // List or ICollection entry in the table, so only single instances resolve here.
                case 110: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTOFormatter();
                case 111: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessDisplayTemplateDTOFormatter();
                case 112: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessDTOFormatter();
                case 113: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessProfileDTOFormatter();
                case 114: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessProfileTagDTOFormatter();
                case 115: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessTeamParticipantDTOFormatter();
                case 116: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessTemplateDTOFormatter();
                case 117: return new MessagePack.Formatters.CoreWebApi.Sync.SyncProcessUserParticipantDTOFormatter();
                // Keys 118, 120, 121, 122, 123 and 124 have single-type entries only, with no List
                // or ICollection entry. Key 119 differs: its List form is at key 53.
                case 118: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPullDTOFormatter();
                case 119: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPullInaccessibleFormPercentageCompleteDTOFormatter();
                case 120: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPullRemoveDTOFormatter();
                case 121: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPullSessionResourcesDTOFormatter();
                case 122: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPullUpsertDTOFormatter();
                case 123: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPushDTOFormatter();
                case 124: return new MessagePack.Formatters.CoreWebApi.Sync.SyncPushResultDTOFormatter();
                // SyncResourceConfig is one of the two names here that do not end in DTO. Unlike
                // SyncResourceEntity, it has no List entry.
                case 125: return new MessagePack.Formatters.CoreWebApi.Sync.SyncResourceConfigFormatter();
                case 126: return new MessagePack.Formatters.CoreWebApi.Sync.SyncResourceDTOFormatter();
                case 127: return new MessagePack.Formatters.CoreWebApi.Sync.SyncResourceEntityFormatter();
                // The single-type entry for SyncSubcategoryDTO. Its collection form in the table
                // is ICollection at key 4, not List.
                case 128: return new MessagePack.Formatters.CoreWebApi.Sync.SyncSubcategoryDTOFormatter();
                case 129: return new MessagePack.Formatters.CoreWebApi.Sync.SyncTeamDTOFormatter();
                case 130: return new MessagePack.Formatters.CoreWebApi.Sync.SyncTeamProfileDTOFormatter();
                case 131: return new MessagePack.Formatters.CoreWebApi.Sync.SyncTeamTagDTOFormatter();
                case 132: return new MessagePack.Formatters.CoreWebApi.Sync.SyncTeamUserDTOFormatter();
                // Key 133 is the highest in both the table and the switch, so the next new type
                // gets 134 in both places.
                case 133: return new MessagePack.Formatters.CoreWebApi.Sync.SyncUserDTOFormatter();
                // Any key without a case returns null, the same answer given for a type missing
                // from the table. A table entry whose number lacks a case is therefore reported as
                // having no formatter rather than raising an error.
                default: return null;
            }
        }
    }
}
