/*
 * Declares a drawing set's id, title, int Sort, a navigation-plan flag, and creation and sync
 * dates.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IDrawingSet
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        int Sort { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
        /// <summary>
        /// IsNavigationPlan is a plain bool, so nothing here limits how many sets carry it.
        /// </summary>
        bool IsNavigationPlan { get; set; }
    }
}
