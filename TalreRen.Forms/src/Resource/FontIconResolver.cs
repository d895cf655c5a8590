/*
 * Maps logical icon names used across the UI to font-glyph icons, and converts a matching entry
 * into a FontIcon for display. The static dictionary is built once, on first use of the resolver
 * type. Each entry's glyph is created at that point by a per-font helper from a code string. A few
 * entries wrap a per-platform choice in the nested decorator, which reads the running platform
 * during that same one-time build and then forwards the chosen icon's font, value and label.
 * TryGetFontIcon reads the shared dictionary and reports an unknown name by its return value
 * instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using TalreRen.Forms.Extensions;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;

namespace TalreRen.Forms.Resource
{
    /// <summary>
    /// Resolver over the shared static table. It keeps no instance state, so every instance answers
    /// the same way and sees any change made to the table, including a replacement of the field
    /// itself.
    /// </summary>
    public class FontIconResolver : IFontIconResolver
    {
        /// <summary>
        /// Public, non-readonly table from icon name to glyph, filled by a collection initializer
        /// that calls Add for each pair. A repeated key therefore throws ArgumentException while
        /// the type initializes, and every later use of the type then fails. Keys use the default
        /// ordinal, case-sensitive string comparer, so "accept" does not find "Accept". Several
        /// names share one code string, for example Accept and ActionSuccess, yet each gets its own
        /// FromCode call. Back, EndDate and StartDate choose per platform. CheckboxNA holds a
        /// localized text read once here, so a later culture change does not update it.
        /// </summary>
        public static IDictionary<string, IFontBasedIcon> Icons =
            new Dictionary<string, IFontBasedIcon>
            {
                { "Accept", FontAwesomeHelper.FromCode("fas fa-check-circle") },
                { "ActionSuccess", FontAwesomeHelper.FromCode("fas fa-check-circle") },
                { "Add", FontAwesomeHelper.FromCode("fas fa-plus") },
                { "AddTeam", MaterialIconsHelper.FromCode("group_add") },
                { "AddUser", MaterialIconsHelper.FromCode("person_add") },
                { "AggregatedHistory", MaterialIconsHelper.FromCode("timeline") },
                { "Alert", MaterialDesignIconsHelper.FromCode("mdi-alert-outline") },
                { "ARMeasure", MaterialDesignIconsHelper.FromCode("mdi-ruler") },
                { "Assign", MaterialDesignIconsHelper.FromCode("mdi-account-box-outline") },
                { "AutoFill", MaterialDesignIconsHelper.FromCode("mdi-square-edit-outline") },
                { "Back",
                    new PlatformSpecificFontBasedIcon(
                        new (string Platform, IFontBasedIcon Icon)[]
                        {
                            ("Android", FontAwesomeHelper.FromCode("fas fa-arrow-left")),
                            ("iOS", FontAwesomeHelper.FromCode("fas fa-chevron-left"))
                        })
                },
                { "Backspace", MaterialIconsHelper.FromCode("backspace") },
                { "Bookmark", MaterialIconsHelper.FromCode("bookmark") },
                { "Brush", MaterialIconsHelper.FromCode("brush") },
                { "Category", MaterialIconsHelper.FromCode("category") },
                { "Camera", MaterialDesignIconsHelper.FromCode("mdi-camera") },
                { "CameraSwitch", MaterialIconsHelper.FromCode("switch_camera") },
                { "Cancel", IcoFontHelper.FromCode("icofont-close-line") },
                { "CheckboxCross", MaterialDesignIconsHelper.FromCode("mdi-close") },
                {
                    "CheckboxNA",
                    new FontBasedIcon(FontBasedIconFontType.Unknown, Strings.PassFailNaFieldNa, null)
                },
                { "CheckForUpdate", IcoFontHelper.FromCode("icofont-refresh") },
                { "CheckMark", IcoFontHelper.FromCode("icofont-check-alt") },
                { "ChronologicalHistory", MaterialIconsHelper.FromCode("list") },
                { "Close", IcoFontHelper.FromCode("icofont-close") },
                { "Comment", MaterialIconsHelper.FromCode("comment") },
                { "Computer", MaterialIconsHelper.FromCode("computer") },
                { "Copy", FontAwesomeHelper.FromCode("far fa-copy") },
                { "CreatedDate", MaterialIconsHelper.FromCode("event") },
                { "DashboardReport", FontAwesomeHelper.FromCode("far fa-copy") },
                { "Delete", MaterialDesignIconsHelper.FromCode("mdi-delete") },
                { "Detail", FontAwesomeHelper.FromCode("far fa-list-alt") },
                { "DeselectAll", MaterialDesignIconsHelper.FromCode("mdi-select-off") },
                { "Document", MaterialIconsHelper.FromCode("folder") },
                { "DocumentBundle", FontAwesomeHelper.FromCode("fas fa-tags") },
                { "Download", FontAwesomeHelper.FromCode("fas fa-download") },
                { "DownloadedDocument", MaterialDesignIconsHelper.FromCode("mdi-cloud-download") },
                { "DismissLeftSideView", FontAwesomeHelper.FromCode("fas fa-chevron-left") },
                { "DisplaySettings", MaterialIconsHelper.FromCode("settings") },
                { "Drawing", MaterialDesignIconsHelper.FromCode("mdi-map") },
                { "DragHandle", IcoFontHelper.FromCode("icofont-hand-drag") },
                { "DropdownArrow", MaterialDesignIconsHelper.FromCode("mdi-chevron-down") },
                { "Edit", MaterialDesignIconsHelper.FromCode("mdi-pencil") },
                { "Email", MaterialDesignIconsHelper.FromCode("mdi-email") },
                {
                    "EndDate",
                    new PlatformSpecificFontBasedIcon(
                        new (string Platform, IFontBasedIcon Icon)[]
                        {
                            ("iOS", MaterialDesignIconsHelper.FromCode("mdi-calendar-end")),
                            ("Android", MaterialIconsHelper.FromCode("event"))
                        })
                },
                { "Export", FontAwesomeHelper.FromCode("fas fa-file-export") },
                { "ExpanderCollapsed", FontAwesomeHelper.FromCode("fas fa-chevron-down") },
                { "ExpanderExpanded", FontAwesomeHelper.FromCode("fas fa-chevron-up") },
                { "ExternalReference", MaterialIconsHelper.FromCode("bookmark") },
                { "Favorite", MaterialDesignIconsHelper.FromCode("mdi-star-outline") },
                { "FieldEditSnapshotShow", MaterialDesignIconsHelper.FromCode("mdi-pencil") },
                { "FieldEditSnapshotHide", MaterialDesignIconsHelper.FromCode("mdi-pencil-off") },
                { "FieldTemplateRevision", MaterialDesignIconsHelper.FromCode("mdi-timeline-text") },
                { "Filter", MaterialDesignIconsHelper.FromCode("mdi-filter") },
                { "FlashOn", MaterialIconsHelper.FromCode("flash_on") },
                { "FlashOff", MaterialIconsHelper.FromCode("flash_off") },
                { "FormViewerExternalEditor", MaterialDesignIconsHelper.FromCode("mdi-file-table") },
                { "FormViewerInlineEditor", MaterialDesignIconsHelper.FromCode("mdi-format-list-text") },
                { "Hexadecimal", MaterialDesignIconsHelper.FromCode("mdi-hexadecimal") },
                { "History", MaterialIconsHelper.FromCode("history") },
                { "Home", FontAwesomeHelper.FromCode("fas fa-home") },
                { "Image", MaterialIconsHelper.FromCode("image") },
                { "ImageCustomQuality", MaterialDesignIconsHelper.FromCode("mdi-account-cog") },
                { "ImageHighQuality", MaterialDesignIconsHelper.FromCode("mdi-gauge-full") },
                { "ImageLowQuality", MaterialDesignIconsHelper.FromCode("mdi-gauge-empty") },
                { "ImageMediumQuality", MaterialDesignIconsHelper.FromCode("mdi-gauge-low") },
                { "Info", FontAwesomeHelper.FromCode("fas fa-info-circle") },
                { "Invisible", MaterialIconsHelper.FromCode("visibility_off") },
                { "ImageLoadingFailed", MaterialIconsHelper.FromCode("cloud_off") },
                { "Issue", FontAwesomeHelper.FromCode("fas fa-map-pin") },
                { "ItemController", MaterialIconsHelper.FromCode("vpn_key") },
                { "ItemProfile", FontAwesomeHelper.FromCode("fa-clipboard") },
                { "LineThickness", MaterialIconsHelper.FromCode("line_weight") },
                { "Link", MaterialIconsHelper.FromCode("link") },
                { "LinkEmpty", MaterialDesignIconsHelper.FromCode("mdi-link-variant-remove") },
                { "LinkNew", MaterialIconsHelper.FromCode("add_link") },
                { "LinkReference", MaterialIconsHelper.FromCode("zoom_in_map") },
                { "ListItemDisclosure", FontAwesomeHelper.FromCode("fas fa-angle-right") },
                { "Location", FontAwesomeHelper.FromCode("fas fa-map-marker-alt") },
                { "Menu", FontAwesomeHelper.FromCode("fas fa-bars") },
                { "Minus", FontAwesomeHelper.FromCode("fas fa-minus") },
                { "MoreActions", MaterialDesignIconsHelper.FromCode("mdi-dots-vertical") },
                { "NavigationBackward", FontAwesomeHelper.FromCode("fas fa-arrow-left") },
                { "NavigationForward", FontAwesomeHelper.FromCode("fas fa-arrow-right") },
                { "Next", MaterialDesignIconsHelper.FromCode("mdi-chevron-right") },
                { "NFC", MaterialDesignIconsHelper.FromCode("mdi-nfc-variant") },
                { "NotSynced", MaterialIconsHelper.FromCode("sync_disabled") },
                { "OpenFullScreen", MaterialIconsHelper.FromCode("open_in_full") },
                { "OrderChronologicallyAscending", MaterialDesignIconsHelper.FromCode("mdi-sort-clock-ascending-outline") },
                { "OrderChronologicallyDescending", MaterialDesignIconsHelper.FromCode("mdi-sort-clock-descending-outline") },
                { "Panorama", MaterialDesignIconsHelper.FromCode("mdi-panorama-variant") },
                { "Phone", MaterialIconsHelper.FromCode("smartphone") },
                { "PhotoGallery", MaterialDesignIconsHelper.FromCode("mdi-image-multiple-outline") },
                { "PlanViewer", MaterialDesignIconsHelper.FromCode("mdi-map") },
                { "PlanViewerPin", FontAwesomeHelper.FromCode("fas fa-map-pin") },
                { "Plus", FontAwesomeHelper.FromCode("fas fa-plus") },
                { "Previous", MaterialDesignIconsHelper.FromCode("mdi-chevron-left") },
                { "Process", MaterialIconsHelper.FromCode("description") },
                { "QrCode", IcoFontHelper.FromCode("icofont-qr-code") },
                { "ReceivedDate", MaterialDesignIconsHelper.FromCode("mdi-database-arrow-up") },
                { "Redo", IcoFontHelper.FromCode("icofont-redo") },
                { "Reject", FontAwesomeHelper.FromCode("fas fa-times-circle") },
                { "Reload", MaterialDesignIconsHelper.FromCode("mdi-refresh") },
                { "Reply", MaterialIconsHelper.FromCode("reply") },
                { "ResizingDragHandle", MaterialIconsHelper.FromCode("drag_handle") },
                { "RunDiagnostic", MaterialDesignIconsHelper.FromCode("mdi-play-circle-outline") },
                { "Save", IcoFontHelper.FromCode("icofont-save") },
                { "Search", FontAwesomeHelper.FromCode("fas fa-search") },
                { "SelectAll", MaterialDesignIconsHelper.FromCode("mdi-select-all") },
                { "SelectInputMethod", MaterialDesignIconsHelper.FromCode("mdi-line-scan") },
                { "SelectMultipleLocations", MaterialDesignIconsHelper.FromCode("mdi-selection-multiple-marker") },
                { "Share", MaterialIconsHelper.FromCode("share") },
                { "SortAlphabeticalAscending", MaterialDesignIconsHelper.FromCode("mdi-sort-alphabetical-ascending") },
                { "SortAlphabeticalDescending", MaterialDesignIconsHelper.FromCode("mdi-sort-alphabetical-descending") },
                { "SortBy", MaterialDesignIconsHelper.FromCode("mdi-sort") },
                { "SortDateAscending", MaterialDesignIconsHelper.FromCode("mdi-sort-calendar-ascending") },
                { "SortDateDescending", MaterialDesignIconsHelper.FromCode("mdi-sort-calendar-descending") },
                { "Signature", MaterialDesignIconsHelper.FromCode("mdi-draw") },
                {
                    "StartDate",
                    new PlatformSpecificFontBasedIcon(
                        new (string Platform, IFontBasedIcon Icon)[]
                        {
                    ("iOS", MaterialDesignIconsHelper.FromCode("mdi-calendar-start")),
                    ("Android", MaterialIconsHelper.FromCode("today"))
                        })
                },
                { "Status", MaterialIconsHelper.FromCode("track_changes") },
                { "StatusHistory", FontAwesomeHelper.FromCode("fas fa-history") },
                { "Sticker", MaterialDesignIconsHelper.FromCode("mdi-shape-outline") },
                { "Subscribe", MaterialIconsHelper.FromCode("notifications_none") },
                { "Sync", FontAwesomeHelper.FromCode("fas fa-sync") },
                { "SynchronizationStepFailure", MaterialDesignIconsHelper.FromCode("mdi-alert-octagon-outline") },
                { "SynchronizationStepSuccess", MaterialDesignIconsHelper.FromCode("mdi-check-circle-outline") },
                { "Team", MaterialIconsHelper.FromCode("people") },
                { "TextSize", MaterialDesignIconsHelper.FromCode("mdi-format-size") },
                { "ThemeLightDark", MaterialDesignIconsHelper.FromCode("mdi-theme-light-dark") },
                { "Toolbox", MaterialDesignIconsHelper.FromCode("mdi-toolbox") },
                { "Translate", MaterialDesignIconsHelper.FromCode("mdi-translate") },
                { "Undo", IcoFontHelper.FromCode("icofont-undo") },
                { "Unlink", MaterialIconsHelper.FromCode("link_off") },
                { "User", MaterialIconsHelper.FromCode("person") },
                { "UserMention", MaterialIconsHelper.FromCode("forward") },
                { "Video", MaterialDesignIconsHelper.FromCode("mdi-video") },
                { "VideoRecordingStart", MaterialDesignIconsHelper.FromCode("mdi-radiobox-marked") },
                { "VideoRecordingStop", MaterialDesignIconsHelper.FromCode("mdi-stop-circle-outline") },
                { "Visible", MaterialIconsHelper.FromCode("visibility") },
                { "Warning", MaterialDesignIconsHelper.FromCode("mdi-alert-box") },
                { "Zoom", MaterialDesignIconsHelper.FromCode("mdi-magnify-plus-outline") },
                { "ZoomIn", MaterialDesignIconsHelper.FromCode("mdi-magnify-plus-outline") },
                { "ZoomOut", MaterialDesignIconsHelper.FromCode("mdi-magnify-minus-outline") },
                { "ZoomToFit", MaterialDesignIconsHelper.FromCode("mdi-fit-to-page-outline") },
            };

        /// <summary>
        /// Try-pattern lookup. A known key yields true and a FontIcon converted from the entry; any
        /// other key yields false and null. The conversion runs on each successful call, and
        /// nothing is cached here. With the default Dictionary, a null key is not treated as a
        /// miss: the dictionary throws ArgumentNullException instead of returning false.
        /// </summary>
        public bool TryGetFontIcon(string key, out FontIcon fontIcon)
        {
            // Despite its name, the variable holds whichever entry matched, plain or per-platform;
            // both kinds expose the same interface.
            if (Icons.TryGetValue(key, out var platformSpecificIcon))
            {
                // The conversion receives the entry only through IFontBasedIcon, so per-platform
                // wrappers need no special case here.
                fontIcon = platformSpecificIcon.ToFontIcon();
                // True is returned only after the out value has been assigned from the matched
                // entry.
                return true;
            }

            // The out parameter must be assigned on every path. Null marks the miss, so callers
            // should test the return value rather than the out value.
            fontIcon = null;
            // A missing name is not an error here; any fallback, such as hiding the icon, is left
            // to the caller.
            return false;
        }

        /// <summary>
        /// Decorator that picks one icon from a list of (platform, icon) pairs when it is
        /// constructed, then forwards every IFontBasedIcon member to that icon. Because the
        /// instances live in the static table, the choice is made once, when the table is built,
        /// and is never re-evaluated.
        /// </summary>
        private class PlatformSpecificFontBasedIcon : IFontBasedIcon
        {
            /// <summary>
            /// The icon selected for the running platform. It is fixed after construction, so all
            /// three forwarding properties describe the same glyph.
            /// </summary>
            private readonly IFontBasedIcon _innerFontBasedIcon;

            /// <summary>
            /// Accepts any sequence of pairs, and order matters because the first pair whose
            /// platform matches wins. For example, on Android the Back entry resolves to "fas
            /// fa-arrow-left", and on iOS to "fas fa-chevron-left".
            /// </summary>
            public PlatformSpecificFontBasedIcon(IEnumerable<(string Platform, IFontBasedIcon Icon)> iconOnPlatforms)
            {
                // The sequence is asserted non-null before FirstOrDefault below enumerates it.
                iconOnPlatforms.AssertNotNull(nameof(iconOnPlatforms));
                // Platform names are compared with ==, an ordinal, case-sensitive match against
                // Device.RuntimePlatform, so tags must be spelled exactly like its values, such as
                // "iOS" and "Android". When no pair matches, FirstOrDefault returns the default
                // tuple, whose Icon is null. In this table that happens on any platform other than
                // those two.
                _innerFontBasedIcon =
                    iconOnPlatforms.FirstOrDefault(x => x.Platform == Device.RuntimePlatform).Icon;
                // This assertion is the only guard for the unmatched case. Without an inner icon,
                // each forwarding property below would dereference null on first access.
                _innerFontBasedIcon.AssertNotNull(nameof(_innerFontBasedIcon));
            }

            /// <summary>
            /// Forwards the font family of the chosen icon. The family may therefore differ by
            /// platform for the same name, since EndDate's two pairs come from different helpers.
            /// </summary>
            public FontBasedIconFontType Font => _innerFontBasedIcon.Font;

            /// <summary>
            /// Forwards the chosen glyph's value; the pairs that were not chosen are never visible
            /// to callers.
            /// </summary>
            public string Value => _innerFontBasedIcon.Value;

            /// <summary>
            /// Forwards the chosen icon's label unchanged.
            /// </summary>
            public string Label => _innerFontBasedIcon.Label;
        }
    }
}
