using Business.Contract.Model.Resource;

namespace Business.Contract.Model.Preset
{
    /// <summary>
    /// A spreadsheet preset; its value is the workbook resource.
    /// </summary>
    public interface ISpreadsheetPreset : IValuePreset<IResource>
    {
    }
}
