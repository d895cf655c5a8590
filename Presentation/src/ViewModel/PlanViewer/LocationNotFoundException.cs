/*
 * Exception type raised when a location cannot be found, carrying only a message.
 */
using System;

namespace Presentation.ViewModel.PlanViewer
{
    public class LocationNotFoundException : Exception
    {
        public LocationNotFoundException(string message) : base(message) {}
    }
}
