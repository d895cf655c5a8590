/*
 * Requires a ReceivedDate; IForm, IFormStatusHistory, IIssueStatusHistory and both controller
 * interfaces extend it.
 */
using System;
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface IServerReceivedDate
    {
        DateTime ReceivedDate { get; set; }
    }
}
