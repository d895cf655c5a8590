/*
 * Returns the result of a push: a SyncedDate typed as DateTimeOffset, unlike the DateTime
 * SyncedDate on entities, plus location, issue and process lists.
 */
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncPushResultDTO
    {
        public DateTimeOffset SyncedDate { get; set; }
        public List<SyncLocationDTO> Locations { get; set; } = new List<SyncLocationDTO>();
        public List<SyncIssueDTO> Issues { get; set; } = new List<SyncIssueDTO>();
        public List<SyncProcessDTO> Processes { get; set; } = new List<SyncProcessDTO>();
    }
}
