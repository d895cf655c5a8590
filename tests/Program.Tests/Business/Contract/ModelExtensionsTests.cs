/*
 * Checks extension methods on fake models: walking a list preset's nested dictionaries along a
 * path, formatting an issue's client id from its profile, and reading scanning details from data
 * input info.
 */
using System.Collections.Generic;
using Business.Contract.Extension.Model.Common.Field.History.MetaData;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Extension.Model.Preset;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Preset;
using Common.Extension;
using Xunit;

namespace Program.Tests.Business.Contract
{
    public class ModelExtensionsTests
    {
        [Theory]
        [InlineData("Floor 1|Room A", true, "A1")]
        [InlineData("Floor 1", false, null)]
        [InlineData("Floor 1|Room B", false, null)]
        [InlineData("Roof|Edge", false, null)]
        [InlineData("", false, null)]
        public void ListPresetEndValueFollowsThePathToALeaf(string path, bool found, object expected)
        {
            // "Floor 1" holds a further dictionary, while "Roof" is already a leaf.
            var preset = Fake.Of<IListPreset>(("Value", new Dictionary<string, object>
            {
                ["Floor 1"] = new Dictionary<string, object> { ["Room A"] = "A1" },
                ["Roof"] = "R",
            }));

            // A value is found only when the path ends exactly on a leaf. "Floor 1" stops on a
            // dictionary, "Room B" is missing, "Roof|Edge" runs past the leaf "R", and "" splits
            // into no steps. Every failure leaves value null.
            Assert.Equal(found, preset.TryGetListPresetEndValue(path.Split('|', System.StringSplitOptions.RemoveEmptyEntries), out var value));
            Assert.Equal(expected, value);
        }

        [Fact]
        public void IssueClientIdPadsTheNumberToTheProfileDigits()
        {
            // Digits arrives as a string; 42 padded to four digits gives "DEF-0042".
            var profile = Fake.Of<IIssueProfile>(("Code", "DEF"), ("Digits", "4"));

            Assert.Equal("DEF-0042", Fake.Of<IIssue>(("IssueProfile", profile), ("Number", (int?)42)).GetClientId());
            // Without a number, only the code and the dash remain.
            Assert.Equal("DEF-", Fake.Of<IIssue>(("IssueProfile", profile)).GetClientId());
            Assert.Null(((IIssue)null).GetClientId());
        }

        [Fact]
        public void ScannedInputKeepsOnlyTheContentHash()
        {
            // Tag id bytes 0x0A 0xFF become the uppercase hex "0AFF", and the content is kept only
            // as its SHA-256 hash.
            Assert.True(DataInputInfo.FromNFCTagScanning(new byte[] { 0x0A, 0xFF }, "tag content").TryGetScanningInfo(out var nfc));
            Assert.Equal(ScanningType.NFC, nfc.ScanningType);
            Assert.Equal("tag content".ComputeSha256Hash(), nfc.ContentHash);
            Assert.Equal("0AFF", ((NFCScanningInfoExtra)nfc.Extra).TagIdentifier);

            // Manual input and a null info both report no scanning.
            Assert.False(DataInputInfo.Manual.TryGetScanningInfo(out _));
            Assert.False(((IDataInputInfo)null).TryGetScanningInfo(out _));
        }
    }
}
