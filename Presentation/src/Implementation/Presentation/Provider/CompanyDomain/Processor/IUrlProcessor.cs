/*
 * Contract that turns one URL string into another.
 */
namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor
{
    public interface IUrlProcessor
    {
        string Process(string url);
    }
}
