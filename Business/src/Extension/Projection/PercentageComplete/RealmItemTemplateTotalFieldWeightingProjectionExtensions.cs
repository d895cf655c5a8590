using Data.RealmDatabase.Model.Projection.PercentageComplete;

namespace Business.Extension.Projection.PercentageComplete
{
    /// <summary>
    /// Static helper class for performing operations or information gathering on project entities
    /// </summary>
    public static class RealmItemTemplateTotalFieldWeightingProjectionExtensions
    {
        /// <summary>
        /// Returns whether or not the item's template is compatible with calculating percentage complete values
        /// </summary>
        /// <param name="projection">Instance to base determinant on</param>
        /// <returns>Whether or not the template is compatible with percentage complete calculation</returns>
        public static bool IsTemplateCompatibleWithPercentageComplete(this RealmItemTemplateTotalFieldWeightingProjection projection)
        {
            // A weighting of -1 and any value of zero or below both count as incompatible; only a
            // strictly positive total allows percentage complete, which avoids dividing by zero or
            // a negative total.
            return projection.TotalFieldWeighting != -1 && projection.TotalFieldWeighting > 0;
        }
    }
}
