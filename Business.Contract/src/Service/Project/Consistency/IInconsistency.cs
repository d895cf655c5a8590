/*
 * A detected inconsistency, placed in a group and ranked by a severity.
 */
namespace Business.Contract.Service.Project.Consistency
{
    public interface IInconsistency
    {
        IInconsistencyGroup Group { get; }

        Severity Severity { get; }
    }
}
