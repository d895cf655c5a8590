/*
 * Publishes automation rules as an observable and reloads them for a given user and project,
 * optionally fetching them from the server.
 */
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.AutomationRule
{
    public interface IAutomationRuleService
    {
        IObservable<IEnumerable<IAutomationRule>> GetAutomationRules();
        Task ReloadAutomationRulesAsync(IUser user, IProject project, bool updateFromServer);
    }
}
