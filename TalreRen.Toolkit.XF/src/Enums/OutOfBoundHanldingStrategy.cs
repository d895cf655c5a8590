namespace TalreRen.Toolkit.XF.Enums
{
    /// <summary>
    /// What a selector does with an index outside its list.
    /// </summary>
    public enum OutOfBoundHanldingStrategy
    {
        ReturnNull,
        ReturnFirstOrDefault,
        ThrowException
    }
}
