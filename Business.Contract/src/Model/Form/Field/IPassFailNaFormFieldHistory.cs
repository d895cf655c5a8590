using Business.Contract.Model.Common;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// A pass / fail / n.a. field entry.
    /// </summary>
    public interface IPassFailNaFormFieldHistory : IValueFormFieldHistory<PassFailNa>
    {
    }
}
