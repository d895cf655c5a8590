/*
 * Dashboard entity whose Type marks it as an iframe, a Power BI dashboard or a Power BI report.
 * Attributes and ExternalMeta are kept as raw strings, and tags are a read-only collection.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Dashboard
{
    public interface IDashboard : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        global::Business.Contract.Model.Dashboard.DashboardType Type { get; }
        string Title { get; }
        int Sort { get; }
        string Attributes { get; }
        string ExternalMeta { get; }
        string ExternalReference { get; }
        global::System.Collections.Generic.IReadOnlyCollection<string> Tags { get; }
    }

    public enum DashboardType
    {
        Unknown,

        IFrame,

        PowerBIDashboard,

        PowerBIReport
    }
}
