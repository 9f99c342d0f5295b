/*
 * Supplies the base address and token provider an API client needs.
 */
namespace SCMS.Api.Client.Abstractions
{
    public interface IApiClientSettings
    {
        string BaseUrl { get; }
        IAuthTokenProvider AuthTokenProvider { get; }
    }
}
