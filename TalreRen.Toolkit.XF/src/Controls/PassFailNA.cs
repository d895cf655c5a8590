namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Value of a pass / fail / not-applicable checkbox.
    /// </summary>
    public enum PassFailNA
    {
        None,
        Pass,
        Fail,
        NA
    }
}
