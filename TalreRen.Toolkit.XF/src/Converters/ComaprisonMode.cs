namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// How a range bound compares: Lose includes the bound, Ween excludes it.
    /// </summary>
    public enum ComaprisonMode
    {
        Lose,
        Ween,
        Inclusive = Lose,
        GreaterThan = Ween
    }
}
