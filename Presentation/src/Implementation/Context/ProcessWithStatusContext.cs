/*
 * Adds a nullable latest virtual status to the process context, which may be left unset.
 */
using Business.Contract.Model.Process;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record ProcessWithStatusContext : ProcessContext, IProcessWithStatusContext
    {
        public IProcessVirtualStatus? LatestVirtualStatus { get; set; }
    }
}
