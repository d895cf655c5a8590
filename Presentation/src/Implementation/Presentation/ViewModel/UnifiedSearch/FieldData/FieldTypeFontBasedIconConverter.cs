/*
 * Picks the icon that represents a search field's FieldType, drawing from two icon fonts. Codes
 * without a prefix go to MaterialIconsHelper, while codes starting with "mdi-" go to
 * MaterialDesignIconsHelper. Every path returns an icon, since unlisted types fall through to a
 * default glyph.
 */
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using System;
using System.Collections.Generic;
using Common.Contract.Converter;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData
{
    /// <summary>
    /// Icons are built anew on every call; nothing is cached.
    /// </summary>
    public class FieldTypeFontBasedIconConverter : IConverter<FieldType, IFontBasedIcon>
    {
        public IFontBasedIcon Convert(FieldType fieldType)
        {
            switch (fieldType)
            {
                // Both checkbox kinds share the same check_box glyph.
                case FieldType.LinkedCheckbox:
                case FieldType.Checkbox:
                {
                    return MaterialIconsHelper.FromCode("check_box");
                }

                case FieldType.Date:
                {
                    return MaterialIconsHelper.FromCode("date_range");
                }

                case FieldType.DateTime:
                {
                    // DateTime, Decimal, Integer and PassFailNa take their glyphs from the
                    // Material Design Icons font, so these codes need the "mdi-" prefix; Date and
                    // Time use plain Material Icons codes.
                    return MaterialDesignIconsHelper.FromCode("mdi-calendar-clock");
                }

                case FieldType.Decimal:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-decimal");
                }

                case FieldType.Drawing:
                {
                    return MaterialIconsHelper.FromCode("map");
                }

                case FieldType.Image:
                {
                    return MaterialIconsHelper.FromCode("image");
                }

                case FieldType.Integer:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-numeric");
                }

                case FieldType.Link:
                {
                    return MaterialIconsHelper.FromCode("link");
                }

                case FieldType.List:
                {
                    return MaterialIconsHelper.FromCode("list");
                }

                case FieldType.Location:
                {
                    return MaterialIconsHelper.FromCode("location_on");
                }

                case FieldType.PassFailNa:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-clipboard-check-outline");
                }

                case FieldType.Signature:
                {
                    return MaterialIconsHelper.FromCode("border_color");
                }

                case FieldType.Text:
                {
                    return MaterialIconsHelper.FromCode("text_fields");
                }

                case FieldType.Time:
                {
                    return MaterialIconsHelper.FromCode("access_time");
                }

                case FieldType.UserList:
                {
                    return MaterialIconsHelper.FromCode("person");
                }

                case FieldType.TeamList:
                {
                    return MaterialIconsHelper.FromCode("group");
                }

                // Unknown and any value not listed above get the alert-circle glyph, so callers
                // never receive null from this converter.
                case FieldType.Unknown:
                default:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-alert-circle");
                }
            }
        }
    }
}
