/*
 * Reports a synchronization that finished but gathered errors. ToString writes the message and a
 * blank line. It then writes each gathered exception followed by its chain of inner exceptions,
 * indenting four spaces for each level of depth.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Business.Contract.Exceptions.Synchronization
{
    public class SynchronizationSucceededWithErrorsException : SynchronizationMinorErrorException
    {
        public SynchronizationSucceededWithErrorsException(string message, IEnumerable<Exception> exceptions)
            : base(message)
        {
            // ToString enumerates this sequence, so it expects a non-null sequence; an empty one
            // produces only the message and a blank line.
            this.Exceptions = exceptions;
        }

        public IEnumerable<Exception> Exceptions { get; }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(this.Message);
            stringBuilder.AppendLine();

            foreach (Exception exception in this.Exceptions)
            {
                this.PrintEachException(exception, stringBuilder);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Walks one exception and its InnerException chain in a loop. For example, a
        /// FailedToUnzipFileException that wraps an IOException prints "FailedToUnzipFileException:
        /// msg". The next line holds four spaces, then "=&gt; ", then the IOException's full
        /// ToString.
        /// </summary>
        private string PrintEachException(Exception ex, StringBuilder stringBuilder)
        {
            var recursiveCounter = 0;
            var numberOfSpacesMultiplier = 4;

            while (true)
            {
                /* Append spaces for depth and arrow if needed. */
                stringBuilder.Append(new string(' ', recursiveCounter * numberOfSpacesMultiplier));
                if (recursiveCounter > 0)
                {
                    stringBuilder.Append("=> ");
                }

                /* Append error message. */
                if (ex is SynchronizationMinorErrorException || ex is EntityNotFoundException)
                {
                    // Minor synchronization errors and EntityNotFoundException print only their
                    // type name and message; any other type prints its full ToString, including
                    // any stack trace.
                    stringBuilder.Append(ex.GetType().Name);
                    stringBuilder.Append(": ");
                    stringBuilder.AppendLine(ex.Message);
                }
                else
                {
                    stringBuilder.AppendLine(ex.ToString());
                }

                /* Check inner exception. */
                recursiveCounter++;
                ex = ex.InnerException;
                if (ex == null)
                {
                    break;
                }
            }

            return stringBuilder.ToString();
        }
    }
}
