/*
 * Declares a form record: creator user and team, profile, template code and id, process id, a
 * decimal Rank, and dates, plus ReceivedDate inherited from IServerReceivedDate.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// Inheriting IServerReceivedDate means every implementer also has ReceivedDate beside
    /// CreatedDate and SyncedDate.
    /// </summary>
    public interface IForm : IServerReceivedDate
    {
        string CreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        DateTime CreatedDate { get; set; }
        string FormProfileId { get; set; }
        string FormTemplateCode { get; set; }
        string FormTemplateId { get; set; }
        string Id { get; set; }
        string ProcessId { get; set; }
        /// <summary>
        /// Rank is decimal, so fractional ranks such as 1.5 are representable.
        /// </summary>
        decimal Rank { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
