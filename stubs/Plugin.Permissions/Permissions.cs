// Stand-in for the Plugin.Permissions package (the phone's permission prompt), which NuGet does not
// serve here. A permission is not granted until it is requested; the request is answered "granted",
// printed as "[permission] Camera granted", and remembered for the rest of the run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        public abstract string Name { get; }
    }

    public class CameraPermission : BasePermission
    {
        public override string Name => "Camera";
    }

    public class Permissions
    {
        private readonly HashSet<Type> _granted = new HashSet<Type>();

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(_granted.Contains(typeof(T)) ? PermissionStatus.Granted : PermissionStatus.Unknown);
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            if (_granted.Add(typeof(T)))
            {
                Console.WriteLine($"[permission] {new T().Name} granted");
            }

            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public static class CrossPermissions
    {
        public static Permissions Current { get; } = new Permissions();
    }
}
