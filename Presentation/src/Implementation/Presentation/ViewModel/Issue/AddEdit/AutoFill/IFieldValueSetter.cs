/*
 * Tries to set an issue field from a copied value in its history; the returned bool reports
 * success.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    using System.Threading.Tasks;

    using global::Business.Contract.Model.Issue.Field;

    internal interface IFieldValueSetter
    {
        Task<bool> TrySetCopiedValueAsync(IIssueFieldHistory fieldHistory);
    }
}
