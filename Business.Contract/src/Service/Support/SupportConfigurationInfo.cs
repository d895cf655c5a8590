/*
 * Pairs a support provider with its provider-specific configuration of generic type. Both are set
 * once in the constructor, and the configuration is not checked for null.
 */
using Business.Contract.Model.Support;
using JetBrains.Annotations;

namespace Business.Contract.Service.Support
{
	public struct SupportConfigurationInfo<TConfiguration>
	{
		public SupportConfigurationInfo(SupportProvider provider, [NotNull] TConfiguration configuration)
		{
			Provider = provider;
			Configuration = configuration;
		}

		public SupportProvider Provider { get; }

		[NotNull]
		public TConfiguration Configuration { get; }
	}
}
