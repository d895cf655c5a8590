/*
 * Resolves the computation template for either an issue template or a form template, through two
 * overloads returning the same result type.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Form;
using Business.Contract.Model.ComputedField;

namespace Business.Contract.Service.ComputedField
{
    public interface IComputedFieldService
    {
        Task<IComputationTemplate> GetComputationTemplateAsync(IIssueTemplate issueTemplate);
        Task<IComputationTemplate> GetComputationTemplateAsync(IFormTemplate formTemplate);
    }
}
