namespace Presentation.Module
{
    /// <summary>
    /// Tags of the lifetime scopes that registrations are shared in: App outlives User, and User
    /// outlives Project.
    /// </summary>
    public static class ContainerLifetime
    {
        public const string App = nameof(App);

        public const string User = nameof(User);

        public const string Project = nameof(Project);
    }
}
