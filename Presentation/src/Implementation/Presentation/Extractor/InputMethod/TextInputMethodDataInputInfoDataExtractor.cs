/*
 * Returns typed text unchanged and always tags it with the manual-entry DataInputInfo, whatever
 * its content.
 */
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Presentation.Implementation.Presentation.Extractor.InputMethod
{
    public class TextInputMethodDataInputInfoDataExtractor : BaseInputMethodDataInputInfoDataExtractor<string>
    {
        protected override DataInputInfo GetDataInputInfo(string data)
        {
            return DataInputInfo.Manual;
        }

        protected override string GetText(string data)
        {
            return data;
        }
    }
}
