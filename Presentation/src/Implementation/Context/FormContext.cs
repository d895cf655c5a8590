/*
 * Mutable record carrying one form; equality compares that property's value.
 */
using Business.Contract.Model.Form;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Context
{
    public record FormContext : IFormContext
    {
        public IForm Form { get; set; }
    }
}
