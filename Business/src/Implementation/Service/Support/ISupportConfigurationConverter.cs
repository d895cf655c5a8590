/*
 * Extends the support configuration delegate with two CanConvert checks: one takes a provider
 * string, the other a SupportProvider value.
 */
using Business.Contract.Model.Support;
using Business.Service.Support;

namespace Business.Implementation.Service.Support
{
    internal interface ISupportConfigurationConverter : ISupportConfigurationServiceDelegate
    {
        bool CanConvert(string provider);
        bool CanConvert(SupportProvider provider);
    }
}
