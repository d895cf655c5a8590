/*
 * Tracks one downloaded project by its ProjectId key: whether it is the current one, and when its
 * last synchronization began and ended, each left null until set.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Project
{
    public class RealmDownloadedProject : RealmObject
    {
        public bool IsCurrent { get; set; }

        public DateTimeOffset? LastSynchronizationEndingDate { get; set; }

        public DateTimeOffset? LastSynchronizationStartingDate { get; set; }

        [PrimaryKey]
        public string ProjectId { get; set; }
    }
}
