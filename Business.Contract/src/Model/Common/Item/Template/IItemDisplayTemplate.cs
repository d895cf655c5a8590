/*
 * Display template for an item, generic over its header entry type. It has four header slots
 * (label, thumbnail, title, subtitle), all of the same THeaderFieldTemplate type, plus an icon and
 * flags for custom positioning and plan viewer preview.
 */
using System;

namespace Business.Contract.Model.Common.Item.Template
{
    public interface IItemDisplayTemplate<THeaderFieldTemplate> : IEntity where THeaderFieldTemplate : IHeaderDisplayFieldTemplate
    {
        String Icon { get; }
        Boolean CustomPositioning { get; }
        Boolean PlanViewerPreview { get; }
        THeaderFieldTemplate LabelHeaderFieldTemplate { get; }
        THeaderFieldTemplate ThumbnailHeaderFieldTemplate { get; }
        THeaderFieldTemplate TitleHeaderFieldTemplate { get; }
        THeaderFieldTemplate SubtitleHeaderFieldTemplate { get; }
    }
}
