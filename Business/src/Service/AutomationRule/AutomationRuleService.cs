/*
 * Loads a project's automation rules and publishes the converted list to subscribers.
 * ReloadAutomationRulesAsync either fetches the rules from the REST service and caches them
 * through the per-user, per-project storage, or reads the cached copy; a failed fetch or save also
 * falls back to the cache. The rules are then converted to model rules and pushed into a one-slot
 * replay subject. GetAutomationRules exposes that subject through the sorter, so subscribers see
 * nothing until the first reload succeeds, and each later subscriber gets the latest list at once.
 */
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.AutomationRule;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service.AutomationRule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading.Tasks;
using RestApiAutomationRule = Data.RestApi.Contract.Service.AutomationRule.IAutomationRule;
using ModelAutomationRule = Business.Contract.Model.AutomationRule.IAutomationRule;

namespace Business.Service.AutomationRule
{
    internal class AutomationRuleService : IAutomationRuleService
    {
        private readonly ILogger _logger;
        private readonly IRestApiAutomationRuleService _restApiAutomationRuleService;
        /// <summary>
        /// Called with the user and project on each storage step, so the save and the restore each
        /// get their own storage instance for that pair.
        /// </summary>
        private readonly Func<IUser, IProject, IStorageService<IEnumerable<RestApiAutomationRule>>> _automationRulesStorageServiceProvider;
        private readonly IConverter<RestApiAutomationRule, ModelAutomationRule> _automationRuleConverter;

        private readonly IAutomationRuleSorter _automationRuleSorter;

        /// <summary>
        /// Buffer size 1 keeps only the latest list, which a new subscriber receives on
        /// subscription.
        /// </summary>
        private readonly ISubject<IEnumerable<ModelAutomationRule>> _automationRules;

        public AutomationRuleService(ILogger logger, IRestApiAutomationRuleService restApiAutomationRuleService,
            Func<IUser, IProject, IStorageService<IEnumerable<RestApiAutomationRule>>> automationRuleSetStorageServiceProvider,
            IConverter<RestApiAutomationRule, ModelAutomationRule> automationRuleConverter,
            IAutomationRuleSorter automationRuleSorter)
        {
            logger.AssertNotNull(nameof(logger));
            restApiAutomationRuleService.AssertNotNull(nameof(restApiAutomationRuleService));
            automationRuleSetStorageServiceProvider.AssertNotNull(nameof(automationRuleSetStorageServiceProvider));
            automationRuleConverter.AssertNotNull(nameof(automationRuleConverter));
            automationRuleSorter.AssertNotNull(nameof(automationRuleSorter));

            _logger = logger;
            _restApiAutomationRuleService = restApiAutomationRuleService;
            _automationRulesStorageServiceProvider = automationRuleSetStorageServiceProvider;
            _automationRuleConverter = automationRuleConverter;

            _automationRuleSorter = automationRuleSorter;

            _automationRules = new ReplaySubject<IEnumerable<ModelAutomationRule>>(1);
        }

        /// <summary>
        /// The sorter runs on every emission for every subscriber, not once at publish time.
        /// </summary>
        public IObservable<IEnumerable<ModelAutomationRule>> GetAutomationRules()
            => _automationRules.Select(_automationRuleSorter.SortAutomationRules).AsObservable();

        /// <summary>
        /// Trace: with updateFromWebService true and both the fetch and the save succeeding, the
        /// fetched rules are published. If either throws, the cache is read instead, and its rules
        /// replace any that were fetched. With updateFromWebService false, only the cache is read.
        /// </summary>
        public async Task ReloadAutomationRulesAsync(IUser user, IProject project, bool updateFromWebService)
        {
            // The project code is the name sent to the REST call. A null project gives null here
            // and fails the check below.
            string projectName = project?.Code;
            if (string.IsNullOrEmpty(projectName))
            {
                throw new Exception("Project name is null or empty. A project should be first set through the IProjectUserManager");
            }

            IEnumerable<RestApiAutomationRule> rules = null;
            // Set when the fetch or the save throws, so that the restore branch below runs.
            bool updateFromServerFailed = false;
            if (updateFromWebService)
            {
                try
                {
                    _logger.Debug("Trying to update automation rule from web service.");
                    rules = await _restApiAutomationRuleService.GetAutomationRulesAsync(projectName);
                    await _automationRulesStorageServiceProvider(user, project).SaveAsync(rules);
                }
                catch (Exception e)
                {
                    _logger.Debug("Failed to retrieve automation rule from web service!");
                    _logger.Error(e);
                    updateFromServerFailed = true;
                }
            }
            if (!updateFromWebService || updateFromServerFailed)
            {
                try
                {
                    _logger.Debug("Trying to restore automation rule from saved values");
                    rules = await _automationRulesStorageServiceProvider(user, project).RestoreAsync();

                    // Treats a null restore as a failure, so it goes through the logging catch
                    // rather than failing later in Select.
                    if (rules == null)
                    {
                        throw new Exception("Automation rule set is null");
                    }
                    _logger.Debug("Restoration sucessful");
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    // Rethrown after logging, so the caller sees the failure and the subject keeps
                    // its previous list.
                    throw e;
                }
            }

            // ToList runs the converter once, so the log text and the subscribers share the same
            // converted instances instead of reconverting on each enumeration.
            var automationRules = rules.Select(_automationRuleConverter.Convert).ToList();

            // The log text is built inside the delegate, one ToString line per rule.
            _logger.LazyLog(LogLevel.Debug, () =>
            {
                var builder = new StringBuilder();
                foreach (var automationRule in automationRules)
                {
                    builder.AppendLine(automationRule.ToString());
                }

                return builder.ToString();
            });


            // Publishes the unsorted list; sorting happens in GetAutomationRules.
            _automationRules.OnNext(automationRules);
        }
    }
}
