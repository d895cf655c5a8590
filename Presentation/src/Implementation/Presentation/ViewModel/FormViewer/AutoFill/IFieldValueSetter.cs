/*
 * Tries to set a form field from a copied value in its history; the returned bool reports success.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using System.Threading.Tasks;

    using global::Business.Contract.Model.Form.Field;

    internal interface IFieldValueSetter
    {
        Task<bool> TrySetCopiedValueAsync(IFormFieldHistory fieldHistory);
    }
}
