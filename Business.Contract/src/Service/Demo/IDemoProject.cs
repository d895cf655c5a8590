/*
 * Id and code identifying the project returned for a demo.
 */
namespace Business.Contract.Service.Demo
{
    public interface IDemoProject
    {
        string Id { get; }
        string Code { get; }
    }
}
