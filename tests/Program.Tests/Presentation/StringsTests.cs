/*
 * Reads every public static string property of Strings by reflection, pins their count and checks
 * that no text is blank. Each key's argument count comes from the two name lists, one by default.
 * A text with placeholders, or a key listed for more arguments, must have its highest placeholder
 * index one below that count and must format with that many null arguments.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Presentation.Resources.i18n;
using Xunit;

namespace Program.Tests.Presentation
{
    /// <summary>
    /// Every text the Strings class reads ships, and each one with placeholders has as many as
    /// the arguments its callers pass: one, unless the key is named below.
    /// </summary>
    public class StringsTests
    {
        /// <summary>
        /// Keys whose callers pass two arguments, one space between names; a key in neither list is
        /// expected to take one argument or none.
        /// </summary>
        private const string TwoArguments =
            "AddProcessMultiInstancesViewTitle ApplicationCompatibilityCheckingUpdateRequiredDialogMessage "
            + "DocumentDownloaderServiceDocumentDownloadDialogMessage "
            + "DocumentRepositoryDocumentBrowserDownloadMessage FieldEditNumberWithMaxRangeMessage "
            + "FieldEditNumberWithMinRangeMessage IssueDetailViewCreatedByUserTitle "
            + "IssueEditAddIssueMultiInstancesViewTitle IssueFinderWithSubcategoryResultCountMessage "
            + "ItemServiceItemCreationInProgressMessage ItemServiceMultiItemCreationInProgressMessage "
            + "LinkFieldLinkExistingIssueWithSubcategoryResultCountMessage "
            + "LinkFieldLinkExistingIssueWithSubcategorySelectedCountMessage "
            + "LinkFieldLinkExistingProcessWithSubcategoryResultCountMessage "
            + "LinkFieldLinkExistingProcessWithSubcategorySelectedCountMessage "
            + "LinkFieldLinkItemFromPlanViewerItemWithSubcategorySelectedCountMessage "
            + "LinkFieldViewEditIssueLinkWithSubcategoryViewTitle "
            + "LinkFieldViewEditProcessLinkWithSubcategoryViewTitle ProcessDetailViewCreatedByUserTitle "
            + "ProcessFinderWithSubcategoryResultCountMessage ProjectLastSynchronizationDateMessage "
            + "ProjectSynchronizationDataDownloadStepProcessedChunkCountOverTotalMessage "
            + "ProjectSynchronizationResourceDownloadProcessedResourceCountMessage";

        private const string ThreeArguments =
            "AndroidLowMemoryForegroundServiceNotificationMessage FieldEditNumberWithMinAndMaxRangeMessage";

        [Fact]
        public void EveryKeyHasATextThatItsCallersCanFormat()
        {
            var texts = typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .ToDictionary(p => p.Name, p => (string)p.GetValue(null));

            // The number of keys is pinned, so adding or removing a text means changing this count
            // too.
            Assert.Equal(1039, texts.Count);
            foreach (var (key, text) in texts)
            {
                Assert.False(string.IsNullOrWhiteSpace(text), key);
                // The three-argument list is checked first, so a key in both lists expects three.
                var arguments = ThreeArguments.Split(' ').Contains(key) ? 3 : TwoArguments.Split(' ').Contains(key) ? 2 : 1;
                // The placeholders {0}..{n-1}, n being the arguments the callers pass.
                var placeholders = Regex.Matches(text, @"\{(\d+)").Select(m => int.Parse(m.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
                // The count goes by the highest index, so a text with {0} and {2} but no {1}
                // counts 3; a one-argument key with no placeholders is skipped, while a listed key
                // with none fails.
                if (placeholders > 0 || arguments > 1)
                {
                    Assert.True(placeholders == arguments, key);
                    // string.Format throws FormatException on a malformed item such as an unclosed
                    // brace, which the regex count alone would miss.
                    string.Format(text, new object[arguments]);
                }
            }
        }
    }
}
