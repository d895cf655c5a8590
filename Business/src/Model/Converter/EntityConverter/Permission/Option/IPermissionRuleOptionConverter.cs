/*
 * Converts a REST permission option into a business permission rule option for the given resource
 * type string.
 */
using Data.RestApi.Contract.Service.Permission;
using Business.Delegate;

namespace Business.Model.Converter.EntityConverter.Permission.Option
{
    using Business.Contract.Model.Permission;

    internal interface IPermissionRuleOptionConverter
    {
        IPermissionRuleOption ConvertDataPermissionRuleOption(string resourceType, IOption dataOption);
    }
}
