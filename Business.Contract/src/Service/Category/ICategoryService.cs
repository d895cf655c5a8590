/*
 * Retrieves subcategories, either all of them or only the profiled ones, asynchronously.
 */
using Business.Contract.Model.Category;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Category
{
    public interface ICategoryService
    {
        Task<IEnumerable<ISubcategory>> GetAllSubcategoriesAsync();
        Task<IEnumerable<ISubcategory>> GetAllProfiledSubcategoriesAsync();
    }
}
