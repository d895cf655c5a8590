/*
 * Stores the total field weighting worked out for one item template. The key joins the template
 * type and template id into one string, so each template has at most one row.
 */
using Realms;

namespace Data.RealmDatabase.Model.Projection.PercentageComplete
{
    public class RealmItemTemplateTotalFieldWeightingProjection : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string ItemTemplateId { get; set; }

        public string ItemTemplateType { get; set; }

        public double TotalFieldWeighting { get; set; }

        /// <summary>
        /// The id of the projection of item template <paramref name="itemTemplateId"/> of type <paramref name="itemTemplateType"/>.
        /// </summary>
        public static string GetId(string itemTemplateType, string itemTemplateId)
        {
            // Example: type "FormTemplate" and id "7" give "FormTemplate:7". A null part counts as
            // empty in C# concatenation, so null and "7" give ":7".
            return itemTemplateType + ":" + itemTemplateId;
        }

        /// <summary>
        /// Id is always built through GetId, so it cannot drift from ItemTemplateType and
        /// ItemTemplateId.
        /// </summary>
        public static RealmItemTemplateTotalFieldWeightingProjection Create(string itemTemplateType, string itemTemplateId, double totalFieldWeighting)
        {
            return new RealmItemTemplateTotalFieldWeightingProjection
            {
                Id = GetId(itemTemplateType, itemTemplateId),
                ItemTemplateType = itemTemplateType,
                ItemTemplateId = itemTemplateId,
                TotalFieldWeighting = totalFieldWeighting
            };
        }
    }
}
