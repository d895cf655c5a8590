/*
 * Declares the MessagePack records that carry each kind of entity through sync, one class per
 * kind. Most classes pair a string Id with CreatedDate, ReceivedDate and SyncedDate through the
 * ISyncedEntity, ICreatedDate, IServerReceivedDate and IServerSyncedDate interfaces, so shared
 * sync code can handle them alike. Records point at each other by string id rather than by object,
 * with a few nested exceptions: a process template holds its form templates and display template,
 * and a category holds its subcategories. Several string members carry JSON text, which is why
 * their defaults are "{}" or "[]" rather than empty.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using CoreWebApi.Infrastructure.Json;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
namespace CoreWebApi.Sync
{
    /// <summary>
    /// With keyAsPropertyName set to true, MessagePack writes each property under its own name, so
    /// renaming a property changes the wire format and breaks peers that still use the old key.
    /// Every string defaults to string.Empty, so a newly constructed instance has no null string
    /// member.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDocumentDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string DocumentResourceId { get; set; } = string.Empty;
        public string FullPath { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public bool IsFolder { get; set; }
        /// <summary>
        /// CreatedByUserId and CreatedByTeamId are the members that satisfy ICreatedByIdEntity.
        /// </summary>
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string ParentFolderId { get; set; } = string.Empty;
        public bool IsHidden { get; set; }
    }

    /// <summary>
    /// Holds only the two ids it joins, BundleId and DocumentId, plus the sync timestamps and its
    /// own Id.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncBundleDocumentDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string BundleId { get; set; } = string.Empty;
        public string DocumentId { get; set; } = string.Empty;
    }

    /// <summary>
    /// Implements IProcessTemplate and, unlike the other sync classes in this file, nests whole
    /// child DTOs rather than ids, so one serialized template carries its form templates and
    /// display layout with it.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessTemplateDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, IProcessTemplate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string PublishMessage { get; set; } = string.Empty;
        public string SubcategoryId { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to true, so a template built without setting Current counts as current;
        /// SyncUserDTO and SyncTeamProfileDTO default their Current flags to false.
        /// </summary>
        public bool Current { get; set; } = true;
        /// <summary>
        /// Tags is a real string collection here, whereas SyncFormFieldTemplateDTO keeps its tags
        /// as JSON text.
        /// </summary>
        public ICollection<string> Tags { get; set; } = new List<string>();
        public ICollection<SyncFormTemplateDTO> FormTemplates { get; set; } = new List<SyncFormTemplateDTO>();
        /// <summary>
        /// Built eagerly, and its constructor in turn builds four field templates, so a new process
        /// template always has a complete, non-null display tree.
        /// </summary>
        public SyncProcessDisplayTemplateDTO ProcessDisplayTemplate { get; set; } = new SyncProcessDisplayTemplateDTO();
        public bool IsPublished { get; set; }
    }

    /// <summary>
    /// Implements only IEntity and has no sync timestamps, so it travels inside its process
    /// template rather than as a record of its own; ProcessTemplateId points back to that parent.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessDisplayTemplateDTO : IEntity
    {
        public string Id { get; set; } = string.Empty;
        public string ProcessTemplateId { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;

        /// <summary>
        /// The four header slots are each created up front, so code can set a slot's FieldType or
        /// Attributes without a null check on a new instance.
        /// </summary>
        public SyncProcessDisplayFieldTemplateDTO TitleProcessHeaderFieldTemplate { get; set; } = new SyncProcessDisplayFieldTemplateDTO();
        public SyncProcessDisplayFieldTemplateDTO SubtitleProcessHeaderFieldTemplate { get; set; } = new SyncProcessDisplayFieldTemplateDTO();
        public SyncProcessDisplayFieldTemplateDTO ThumbnailProcessHeaderFieldTemplate { get; set; } = new SyncProcessDisplayFieldTemplateDTO();
        public SyncProcessDisplayFieldTemplateDTO LabelProcessHeaderFieldTemplate { get; set; } = new SyncProcessDisplayFieldTemplateDTO();
        public bool CustomPositioning { get; set; }
        public bool PlanViewerPreview { get; set; }
    }

    /// <summary>
    /// Implements only IEntity; it is reached through one of the four header slots on
    /// SyncProcessDisplayTemplateDTO, and ProcessDisplayTemplateId points back to that owner.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessDisplayFieldTemplateDTO : IEntity
    {
        public string Id { get; set; } = string.Empty;
        public string ProcessDisplayTemplateId { get; set; } = string.Empty;
        public string FieldType { get; set; } = string.Empty;

        /// <summary>
        /// The attribute names IProcessDisplayFieldTemplateAttribute as the type hint for this JSON
        /// string. The "{}" default keeps the value parseable as an empty JSON object.
        /// </summary>
        [TypeHintAttribute(typeof(CoreWebApi.Models.Interface.IProcessDisplayFieldTemplateAttribute))]
        public string Attributes { get; set; } = "{}";
    }

    /// <summary>
    /// Keeps two size pairs as ints: Height and Width, and PaperHeight and PaperWidth. Page gives
    /// the page's position within the form template named by FormTemplateId.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormPageTemplateDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string FormTemplateId { get; set; } = string.Empty;
        public string FormPageTemplateImageResourceId { get; set; } = string.Empty;
        public int Height { get; set; }
        public int Width { get; set; }
        public int PaperHeight { get; set; }
        public int PaperWidth { get; set; }
        public int Page { get; set; }
    }

    /// <summary>
    /// Has every member of IFieldTemplate (Id, Attributes, VersionReference, FieldType, Type,
    /// FieldBoxes, CreatedDate) but does not declare that interface, so it cannot be passed where
    /// an IFieldTemplate is required.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormFieldTemplateDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string FormTemplateId { get; set; } = string.Empty;
        public string Property { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string VersionReference { get; set; } = string.Empty;
        /// <summary>
        /// Tags defaults to "[]", the text of an empty JSON array, while Attributes and FieldBoxes
        /// default to empty strings; readers that parse those two must accept "".
        /// </summary>
        public string Tags { get; set; } = "[]";
        public string Attributes { get; set; } = string.Empty;
        public string FieldBoxes { get; set; } = string.Empty;
        public string FieldType { get; set; } = string.Empty;
        public int Page { get; set; }
        public bool Mandatory { get; set; }
    }

    /// <summary>
    /// X and Y hold a double-precision position. The template is referenced both by
    /// ProcessTemplateId and by ProcessTemplateCode, and ControlledByTeamId is kept apart from
    /// CreatedByTeamId, so the controlling team may differ from the creating one.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public string Id { get; set; } = string.Empty;
        public int Number { get; set; }
        public string ProcessTemplateCode { get; set; } = string.Empty;
        public string CreatedByUserId { get; set; } = string.Empty;
        public string LocationId { get; set; } = string.Empty;
        public string ProcessTemplateId { get; set; } = string.Empty;
        public string ProcessProfileId { get; set; } = string.Empty;
        public string ClientId { get; set; } = string.Empty;
        public string ExternalReference { get; set; } = string.Empty;
        public string ControlledByTeamId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
    }

    /// <summary>
    /// Each record holds one Value for one field on one form: FormId picks the form, and
    /// FormFieldTemplateId with FormFieldVersionReference picks the field template.
    /// FieldHistoryImageResourceId can point to an image resource, and Meta carries free text.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormFieldHistoryDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity, IFormFieldHistory
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string FormId { get; set; } = string.Empty;
        public string FormFieldTemplateId { get; set; } = string.Empty;
        public string FormFieldVersionReference { get; set; } = string.Empty;
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string FieldHistoryImageResourceId { get; set; } = string.Empty;
        public string Meta { get; set; } = string.Empty;
    }

    /// <summary>
    /// Rank is a decimal, which keeps ordering values exact rather than rounded as a double would
    /// be. ProcessId links the form to a process by id, and FormTemplateCode sits alongside
    /// FormTemplateId.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity, IForm
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string FormTemplateId { get; set; } = string.Empty;
        public string FormProfileId { get; set; } = string.Empty;
        public string FormTemplateCode { get; set; } = string.Empty;
        public decimal Rank { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string ProcessId { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
    }

    /// <summary>
    /// Each record notes one status change for the form given by FormId, naming the new status by
    /// FormStatusId with an optional Note.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormStatusHistoryDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity, IFormStatusHistory
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string FormId { get; set; } = string.Empty;
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string FormStatusId { get; set; } = string.Empty;
        public string Note { get; set; } = string.Empty;
    }

    /// <summary>
    /// ReplyId and the two Reply* author ids describe the comment being answered; all three stay
    /// empty for a comment that is not a reply.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormCommentDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity, IFormCommentDTO
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string CreatedByUserId { get; set; } = string.Empty;
        public string ReplyCreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string ReplyCreatedByTeamId { get; set; } = string.Empty;
        public string ReplyId { get; set; } = string.Empty;
        public string FormId { get; set; } = string.Empty;
        /// <summary>
        /// A concrete List&lt;string&gt; rather than the ICollection&lt;string&gt; used for the tag
        /// lists, so callers get List members such as AddRange.
        /// </summary>
        public List<string> MentionUserIds { get; set; } = new List<string>();
    }

    /// <summary>
    /// Current defaults to false, unlike SyncProcessTemplateDTO.Current, so a user record counts as
    /// current only when the sender sets it.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncUserDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, IUser
    {
        public bool Current { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string AvatarUrl { get; set; } = string.Empty;
        public string DefaultTeamId { get; set; } = string.Empty;
        public string Locale { get; set; } = string.Empty;
    }

    /// <summary>
    /// Serves both ITeam and ICompanyTeam with one set of members. TeamProfileId links the team to
    /// a SyncTeamProfileDTO by id.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncTeamDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ITeam, ICompanyTeam
    {
        public bool Current { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string TeamProfileId { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    /// <summary>
    /// Implements both ITeamTag and ITag; TeamId ties the tag's Title to one team.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncTeamTagDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ITeamTag, ITag
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
    }

    /// <summary>
    /// A membership record that pairs one UserId with one TeamId, so a user in two teams gets two
    /// records.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncTeamUserDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ITeamUser
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string UserId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
    }

    /// <summary>
    /// Current defaults to false, so a profile counts as current only when the sender sets it.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncTeamProfileDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ITeamProfile
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public bool Current { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
    }

    /// <summary>
    /// Aggregate names the kind of entity the event concerns, AggregateId identifies which one, and
    /// Data carries the event payload as a string.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncEventDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string AggregateId { get; set; } = string.Empty;
        public string Data { get; set; } = string.Empty;
        public string Aggregate { get; set; } = string.Empty;
    }

    /// <summary>
    /// Subcategories travel nested inside the category rather than as separate records, and Sort
    /// gives an integer ordering.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncCategoryDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public int Sort { get; set; }
        public ICollection<SyncSubcategoryDTO> Subcategories { get; set; } = new List<SyncSubcategoryDTO>();
    }

    /// <summary>
    /// ResourceType is an enum, so the keys store typed values rather than the string names in
    /// ResourceConstant.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncResourceDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ISyncResourceDTO
    {
        public ResourceType ResourceType { get; set; }
        /// <summary>
        /// FileSize is a nullable ulong, so a null, meaning no size given, stays distinct from a
        /// real size of 0 bytes.
        /// </summary>
        public ulong? FileSize { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string ReferenceEntityId { get; set; } = string.Empty;
        public string MimeType { get; set; } = string.Empty;
        public string Meta { get; set; } = string.Empty;
    }

    /// <summary>
    /// Carries a completion figure for a form without carrying the form itself: it ties ProcessId,
    /// FormId and FormTemplateId to a double FormPercentageComplete, and nothing here limits that
    /// value to a range.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncPullInaccessibleFormPercentageCompleteDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string ProcessId { get; set; } = string.Empty;
        public string FormId { get; set; } = string.Empty;
        public string FormTemplateId { get; set; } = string.Empty;
        public double FormPercentageComplete { get; set; }
    }

    /// <summary>
    /// New dashboards default Type to "powerBIReport" and Attributes and ExternalMeta to "{}", so
    /// parsers get a valid empty JSON object. ExternalReference's "" default is the same value as
    /// string.Empty.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDashboardDTO : ISyncedEntity, ICreatedDate, IServerSyncedDate, IServerReceivedDate, ICreatedByIdEntity
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Type { get; set; } = "powerBIReport";
        public string Attributes { get; set; } = "{}";
        public string ExternalMeta { get; set; } = "{}";
        public string ExternalReference { get; set; } = "";
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public int Sort { get; set; }
        /// <summary>
        /// Unlike the JSON-text tags on SyncFormFieldTemplateDTO, these are real strings in a
        /// collection, like SyncProcessTemplateDTO.Tags.
        /// </summary>
        public ICollection<string> Tags { get; set; } = new List<string>();
    }
}
