namespace ApplicationService.Contract.AR
{
    /// <summary>
    /// The measured distance unit.
    /// </summary>
    public enum DistanceUnit
    {
        /// <summary>
        /// Meters.
        /// </summary>
        Meter,

        /// <summary>
        /// Centimeters.
        /// </summary>
        Centimeter,

        /// <summary>
        /// Inch.
        /// </summary>
        Inch
    }
}
