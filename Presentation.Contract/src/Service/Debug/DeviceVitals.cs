using System;

namespace Presentation.Contract.Service.Debug
{
    /// <summary>
    /// Device vitals enumeration.
    /// </summary>
    [Flags]
    public enum DeviceVitals
    {
        /// <summary>
        /// No vitals chosen
        /// </summary>
        None = 0,

        /// <summary>
        /// CPU device vitals
        /// </summary>
        CPUUsage = 1,

        /// <summary>
        /// Memory device vitals
        /// </summary>
        Memory = 2
    }
}
