/*
 * Reports the user's selected team as metadata under "SelectedTeam".
 */
using System.Threading.Tasks;
using Presentation.Contract.Provider;
using Common.Extension;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
	internal class SelectedTeamMetaDataCollector : IMetaDataCollector
    {
        private readonly IUserManager _userManager;

        public Task<Contract.Provider.MetaData> CollectMetaDataAsync()
        {
            // Read synchronously from the user manager, so the answer is the team selected at the
            // moment of the call.
            var team = _userManager.SelectedTeam;

            var feature = "SelectedTeam";
            
            // A selected team yields a dictionary with its Id and Name. With no team the value is
            // the plain string "None", so consumers see two shapes under the same key.
            if (team != null)
            {
                var metaData = new Contract.Provider.MetaData(feature, new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Id", team.Id},
                    {"Name", team.Name},
                });
                
                return Task.FromResult(metaData);
            }
            else
            {
                return Task.FromResult(new Contract.Provider.MetaData(feature, "None"));
            }
        }

        public SelectedTeamMetaDataCollector(IUserManager userManager)
        {
            userManager.AssertNotNull(nameof(userManager));
            _userManager = userManager;
        }
    }
}
