/*
 * Inconsistency severity. Unknown is the zero default, then Minor, Major and Critical ascend.
 */
namespace Business.Contract.Service.Project.Consistency
{
    public enum Severity
    {
        Unknown,
        Minor,
        Major,
        Critical
    }
}
