/*
 * Declares a process profile: id, process template code, code, digits, title, a Current flag, and
 * creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IProcessProfile
    {
        string Id { get; set; }
        string ProcessTemplateCode { get; set; }
        string Code { get; set; }
        /// <summary>
        /// Digits is a string, so leading zeros or non-digit text are not excluded.
        /// </summary>
        string Digits { get; set; }
        string Title { get; set; }
        bool Current { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
