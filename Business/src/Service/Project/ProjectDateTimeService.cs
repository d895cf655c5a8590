/*
 * Converts times between UTC and the time zone of the project the business context manager
 * currently holds. Each call reads that zone afresh, so results follow whichever project is
 * current at call time.
 */
using System;
using Business.Contract.Manager;
using Business.Contract.Model.Device;

namespace Business.Service.Project
{
    internal class ProjectDateTimeService : IProjectDateTimeService
    {
        private readonly IBusinessContextManager _businessContextManager;

        public ProjectDateTimeService(IBusinessContextManager businessContextManager)
        {
            _businessContextManager = businessContextManager;
        }

        private TimeZoneInfo CurrentProjectTimeZone => _businessContextManager.CurrentProject.TimeZone;

        public bool DoesProjectHaveValidTimeZoneInformation()
        {
            return CurrentProjectTimeZone != null;
        }

        public DateTime ConvertProjectTimezoneToUtc(DateTime projectDateTime)
        {
            // Local kind is required, but the value is then treated as wall-clock time in the
            // project zone, not the machine zone.
            if (projectDateTime.Kind != DateTimeKind.Local)
                throw new Exception("Supplied date time is not local kind.");

            // Kind is reset to Unspecified because ConvertTimeToUtc rejects a Local value paired
            // with a non-local source zone.
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(projectDateTime, DateTimeKind.Unspecified), CurrentProjectTimeZone);
        }

        public DateTime ConvertUtcToProjectTimezone(DateTime utcDateTime)
        {
            if (utcDateTime.Kind != DateTimeKind.Utc)
                throw new Exception("Supplied date time is not UTC kind.");

            return TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, CurrentProjectTimeZone);
        }

        public DateTime GetProjectDateTimeNow()
        {
            return ConvertUtcToProjectTimezone(DateTime.UtcNow);
        }
    }
}
