/*
 * Holds one permission rule for an entity type: an effect, an action value, optional conditions
 * and options, and an id that cannot change after construction. The resource type is not stored
 * but taken from the generic entity parameter, so each closed generic subclass always reports the
 * same type. The action type must be a value type. ToString lays all of these out as a
 * dash-framed, multi-line text block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Business.Contract.Model;
using Business.Contract.Model.Permission;

namespace Business.Model.Entity.Permission
{
    /// <summary>
    /// Represents an abstract permission rule applied on a role.
    /// </summary>
    internal abstract class AbstractPermissionRule<TEntity, TActionType> : IPermissionRule<TEntity, TActionType> where TEntity : IEntity where TActionType : struct
    {
        /// <inheritdoc />
        public AbstractPermissionRule(string id)
        {
            // Id has no setter, so this constructor is the only place it is assigned; no null
            // check is done here.
            Id = id;
        }

        /// <inheritdoc />
        public PermissionEffect Effect { get; set; }

        /// <inheritdoc />
        public TActionType Action { get; set; }

        /// <inheritdoc />
        public Type ResourceType => typeof(TEntity);

        /// <inheritdoc />
        public IEnumerable<IPermissionRuleCondition> Conditions { get; set; }

        /// <inheritdoc />
        public IEnumerable<IPermissionRuleOption> Options { get; set; }

        /// <inheritdoc />
        public string Id { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            // The leading empty line starts the block on its own line. A null Conditions or
            // Options list prints as "[]" because the null-conditional falls back to an empty
            // sequence; items are joined with bare commas.
            return new StringBuilder().AppendLine("")
                .AppendLine("---------------------------------------")
                .AppendLine("Id: [" + Id + "]")
                .AppendLine("Type: [" + GetType().Name + "]")
                .AppendLine("Resource: [" + ResourceType.Name + "]")
                .AppendLine($"Effect: [{Effect}]")
                .AppendLine($"Action [{Action}]")
                .AppendLine("Conditions [" + String.Join(",", Conditions?.Select(i => i.ToString()) ?? Enumerable.Empty<string>()) + "]")
                .AppendLine("Options [" + String.Join(",", Options?.Select(i => i.ToString()) ?? Enumerable.Empty<string>()) + "]")
                .AppendLine("---------------------------------------")
                .ToString();
        }
    }
}
