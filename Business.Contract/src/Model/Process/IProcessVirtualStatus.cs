using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using System;

namespace Business.Contract.Model.Process
{
    /// <summary>
    /// A status worked out from the forms of a process instead of being set directly.
    /// </summary>
    public interface IProcessVirtualStatus : IFormStatus, IEquatable<IFormStatus>
    {
        /// <summary>
        /// Gets the form that significantly determines the virtual status.
        /// </summary>
        IForm SignificantForm { get; }
    }
}
