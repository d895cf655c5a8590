using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Category;

namespace Business.Extension.Category
{
    /// <summary>
    /// Static helper class to handle subcategory data conversion and manipulation
    /// </summary>
    internal static class SubcategoryExtensions
    {
        /// <summary>
        /// Static method to convert a valid dto to a database compatible model, with values taken from its constituent parts
        /// </summary>
        /// <param name="subcategory">dto being converted</param>
        /// <param name="categoryResolver">Category resolver method, for doing category lookups</param>
        /// <returns>Fully realized realm subcategory fit for saving to database</returns>
        public static RealmSubcategory ToDB(this SyncSubcategoryDTO subcategory, Func<string, RealmCategory> categoryResolver)
        {
            // Check that the subcategory dto passed in is not a null reference
            subcategory.AssertNotNull(nameof(subcategory));

            // Map data from dto instance to a database compatible realm subcategory instance
            RealmSubcategory dbSubcategory = new RealmSubcategory
            {
                Id = subcategory.Id,
                Title = subcategory.Title,
                Code = subcategory.Code,
                Sort = subcategory.Sort,
                Type = subcategory.Type,
                CategoryId = subcategory.CategoryId,
                Category = categoryResolver?.Invoke(subcategory.CategoryId),
                CreatedDate = subcategory.CreatedDate,
                ReceivedDate = subcategory.ReceivedDate,
                SyncedDate = subcategory.SyncedDate
            };

            // Return updated dbSubcategory ready to save to database
            return dbSubcategory;
        }
    }
}
