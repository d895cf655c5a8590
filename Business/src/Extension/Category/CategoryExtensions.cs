using Common.Extension;
using Data.RealmDatabase.Model.Category;
using CoreWebApi.Sync;

namespace Business.Extension.Category
{
    /// <summary>
    /// Static helper class to handle category data conversion and manipulation
    /// </summary>
    internal static class CategoryExtensions
    {
        /// <summary>
        /// Static method to convert a valid dto to a database compatible model, with values taken from its constituent parts
        /// </summary>
        /// <param name="category">dto being converted</param>
        /// <returns>Fully realized realm category fit for saving to database</returns>
        public static RealmCategory ToDB(this SyncCategoryDTO category)
        {
            // Check that the category dto passed in is not a null reference
            category.AssertNotNull(nameof(category));

            // Map data from dto instance to a database compatible realm category instance
            RealmCategory dbCategory = new RealmCategory()
            {
                Id = category.Id,
                Title = category.Title,
                Icon = category.Icon,
                Sort = category.Sort,
                CreatedDate = category.CreatedDate,
                ReceivedDate = category.ReceivedDate,
                SyncedDate = category.SyncedDate
            };

            // Return updated dbCategory ready to save to database
            return dbCategory;
        }
    }
}
