/*
 * Settable base for inconsistency records, carrying the group they are reported under and their
 * severity.
 */
using Business.Contract.Service.Project.Consistency;

namespace Business.Implementation.Service.Project.Consistency
{
    internal class BaseInconsistency : IInconsistency
    {
        public IInconsistencyGroup Group { get; set; }

        public Severity Severity { get; set; }
    }
}
