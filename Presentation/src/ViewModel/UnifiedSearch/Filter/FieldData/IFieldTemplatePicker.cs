/*
 * Asynchronously picks a field template under a parent template code, possibly returning null.
 */
using System.Threading.Tasks;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
    public interface IFieldTemplatePicker
    {
        Task<FieldTemplate?> PickFieldTemplateAsync(string parentTemplateCode);
    }
}
