/*
 * Project entity with code, display name, language, time zone, logo URL and tags; Current flags
 * whether it is the current project.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Project
{
    public interface IProject : IEntity
    {
        string Code { get; }
        string DisplayName { get; }
        string Language { get; }
        TimeZoneInfo TimeZone { get; }
        bool Current { get; }
        string LogoUrl { get; }
        IReadOnlyList<string> Tags { get; }
        DateTimeOffset CreatedDate { get; }
    }
}
