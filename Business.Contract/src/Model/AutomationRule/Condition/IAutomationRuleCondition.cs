namespace Business.Contract.Model.AutomationRule.Condition
{
    /// <summary>
    /// A condition of an automation rule; each kind of condition derives from it.
    /// </summary>
    public interface IAutomationRuleCondition
    {
    }
}
