/*
 * Minor synchronization error that needs both a message and an inner exception; summaries print it
 * as its type name and message.
 */
using System;
using Business.Contract.Model;

namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToGetAvatarDownloadUrlFromUserEntityException : SynchronizationMinorErrorException
    {
        public FailedToGetAvatarDownloadUrlFromUserEntityException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
