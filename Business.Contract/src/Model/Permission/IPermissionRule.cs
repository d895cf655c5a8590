using Business.Contract.Service.Permission.PermissionContext;
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Permission
{
    /// <summary>
    /// Describes a rule that defines the restrictions for executing a specific action by a specific user in regard to an <see cref="IEntity"/>.
    /// </summary>
    public interface IPermissionRule
    {
        /// <summary>
        /// Identifier of the rule.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the <see cref="PermissionEffect"/> of the permission rule.
        /// </summary>
        PermissionEffect Effect { get; }

        /// <summary>
        /// Gets the resource that the permission rule should apply on.
        /// </summary>
        Type ResourceType { get; }

        /// <summary>
        /// Gets the collection of conditions that need to be evaluated in regard to the permission rule.
        /// </summary>
        IEnumerable<IPermissionRuleCondition> Conditions { get; }

        /// <summary>
        /// Gets the collection of options that need to be evaluated afterwards in regard to the permission rule.
        /// </summary>
        IEnumerable<IPermissionRuleOption> Options { get; }
    }
}
