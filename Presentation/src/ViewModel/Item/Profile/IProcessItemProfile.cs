using Business.Contract.Model.Process;

namespace Presentation.ViewModel.Item.Profile
{
    /// <summary>
    ///     Describe the information of a process item profile
    /// </summary>
    public interface IProcessItemProfile : IItemProfile
    {
        /// <summary>
        /// Process profile this item profile wraps; only process items carry one.
        /// </summary>
        IProcessProfile ProcessProfile { get; }
    }
}
