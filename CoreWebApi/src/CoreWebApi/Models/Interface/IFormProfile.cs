/*
 * Declares a form profile: id, form template code, parent process profile id, and creation and
 * sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IFormProfile
    {
        string Id { get; set; }
        string FormTemplateCode { get; set; }
        string ProcessProfileId { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
