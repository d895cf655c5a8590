/*
 * Produces a "CurrentUser" metadata entry from the user manager's logged-in user. It gives three
 * identity attributes, or the single value "None" when no user is logged in. No work is awaited,
 * so both branches return an already completed task built with Task.FromResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    /// <summary>
    /// Reports id, email and display name of the signed-in user, or "None" when no one is signed
    /// in.
    /// </summary>
    internal class CurrentUserMetaDataCollector : IMetaDataCollector
    {
        private readonly IUserManager _userManager;

        public CurrentUserMetaDataCollector(IUserManager userManager)
        {
            userManager.AssertNotNull(nameof(userManager));
            _userManager = userManager;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            // The user is read once, so the null check and the attribute values come from the same
            // instance.
            var user = _userManager.LoggedInUser;

            string metaName = "CurrentUser";
            if (user != null)
            {
                // Values are copied as the user object returns them, so a null email or display
                // name becomes a null dictionary value.
                var attributes = new Dictionary<string, string>
                {
                    {"Id", user.Id},
                    {"Email", user.Email},
                    {"DisplayName", user.DisplayName}
                };

                return Task.FromResult(new MetaData(metaName, attributes));
            }
            else
            {
                return Task.FromResult(new MetaData(metaName, "None"));
            }
        }
    }
}
