using Business.Contract.Model.Company;
using System.Threading.Tasks;

namespace Business.Contract.Service.Company
{
    /// <summary>
    /// Gives company information.
    /// </summary>
    public interface ICompanyService
    {
        /// <summary>
        /// Loads the Company information including it's Subscription if it's not loaded yet.
        /// </summary>
        Task<ICompanyInformation> GetCompanyInformationAsync(bool loadFromServer = true);
    }
}
