/*
 * Reloads permissions asynchronously from a given sequence of business permission rules.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Permission;

namespace Business.Service.Permission
{
    internal interface IPermissionReloader
    {
        Task ReloadPermissionsAsync(IEnumerable<IPermissionRule> rules);
    }
}
