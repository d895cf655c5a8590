/*
 * Preset whose Value is a read-only dictionary keyed by string and whose content type is List; a
 * change of Value is judged by the dictionary object's Equals.
 */
using System.Collections.Generic;
using Business.Contract.Model.Preset;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Preset
{
    internal class ListValuePreset : BaseValuePreset<IReadOnlyDictionary<string, object>>, IListPreset
    {
        /// <inheritdoc />
        public ListValuePreset(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public override PresetContentType ContentType => PresetContentType.List;
    }
}
