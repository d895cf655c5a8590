/*
 * Pairs category id and title with subcategory id and title as four get-and-set strings.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface ISubcategoryDTO
    {
        string CategoryId { get; set; }
        string CategoryTitle { get; set; }
        string SubcategoryId { get; set; }
        string SubcategoryTitle { get; set; }
    }
}
