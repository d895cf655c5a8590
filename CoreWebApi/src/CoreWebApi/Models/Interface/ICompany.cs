/*
 * Declares a company's display name, id, logo and QR code URL strings, and a PowerBIGroupId
 * string, all get-and-set.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface ICompany
    {
        string DisplayName { get; set; }
        string Id { get; set; }
        string LogoUrl { get; set; }
        string PowerBIGroupId { get; set; }
        string QrCodeUrl { get; set; }
    }
}
