namespace Data.RealmDatabase.Model.ComputedField
{
    /// <summary>
    /// The values of <see cref="RealmComputationCellAttribute.MappingType"/>.
    /// </summary>
    public static class RealmComputationCellAttributeMappingType
    {
        public const string Input = "Input";

        public const string Output = "Output";
    }
}
