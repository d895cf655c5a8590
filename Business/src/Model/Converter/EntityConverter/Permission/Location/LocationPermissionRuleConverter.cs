/*
 * Holds two specializations of the generic permission-rule converter, one for drawing rules and
 * one for location rules. Each class takes its own action-enum converter along with the shared
 * effect, condition and option converters and forwards them all to the base class. Each overrides
 * only From, which builds the matching concrete rule.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Model.Permission.Location;
using Business.Model.Entity.Permission.Drawing;
using Business.Model.Entity.Permission.Location;
using Business.Model.Converter.EntityConverter.Permission.Condition;
using Business.Model.Converter.EntityConverter.Permission.Option;
using Common.Contract.Converter;
using System.Collections.Generic;
using IPermissionRuleCondition = Business.Contract.Model.Permission.IPermissionRuleCondition;

namespace Business.Model.Converter.EntityConverter.Permission.Location
{
	/// <summary>
	/// Drawing rule converter, typed on IDrawing and DrawingPermissionAction.
	/// </summary>
	internal class DrawingPermissionRuleConverter : AbstractPermissionRuleConverter<IDrawingPermissionRule, IDrawing, DrawingPermissionAction>
	{
		public DrawingPermissionRuleConverter(
			IEnumConverter<PermissionEffect> permissionEffectConverter,
			IEnumConverter<DrawingPermissionAction> permissionActionConverter,
			IPermissionRuleConditionConverter permissionRuleConditionConverter,
			IPermissionRuleOptionConverter permissionRuleOptionConverter)
			: base(
				permissionEffectConverter,
				permissionActionConverter,
				permissionRuleConditionConverter,
				permissionRuleOptionConverter)
		{
		}

		/// <summary>
		/// Creates a DrawingPermissionRule with the given id and assigns action, effect, conditions
		/// and options as received.
		/// </summary>
		protected override IDrawingPermissionRule From(string id, PermissionEffect effect, DrawingPermissionAction action, IEnumerable<IPermissionRuleCondition> conditions, IEnumerable<IPermissionRuleOption> options)
		{
			return new DrawingPermissionRule(id)
			{
				Action = action,
				Effect = effect,
				Conditions = conditions,
				Options = options
			};
		}
	}

	/// <summary>
	/// Location rule converter, typed on ILocation and LocationPermissionAction. Apart from those
	/// type arguments and the rule it builds, it is identical to the drawing converter above it.
	/// </summary>
	internal class LocationPermissionRuleConverter : AbstractPermissionRuleConverter<ILocationPermissionRule, ILocation, LocationPermissionAction>
	{
		public LocationPermissionRuleConverter(
			IEnumConverter<PermissionEffect> permissionEffectConverter,
			IEnumConverter<LocationPermissionAction> permissionActionConverter,
			IPermissionRuleConditionConverter permissionRuleConditionConverter,
			IPermissionRuleOptionConverter permissionRuleOptionConverter)
			: base(
				permissionEffectConverter,
				permissionActionConverter,
				permissionRuleConditionConverter,
				permissionRuleOptionConverter)
		{
		}

		/// <summary>
		/// Creates a LocationPermissionRule with the given id and assigns action, effect,
		/// conditions and options as received.
		/// </summary>
		protected override ILocationPermissionRule From(string id, PermissionEffect effect, LocationPermissionAction action, IEnumerable<IPermissionRuleCondition> conditions, IEnumerable<IPermissionRuleOption> options)
		{
			return new LocationPermissionRule(id)
			{
				Action = action,
				Effect = effect,
				Conditions = conditions,
				Options = options
			};
		}
	}
}
