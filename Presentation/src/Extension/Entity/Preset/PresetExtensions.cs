/*
 * Formats a preset for logs by Id only: an Id of "p1" gives "[Id:p1]", and a null preset gives
 * "null".
 */
using System.Collections.Generic;
using Business.Contract.Model.Preset;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Preset

{
	public static class PresetExtensions
	{
		public static string ToLogString(this IPreset preset)
		{
			if (preset == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", preset.Id }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
