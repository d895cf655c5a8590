/*
 * Builds a process's client id as its profile code, a hyphen and its number zero-padded to the
 * profile's Digits. A null process gives null.
 */
using JetBrains.Annotations;

namespace Business.Contract.Extension.Model.Process
{
    public static class ProcessExtensions
    {
        [CanBeNull]
        public static string GetClientId(this Contract.Model.Process.IProcess process)
        {
            if (process == null)
            {
                return null;
            }

            var profile = process.ProcessProfile;
            // With no Number this stays empty, so the result ends in the hyphen, for example
            // "ABC-".
            var number = string.Empty;
            
            if (process.Number.HasValue)
            {
                // With Digits 3 and Number 42, the format is "D3" and the text is "042".
                number = process.Number.Value.ToString("D" + profile.Digits);
            }

            return profile.Code + "-" + number;
        }
    }
}
