namespace ApplicationService.Contract.AR
{
    /// <summary>
    /// The AR detection features a device may support.
    /// </summary>
    public enum ARDetectionFeature
    {
        /// <summary>
        /// Vision-based detection.
        /// </summary>
        Vision,

        /// <summary>
        /// Depth-based detection.
        /// </summary>
        Depth
    }
}
