/*
 * Evaluates the status of a Realm item; the item type is contravariant and the result type
 * covariant. The process evaluator returns a virtual process status and adds an overload. Issues
 * and forms each get their own specialization of the base contract with a status history result.
 */
using System.Collections.Generic;
using Data.RealmDatabase.Model.Form.FormStatus;
using Realms;

namespace Business.Service.ItemStatus
{
    using Data.RealmDatabase.Model.Form;
    using Data.RealmDatabase.Model.Issue;
    using Data.RealmDatabase.Model.Process;

    internal interface IRealmItemStatusEvaluator<in TRealmItem, out TStatusHistory>
        where TRealmItem : class, IRealmObjectBase
    {
        TStatusHistory EvaluateStatus(TRealmItem item);
    }

    internal interface IRealmProcessStatusEvaluator : IRealmItemStatusEvaluator<
        RealmProcess,
        VirtualProcessStatus
    >
    {
        /// <summary>
        /// Takes, alongside the process, form status histories held in a string-keyed dictionary.
        /// </summary>
        VirtualProcessStatus EvaluateStatus(
            RealmProcess         item,
            IDictionary<string, RealmFormStatusHistory> formStatusHistories
        );
    }

    /// <summary>
    /// Gives an issue's latest status history.
    /// </summary>
    internal interface IRealmIssueStatusEvaluator : IRealmItemStatusEvaluator<RealmIssue, RealmIssueStatusHistory>
    {
    }

    /// <summary>
    /// Gives a form's latest status history.
    /// </summary>
    internal interface IRealmFormStatusEvaluator : IRealmItemStatusEvaluator<RealmForm, RealmFormStatusHistory>
    {
    }
}
