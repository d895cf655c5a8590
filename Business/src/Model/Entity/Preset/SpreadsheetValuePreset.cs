/*
 * Preset whose Value is a resource and whose content type is Spreadsheet; notification, equality
 * and copying come from the value preset base.
 */
using Business.Contract.Model.Preset;
using Business.Contract.Model.Resource;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Preset
{
    internal class SpreadsheetValuePreset : BaseValuePreset<IResource>, ISpreadsheetPreset
    {
        /// <inheritdoc />
        public SpreadsheetValuePreset(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public override PresetContentType ContentType => PresetContentType.Spreadsheet;
    }
}
