namespace Business.Contract.Service.Permission.PermissionContext
{
    /// <summary>
    /// Context holding every item a permission rule may look at, so one context serves all rules.
    /// </summary>
    public interface IGlobalPermissionContext : IDrawingPermissionContext, IFormPermissionContext, IIssuePermissionContext,
        IProcessPermissionContext, ILocationPermissionContext, ITeamPermissionContext
    {
    }
}
