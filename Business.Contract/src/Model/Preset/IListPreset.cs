using System.Collections.Generic;

namespace Business.Contract.Model.Preset
{
    /// <summary>
    /// A list preset: its value maps each key to an end value or to a deeper level of the list.
    /// </summary>
    public interface IListPreset : IValuePreset<IReadOnlyDictionary<string, object>>
    {
    }
}
