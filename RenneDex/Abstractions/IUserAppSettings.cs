/*
 * Per-user preferences: flags for keeping the project code, staying signed in and using
 * geolocation, the last used project code and user name, and a password read and stored
 * asynchronously.
 */
using System.Threading.Tasks;

namespace RenneDex.Abstractions
{
    public interface IUserAppSettings
    {
        bool PreserveProjectCode { get; set; }

        bool StaySignedIn { get; set; }

        bool UseGeoLocation { get; set; }

        string LastUsedProjectCode { get; set; }

        string LastSuccessfulUserName { get; set; }

        Task<string> GetStoredLoginPassword();

        Task StoreLoginPasswordAsync(string value);
    }
}
