/*
 * Adds a settable string-keyed metadata dictionary to the inconsistency base, for details that
 * have no dedicated property.
 */
using System.Collections.Generic;
using Business.Contract.Service.Project.Consistency;

namespace Business.Implementation.Service.Project.Consistency
{
    internal class BaseInconsistencyWithMetaData : BaseInconsistency, IInconsistencyWithMetaData
    {
        public IDictionary<string, string> Metadata { get; set; }
    }
}
