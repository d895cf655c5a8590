/*
 * Exposes the form that a presentation component is bound to.
 */
using Business.Contract.Model.Form;

namespace Presentation.Contract.Context
{
    public interface IFormContext
    {
        IForm Form { get; }
    }
}
