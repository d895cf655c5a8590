using System.Collections.Generic;

namespace ApplicationService.Support.Contract
{
    /// <summary>
    /// The signed-in user as the support chat knows them.
    /// </summary>
    public interface ISupportUser
    {
        string Id { get; }

        string Email { get; }

        string Name { get; }

        IDictionary<string, string> MetaData { get; }
    }
}
