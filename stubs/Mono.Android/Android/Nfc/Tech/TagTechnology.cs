// Stands in for Android.Nfc.Tech's technologies (Ndef, NfcV, NfcA, NfcB, NfcF, IsoDep, MifareClassic,
// MifareUltralight): the host reads no tag, so Get gives a technology only to a tag that lists it, and NfcV
// answers no command.
using System;
using System.Linq;

namespace Android.Nfc.Tech
{
    public sealed partial class Ndef : Java.Lang.Object
    {
        public static Ndef Get(Tag tag) => Lists<Ndef>(tag) ? new Ndef() : null;

        public int MaxSize { get; set; }

        public NdefMessage CachedNdefMessage { get; set; }

        internal static bool Lists<T>(Tag tag) => tag.GetTechList().Contains(Java.Lang.Class.FromType(typeof(T)).Name);
    }

    public sealed partial class NfcV : Java.Lang.Object
    {
        public static NfcV Get(Tag tag) => Ndef.Lists<NfcV>(tag) ? new NfcV() : null;

        public void Connect() => throw new Java.IO.IOException();

        public byte[] Transceive(byte[] data) => throw new Java.IO.IOException();
    }

    public sealed partial class NfcA : Java.Lang.Object
    {
    }

    public sealed partial class NfcB : Java.Lang.Object
    {
    }

    public sealed partial class NfcF : Java.Lang.Object
    {
    }

    public sealed partial class IsoDep : Java.Lang.Object
    {
    }

    public sealed partial class MifareClassic : Java.Lang.Object
    {
    }

    public sealed partial class MifareUltralight : Java.Lang.Object
    {
    }
}
