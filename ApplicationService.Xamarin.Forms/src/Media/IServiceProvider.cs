namespace ApplicationService.Xamarin.Forms.Media
{
	/// <summary>
	/// Interface to define a service provider.
	/// </summary>
	/// <typeparam name="TService">Service provided</typeparam>
	public interface IServiceProvider<TService>
	{
		/// <summary>
		/// Returns the service this object makes available.
		/// </summary>
		TService GetService();
	}
}
