using Android.Nfc;
using ApplicationService.Contract.Media.NFC;
using System;

namespace ApplicationService.Android.Extension
{
  public static class NdefRecordExtensions
  {
    /// <summary>
    /// Converts an NdefRecord to an INdefRecord instance.
    /// </summary>
    /// <param name="record">The NdefRecord to be converted. Can be null.</param>
    /// <returns>An INdefRecord representing the converted record. Returns null if the input record is null.</returns>
    public static INdefRecord ToAbstraction(this NdefRecord record)
    {
      // A null record gives null rather than an empty abstraction.
      if (record is null)
        return null;

      // The TNF value is cast directly, so NdefTypeFormat must use the same numbering as Android's
      // TNF constants. ToUri and ToMimeType return null for records that carry no URI or MIME
      // type.
      return new ApplicationService.Media.NFC.NdefRecord((NdefTypeFormat)record.Tnf, 
                            record.ToUri()?.ToString(), 
                            record.ToMimeType(), 
                            record.GetPayload());
    }

    /// <summary>
    /// Converts an array of NdefRecord objects to an array of INdefRecord instances that provide an abstraction over NDEF
    /// records.
    /// </summary>
    /// <param name="records">The array of NdefRecord objects to convert. If null, an empty array is returned.</param>
    /// <returns>An array of INdefRecord objects representing the abstraction of the input NdefRecord objects. Each element
    /// corresponds to the associated NdefRecord in the same order. Returns an empty array if the input is null.</returns>
    public static INdefRecord[] ToAbstraction(this NdefRecord[] records)
    {
      // Null input gives an empty array, unlike the single-record overload which returns null.
      if (records is null)
        return Array.Empty<INdefRecord>();

      var result = new INdefRecord[records.Length];

      // Element order is kept. A null element makes the loop throw.
      for (var i=0; i<records.Length; i++)
      {
        var value = new ApplicationService.Media.NFC.NdefRecord((NdefTypeFormat)records[i].Tnf, 
                                   records[i].ToUri()?.ToString(), 
                                   records[i].ToMimeType(), 
                                   records[i].GetPayload());
        result.SetValue(value, i);
      }

      return result;
    }
  }
}
