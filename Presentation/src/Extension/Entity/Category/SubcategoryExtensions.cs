/*
 * Renders a subcategory for log output from its Id, Title, SubcategoryType and parent Category.
 */
namespace Presentation.Extension.Entity.Category
{
    using System.Collections.Generic;

    using Business.Contract.Model.Category;

    public static class SubcategoryExtensions
    {
        public static string ToLogString(this ISubcategory subcategory)
        {
            // A null subcategory logs as the text "null" rather than throwing.
            if (subcategory == null)
            {
                return "null";
            }

            // The Category entry nests the category's own log string, which is "null" when there
            // is no category. SubcategoryType is logged by its ToString text.
            return new Dictionary<string, string>()
                       {
                           { nameof(subcategory.Id), subcategory.Id },
                           { nameof(subcategory.Title), subcategory.Title },
                           { nameof(subcategory.SubcategoryType), subcategory.SubcategoryType.ToString() },
                           { nameof(subcategory.Category), subcategory.Category.ToLogString() },
                       }.PropertyKeyValuePairsToLogString();
        }
    }

}
