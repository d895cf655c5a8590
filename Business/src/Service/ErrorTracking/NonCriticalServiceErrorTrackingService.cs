/*
 * Holds the business error-tracking delegate it is given at construction and implements the
 * non-critical error tracking contract, whose calls take an exception plus an optional dictionary
 * of string extras.
 */
using Business.Delegate;
using System;
using System.Collections.Generic;

namespace Business.Service.ErrorTracking
{
    public class NonCriticalServiceErrorTrackingService : INonCriticalServiceErrorTrackingService
    {
        private readonly IBusinessErrorTrackingDelegate _businessErrorTrackingDelegate;

        public NonCriticalServiceErrorTrackingService(IBusinessErrorTrackingDelegate businessErrorTrackingDelegate)
        {
            _businessErrorTrackingDelegate = businessErrorTrackingDelegate;
        }

        public void TrackNonCriticalError(Exception exception, IDictionary<string, string> errorExtraDict = null)
        {
        }
    }
}
