/*
 * Maps a synced computation cell attribute DTO onto a new RealmComputationCellAttribute. The cell
 * address, sheet name and version reference come from the DTO, while the owning template and the
 * mapping type are supplied by the caller.
 */
using Common.Extension;
using Data.RealmDatabase.Model.ComputedField;

namespace Business.Extension
{
    internal static class ComputationCellAttributeExtensions
    {
        public static RealmComputationCellAttribute ToDB(this CoreWebApi.Sync.SyncComputationCellAttributeDTO computationCellAttributeDto, RealmComputationTemplate realmComputationTemplate, string mappingType)
        {
            computationCellAttributeDto.AssertNotNull(nameof(computationCellAttributeDto));

            // A null template is accepted: the template link and RealmComputationTemplateId then
            // both stay null, because the id is read with the null-conditional operator.
            return new RealmComputationCellAttribute()
            {
                CellAddress = computationCellAttributeDto.Cell,
                FieldVersionReference = computationCellAttributeDto.VersionReference,
                WorksheetName = computationCellAttributeDto.Sheet,
                RealmComputationTemplate = realmComputationTemplate,
                RealmComputationTemplateId = realmComputationTemplate?.Id,
                MappingType = mappingType
            };
        }
    }
}
