/*
 * Reorders a list preset's entries to follow the name order stored under its reserved
 * "_presetListKeys" entry. That entry maps each entry name to a position, and each entry is placed
 * into an array slot by that position. The result is built from the filled slots in array order
 * and leaves out the reserved entry. A missing or non-string-sequence key list returns the input
 * unchanged, while a key list whose distinct count differs from the number of other entries
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Business.Contract.Model.Preset;
using Common.Extension;
using Presentation.Contract.Sorter.Preset;

namespace Presentation.Implementation.Presentation.Sorter.Preset
{
    public class PresetListSorter : IPresetListSorter
    {
        private const string _presetListKeys = "_presetListKeys";

        /// <inheritdoc />
        public IReadOnlyDictionary<string, object> Sort(IListPreset listPreset) => Sort(listPreset?.Value, recursiveSort: false);

        /// <inheritdoc />
        public IReadOnlyDictionary<string, object> Sort(IReadOnlyDictionary<string, object> listPresetValue, bool recursiveSort = false)
        {
            // If there is no list preset key return the original value
            if (listPresetValue == null || !listPresetValue.ContainsKey(_presetListKeys))
                return listPresetValue;

            // Every entry except the reserved one counts, so a dictionary holding only
            // "_presetListKeys" has nothing to order and is returned as is.
            var valuesCount = listPresetValue.Count - 1;
            if (valuesCount == 0)
                return listPresetValue;

            if (!(listPresetValue[_presetListKeys] is IEnumerable<string> keys))
                return listPresetValue;

            // Pairs each name with its position in the stored list, for example ["b","a"] gives
            // {b:0, a:1}; duplicate names collapse, so the count check below compares distinct
            // names.
            var keyMaps = keys.Select((v, i) => new KeyValuePair<string, int>(v, i))
                              .DistinctBy(kvp => kvp.Key)
                              .ToDictionary(kvp => kvp.Key,
                                            kvp => kvp.Value);

            // If the len of listPresetValue[_presetListKeys] != valuesCount, then
            // the list preset key map is invalid - a list preset key value did
            // not exist.
            if (keyMaps.Count != valuesCount)
                throw new Exception($"{_presetListKeys} does not contain an accurate mapping of the other preset key order. Count mismatch");

            // Slots are sized by the highest position plus one; when duplicates were collapsed,
            // some positions may stay empty.
            var sortedPresets = new KeyValuePair<string, object>?[keyMaps.Max(x => x.Value) + 1];

            foreach (var preset in listPresetValue.Where(x => x.Key != _presetListKeys))
            {
                var sortedValue = preset.Value;

                // The nested call uses the default recursiveSort of false, so only one level below
                // this dictionary is reordered.
                if (recursiveSort)
                    if (preset.Value is IReadOnlyDictionary<string, object> innerPresetDict)
                        sortedValue = Sort(innerPresetDict);

                var idx = keyMaps[preset.Key];
                sortedPresets[idx] = new KeyValuePair<string, object>(preset.Key, sortedValue);
            }

            // Empty slots are skipped; with {a:1, b:2} and order ["b","a"], b is added before a.
            return new ReadOnlyDictionary<string, object>(sortedPresets.Where(x => x.HasValue).Select(x => x.Value).ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
        }
    }
}
