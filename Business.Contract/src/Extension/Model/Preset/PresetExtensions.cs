using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Business.Contract.Extension.Model.Preset
{
	public static class PresetExtensions
	{
		/// <summary>
		/// Follows the keys of valuePath through nested dictionaries and returns true only when the
		/// last key ends on a value that is not a dictionary.
		/// </summary>
		public static bool TryGetListPresetEndValue(
			[CanBeNull]this Contract.Model.Preset.IListPreset preset, 
			[CanBeNull]IEnumerable<string> valuePath,
			[CanBeNull]out object value)
		{
			// A null preset, a null path or an empty path all give false.
			if (preset == null || valuePath == null || !valuePath.Any())
			{
				value = null;
				return false;
			}
			
			var workingValuePath = valuePath.ToList();
			var workingValue = preset.Value;
			for (var i = 0; i < workingValuePath.Count; i++)
			{
				var valueKey = workingValuePath[i];
				// A missing key anywhere along the path ends the walk with false.
				if (!workingValue.TryGetValue(valueKey, out var currentObject))
				{
					value = null;
					return false;
				}
				
				if (currentObject is IReadOnlyDictionary<string, object> presetValueAsDictionary)
				{
					// A dictionary at the last key does not count as an end value.
					if (i == workingValuePath.Count - 1)
					{
						value = null;
						return false;
					}
					
					// Not last value but a dictionary, continue moving through the value paths.
					workingValue = presetValueAsDictionary;
				}
				else
				{
					// The value determined by the value path is not a dictionary, check if we reached the last item in the value path.
					if (i == workingValuePath.Count - 1)
					{
						value = currentObject;
						return true;
					}

					// A value found before the last key means the path goes deeper than the data.
					value = null;
					return false;
				}
			}
			
			value = null;
			return false;
		}
	}
}
