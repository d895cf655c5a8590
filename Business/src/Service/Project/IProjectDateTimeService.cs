/*
 * Reports whether the project has valid time zone information, gives the current project time, and
 * converts times between UTC and the project time zone.
 */
using System;
using Business.Contract.Service.Project;

namespace Business.Service.Project
{
    internal interface IProjectDateTimeService
    {
        bool DoesProjectHaveValidTimeZoneInformation();

        DateTime GetProjectDateTimeNow();

        DateTime ConvertUtcToProjectTimezone(DateTime utcDateTime);

        DateTime ConvertProjectTimezoneToUtc(DateTime projectDateTime);
    }
}
