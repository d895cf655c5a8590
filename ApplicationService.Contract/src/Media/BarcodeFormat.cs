/*
 * A flag set of barcode families; All is 1 | 2 = 3, which covers both.
 */
using Common.Contract;
using System;

namespace ApplicationService.Contract.Media
{
    [Flags]
    public enum BarcodeFormat
    {
        OneDimension = 0x0001,

        TwoDimensions = 0x0001 << 1,

        All = OneDimension | TwoDimensions,
    }
}
