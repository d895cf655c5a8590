/*
 * Base preset entity: a content type tag, the raw stored value, and creation and receipt
 * timestamps.
 */
using System;

namespace Business.Contract.Model.Preset
{
    public interface IPreset : IEntity, IEquatable<IPreset>
    {
        PresetContentType ContentType { get; }
        string RawValue { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
