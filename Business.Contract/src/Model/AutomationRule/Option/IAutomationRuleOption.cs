namespace Business.Contract.Model.AutomationRule.Option
{
    /// <summary>
    /// An option of an automation rule's action; each kind of option derives from it.
    /// </summary>
    public interface IAutomationRuleOption
    {
    }
}
