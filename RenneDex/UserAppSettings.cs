/*
 * Exposes the injected key-value settings store as typed properties, each stored under its own
 * property name. The login password is kept in Xamarin.Essentials SecureStorage instead. When
 * nothing is stored, the three flags read as true and the two strings as null. The password
 * methods swallow any exception, so a failed read returns null and a failed write is silent.
 */
using System;
using System.Collections.Generic;
using RenneDex.Abstractions;
using Plugin.Settings.Abstractions;
using System.Threading.Tasks;

namespace RenneDex
{
    public class UserAppSettings : IUserAppSettings
    {
        readonly ISettings _settings;

        public UserAppSettings(ISettings settings)
        {
            _settings = settings;
        }

        public bool StaySignedIn
        {
            // nameof ties the key to the property name, so renaming a property makes any value
            // saved under the old name unreachable.
            get => _settings.GetValueOrDefault(nameof(StaySignedIn), true);
            set => _settings.AddOrUpdateValue(nameof(StaySignedIn), value);
        }

        public bool PreserveProjectCode
        {
            get => _settings.GetValueOrDefault(nameof(PreserveProjectCode), true);
            set => _settings.AddOrUpdateValue(nameof(PreserveProjectCode), value);
        }

        public bool UseGeoLocation
        {
            get => _settings.GetValueOrDefault(nameof(UseGeoLocation), true);
            set => _settings.AddOrUpdateValue(nameof(UseGeoLocation), value);
        }

        public string LastUsedProjectCode
        {
            get => _settings.GetValueOrDefault(nameof(LastUsedProjectCode), default(string));
            set => _settings.AddOrUpdateValue(nameof(LastUsedProjectCode), value);
        }

        public string LastSuccessfulUserName
        {
            get => _settings.GetValueOrDefault(nameof(LastSuccessfulUserName), default(string));
            set => _settings.AddOrUpdateValue(nameof(LastSuccessfulUserName), value);
        }

        public async Task<string> GetStoredLoginPassword()
        {
            try
            {
                // SecureStorage also returns null when no password has been stored, so callers see
                // the same result for "never stored" and "failed".
                return await Xamarin.Essentials.SecureStorage.GetAsync("LoginPassword");
            }
            catch (Exception)
            {
                // Possible that device doesn't support secure storage on device. 
                return null;
            }
        }

        public async Task StoreLoginPasswordAsync(string value)
        {
            try
            {
                // Each call overwrites the previous password stored under the same key.
                await Xamarin.Essentials.SecureStorage.SetAsync("LoginPassword", value);
            }
            catch (Exception)
            {
                // Possible that device doesn't support secure storage on device. 
            }


        }
    }
}
