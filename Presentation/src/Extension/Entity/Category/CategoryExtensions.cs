/*
 * Renders a category for log output from its Id and Title entries.
 */
namespace Presentation.Extension.Entity.Category
{
    using System.Collections.Generic;

    using Business.Contract.Model.Category;

    public static class CategoryExtensions
    {
        public static string ToLogString(this ICategory category)
        {
            // A null category logs as the literal text "null" instead of throwing, so a
            // subcategory with no Category can still be logged.
            if (category == null)
            {
                return "null";
            }

            // The nameof keys give the property names, so the entries are labelled "Id" and
            // "Title".
            return new Dictionary<string, string>()
                       {
                           { nameof(category.Id), category.Id },
                           { nameof(category.Title), category.Title }
                       }.PropertyKeyValuePairsToLogString();
        }
    }

}
