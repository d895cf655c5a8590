/*
 * Lets a record-date label converter take an ISynchronizable directly. It unpacks the created
 * date, the received date and the ExistsOnServer flag into the converter's three-argument Convert.
 */
namespace Presentation.Extension.Converter.RecordDateLabel
{
    using Business.Contract.Model;

    using Presentation.Contract.Converter.RecordDateLabel;

    public static class IRecordDateLabelConverterExtensions
    {
        public static TRecordDateLabel Convert<TRecordDateLabel>(
            this IRecordDateLabelConverter<TRecordDateLabel> converter,
            ISynchronizable synchronizable)
        {
            return converter.Convert(synchronizable.CreatedDate, synchronizable.ReceivedDate, synchronizable.ExistsOnServer);
        }
    }
}
