namespace Business.Contract.Model.Preset
{
    /// <summary>
    /// A text preset.
    /// </summary>
    public interface ITextPreset : IValuePreset<string>
    {
    }
}
