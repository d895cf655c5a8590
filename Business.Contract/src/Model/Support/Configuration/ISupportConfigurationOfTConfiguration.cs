/*
 * Adds a provider-specific configuration payload, typed by TConfiguration, to the base
 * configuration.
 */
namespace Business.Contract.Model.Support.Configuration
{
    public interface ISupportConfiguration<TConfiguration> : ISupportConfiguration
    {
        TConfiguration Configuration { get; }
    }
}
