/*
 * Builds a RealmComputationTemplate from a synced DTO. Scalar fields and the three dates are
 * copied in the initializer, and the DTO's TemplateId is stored as ItemTemplateId. The preset ids
 * are then copied into the template's SpreadSheetPresetIds collection.
 */
using Common.Extension;
using Data.RealmDatabase.Model.ComputedField;
using System;

namespace Business.Extension
{
    internal static class ComputationTemplateExtensions
    {
        public static RealmComputationTemplate ToDB(this CoreWebApi.Sync.SyncComputationTemplateDTO computationTemplateDto)
        {
            computationTemplateDto.AssertNotNull(nameof(computationTemplateDto));

            // Each DateTimeOffset takes its offset from the Kind of the source DateTime: the
            // offset is zero for Utc and the machine's local offset otherwise.
            var computationTemplate = new RealmComputationTemplate()
            { 
                Id = computationTemplateDto.Id,
                CreatedDate = new DateTimeOffset(computationTemplateDto.CreatedDate),
                ReceivedDate = new DateTimeOffset(computationTemplateDto.ReceivedDate),
                SyncedDate = new DateTimeOffset(computationTemplateDto.SyncedDate),
                ItemType = computationTemplateDto.ItemType,
                Spreadsheet = computationTemplateDto.Spreadsheet,
                ItemTemplateId = computationTemplateDto.TemplateId,
            };

            // With a null PresetIds the collection is left as the new object holds it. Otherwise
            // it is emptied and refilled in the DTO's order, and any duplicates are kept.
            if (computationTemplateDto.PresetIds != null)
            { 
                computationTemplate.SpreadSheetPresetIds.Clear();
                foreach (var presetId in computationTemplateDto.PresetIds)
                {
                    computationTemplate.SpreadSheetPresetIds.Add(presetId);
                }
            }

            return computationTemplate;
        }
    }
}
