/*
 * An inconsistency that also carries a dictionary of string keys and values.
 */
using System.Collections.Generic;

namespace Business.Contract.Service.Project.Consistency
{
    public interface IInconsistencyWithMetaData : IInconsistency
    {
        IDictionary<string, string> Metadata { get; }
    }
}
