/*
 * Result of a demo request: company URL, demo user and demo project.
 */
namespace Business.Contract.Service.Demo
{
    public interface IDemoRequestResult
    {
        string CompanyURL { get; }
        IDemoUser User { get; }
        IDemoProject Project { get; }
    }
}
