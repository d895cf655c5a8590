/*
 * Preset whose Value is a string and whose content type is Text; string equality compares content,
 * so the same text assigned again raises no change.
 */
using Business.Contract.Model.Preset;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Preset
{
    internal class TextValuePreset : BaseValuePreset<string>, ITextPreset
    {
        /// <inheritdoc />
        public TextValuePreset(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public override PresetContentType ContentType => PresetContentType.Text;
    }
}
