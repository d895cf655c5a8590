/*
 * Reloads permission rules for a user and project in two independent stages. First it restores a
 * rule set from storage and applies it. Then it fetches a fresh set from the REST permission
 * service, saves it and applies it. The storage service comes from the provider delegate on each
 * call, for that user and project pair. In both stages the rule set goes through the converter and
 * then to the reloader. The public method fails only when both stages fail.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Permission;
using Business.Model.Converter.EntityConverter.Permission;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service.Permission;

namespace Business.Service.Permission
{
    internal class PermissionService : IPermissionService
    {
        private readonly ILogger _logger;
        private readonly IRestApiPermissionService _restApiPermissionService;
        private readonly Func<IUser, IProject, IStorageService<IPermissionRuleSet>> _permissionSetStorageServiceProvider;
        private readonly IPermissionRuleConverter _permissionRuleConverter;
        private readonly IPermissionReloader _permissionReloader;

        /// <summary>
        /// Each dependency is checked with AssertNotNull before it is stored, so later calls can
        /// use the fields without null checks.
        /// </summary>
        public PermissionService(ILogger logger,
            IRestApiPermissionService restApiPermissionService,
            Func<IUser, IProject, IStorageService<IPermissionRuleSet>> permissionSetStorageServiceProvider,
            IPermissionRuleConverter permissionRuleConverter, IPermissionReloader permissionReloader)
        {
            logger.AssertNotNull(nameof(logger));
            restApiPermissionService.AssertNotNull(nameof(restApiPermissionService));
            permissionSetStorageServiceProvider.AssertNotNull(nameof(permissionSetStorageServiceProvider));
            permissionRuleConverter.AssertNotNull(nameof(permissionRuleConverter));
            permissionReloader.AssertNotNull(nameof(permissionReloader));

            _logger = logger;
            _restApiPermissionService = restApiPermissionService;
            _permissionSetStorageServiceProvider = permissionSetStorageServiceProvider;
            _permissionRuleConverter = permissionRuleConverter;
            _permissionReloader = permissionReloader;
        }


        public async Task ReloadPermissionsAsync(IUser user, IProject project)
        {
            // The project's Code serves as the project name. A null project gives null here and so
            // leads to the exception below.
            var projectName = project?.Code;

            if (string.IsNullOrEmpty(projectName))
            {
                throw new Exception("Project name is null or empty. A project should be first set through the IProjectUserManager");
            }

            var permissionSetStorageService = _permissionSetStorageServiceProvider(user, project);

            // Each stage records its own success, so the method completes if at least one stage
            // succeeds.
            bool permissionRestoreSucceeded = false;
            bool permissionLoadingSucceeded = false;
            var exceptions = new List<Exception>();

            try
            {
                _logger.Info("Trying to restore permission from saved values");
                var permissionRuleSetRestored = await permissionSetStorageService.RestoreAsync();
                // A null result means nothing was saved. That still counts as a successful
                // restore: only the reload is skipped, and the flag below is still set.
                if (permissionRuleSetRestored != null)
                {
                    //Restore only if there are values.
                    await ReloadPermissionsAsync(permissionRuleSetRestored);
                }
                _logger.Info("Restoration sucessful");
                permissionRestoreSucceeded = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                exceptions.Add(ex);
            }

            try
            {
                var newRulesForTeams = await _restApiPermissionService.GetPermissionsAsync(projectName);

                // Saving comes before applying. If the save throws, the fetched rules are not
                // applied and this stage counts as failed.
                await permissionSetStorageService.SaveAsync(newRulesForTeams);

                // This runs after the restored set was applied, so the fetched rules are the last
                // ones handed to the reloader.
                await ReloadPermissionsAsync(newRulesForTeams);
                permissionLoadingSucceeded = true;
            }
            catch (Exception ex)
            {
                _logger.Info("Failed to retrieve permission from web service!");
                _logger.Error(ex);
                exceptions.Add(ex);
            }

            // Example: if the restore throws but the fetch succeeds, the method returns normally.
            // If both throw, the AggregateException holds two inner exceptions, the restore error
            // first and then the fetch error.
            if (!permissionRestoreSucceeded && !permissionLoadingSucceeded)
            {
                throw new AggregateException("Couldn't reload permissions", exceptions);
            }
        }


        private async Task ReloadPermissionsAsync(IPermissionRuleSet permissionRuleSet)
        {
            var permissionRules = _permissionRuleConverter.ConvertDataPermissionRules(permissionRuleSet.Rules);

            // The listing is built inside a delegate passed to LazyLog, so building the string is
            // left to the logger and is not done up front.
            _logger.LazyLog(Common.Contract.Logger.LogLevel.Debug, () =>
            {
                var sb = new StringBuilder();
                foreach (var r in permissionRules)
                {
                    sb.AppendLine(r.ToString());
                }
                return sb.ToString();
            });

            await _permissionReloader.ReloadPermissionsAsync(permissionRules);
        }
    }
}
