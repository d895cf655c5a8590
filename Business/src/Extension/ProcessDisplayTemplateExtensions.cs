/*
 * Builds an embedded Realm display template from its sync DTO, copying the icon and layout flags
 * and converting the label, subtitle, thumbnail and title header field templates through
 * ProcessDisplayFieldTemplateExtensions.
 */
namespace Business.Extension
{
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;

    internal static class ProcessDisplayTemplateExtensions
    {
        public static RealmEmbeddedProcessDisplayTemplate ToDB(
            this SyncProcessDisplayTemplateDTO processDisplayTemplateDTO)
        {
            processDisplayTemplateDTO.AssertNotNull(nameof(processDisplayTemplateDTO));

            // The four nested conversions use no null-conditional. Each header field template DTO
            // is therefore passed straight to the field template conversion and meets its not-null
            // assertion; an absent one is not turned into null here.
            return new RealmEmbeddedProcessDisplayTemplate()
            {
                Id = processDisplayTemplateDTO.Id,
                Icon = processDisplayTemplateDTO.Icon,
                CustomPositioning = processDisplayTemplateDTO.CustomPositioning,
                PlanViewerPreview = processDisplayTemplateDTO.PlanViewerPreview,
                LabelProcessHeaderFieldTemplate = processDisplayTemplateDTO.LabelProcessHeaderFieldTemplate.ToDB(),
                SubtitleProcessHeaderFieldTemplate = processDisplayTemplateDTO.SubtitleProcessHeaderFieldTemplate.ToDB(),
                ThumbnailProcessHeaderFieldTemplate = processDisplayTemplateDTO.ThumbnailProcessHeaderFieldTemplate.ToDB(),
                TitleProcessHeaderFieldTemplate = processDisplayTemplateDTO.TitleProcessHeaderFieldTemplate.ToDB(),
            };
        }
    }
}
