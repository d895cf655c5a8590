/*
 * Maps business exception types to the error tag that CrashReportingErrorTracker adds when it
 * finds that exact type in an exception chain. Types are matched exactly, not through inheritance,
 * and two exception types share DataConversionError.
 */
using System;
using System.Collections.Generic;
using Presentation.Contract.ErrorTracking;
using Business.Contract.Exceptions;
using Business.Contract.Exceptions.ModelConversion;
using Business.Contract.Exceptions.Service;
using Business.Contract.Exceptions.Synchronization;

namespace Presentation.Implementation.Presentation.ErrorTracking
{
    internal static class ExceptionErrorTagMapping
    {

        /// <summary>
        /// Filled once when the class is first used, so each value is the tag instance created at
        /// that time.
        /// </summary>
        public static readonly IDictionary<Type, IErrorTag> Dictionary = new Dictionary<Type, IErrorTag>
        {
            { typeof(EntityConversionException), ErrorTag.DataConversionError },
            { typeof(InvalidDynamicDataException), ErrorTag.DataConversionError },
            { typeof(EntityNotFoundException), ErrorTag.MissingDataError },
            { typeof(SynchronizationSucceededWithErrorsException), ErrorTag.SyncMinorError },
            { typeof(SynchronizationCriticalErrorException), ErrorTag.SyncCriticalError },
            { typeof(NonCriticalServiceException), ErrorTag.NonCriticalServiceError },
            { typeof(BusinessSanityException), ErrorTag.BusinessSanityError }
        };
    }
}
