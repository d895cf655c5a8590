/*
 * Stores the completion percentage worked out for one item. The primary key joins the item type
 * and item id, so each item has at most one row. Create builds a row whose Id matches its other
 * fields.
 */
using Realms;

namespace Data.RealmDatabase.Model.Projection.PercentageComplete
{
    public class RealmItemPercentageCompleteProjection : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string ItemId { get; set; }

        public string ItemType { get; set; }

        public double PercentageComplete { get; set; }

        /// <summary>
        /// The id of the projection of item <paramref name="itemId"/> of type <paramref name="itemType"/>.
        /// </summary>
        public static string GetId(string itemType, string itemId)
        {
            // Example: type "Form" and id "42" give "Form:42".
            return itemType + ":" + itemId;
        }

        public static RealmItemPercentageCompleteProjection Create(string itemType, string itemId, double percentageComplete)
        {
            return new RealmItemPercentageCompleteProjection
            {
                Id = GetId(itemType, itemId),
                ItemType = itemType,
                ItemId = itemId,
                PercentageComplete = percentageComplete
            };
        }
    }
}
