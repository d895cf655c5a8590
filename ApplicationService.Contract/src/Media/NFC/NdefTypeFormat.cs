/*
 * NDEF type name format codes; the values 0 through 7 match the three-bit field defined by the
 * NDEF standard.
 */
using System;

namespace ApplicationService.Contract.Media.NFC
{
    public enum NdefTypeFormat
    {
        Empty = 0,

        WellKnown = 1,

        Mime = 2,

        Uri = 3,

        External = 4,

        Unknown = 5,

        Unchanged = 6,

        Reserved = 7
    }
}
