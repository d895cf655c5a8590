/*
 * Declares a form field history record: string ids for creator, team, form, field template and
 * field version, free-text Value and Meta, and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IFormFieldHistory
    {
        string CreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        DateTime CreatedDate { get; set; }
        string FormFieldTemplateId { get; set; }
        string FormFieldVersionReference { get; set; }
        string FormId { get; set; }
        string Id { get; set; }
        string Meta { get; set; }
        DateTime SyncedDate { get; set; }
        /// <summary>
        /// Value is a string, so any field content has to be carried as text.
        /// </summary>
        string Value { get; set; }
    }
}
