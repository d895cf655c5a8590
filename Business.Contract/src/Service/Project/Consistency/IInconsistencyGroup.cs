/*
 * Group that inconsistencies belong to, given by an identifier and a name.
 */
namespace Business.Contract.Service.Project.Consistency
{
    public interface IInconsistencyGroup
    {
        string Id { get; }

        string Name { get; }
    }
}
