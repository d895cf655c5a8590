/*
 * Embedded Realm layout for process display, owned by a single parent object and deleted with it.
 */
using Realms;

namespace Data.RealmDatabase.Model.Process
{
    public class RealmEmbeddedProcessDisplayTemplate : EmbeddedObject, IRealmEntity
    {
        public string Id { get; set; }

        public bool CustomPositioning { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// The four header slots share one embedded type, and any may be null when unset. Unlike
        /// the issue layout, there is no list of body field templates.
        /// </summary>
        public RealmEmbeddedProcessHeaderDisplayFieldTemplate LabelProcessHeaderFieldTemplate { get; set; }

        public bool PlanViewerPreview { get; set; }

        public RealmEmbeddedProcessHeaderDisplayFieldTemplate SubtitleProcessHeaderFieldTemplate { get; set; }

        public RealmEmbeddedProcessHeaderDisplayFieldTemplate ThumbnailProcessHeaderFieldTemplate { get; set; }

        public RealmEmbeddedProcessHeaderDisplayFieldTemplate TitleProcessHeaderFieldTemplate { get; set; }
    }
}
