using SCMS.Api.Client.Abstractions;
using Unity;
using Unity.Lifetime;

namespace SCMS.Api.Client.UnityBootstrapper
{
    public class UnityIocContainer
    {
        /// <summary>
        /// Maps each client interface to its concrete class on the given container; call this
        /// before resolving them.
        /// </summary>
        public static void Init(IUnityContainer container)
        {
            // With no lifetime manager given, Unity creates a new instance on every resolve.
            container.RegisterType<IUserClient, UserClient>();
            container.RegisterType<IParticipantClient, ParticipantClient>();
            container.RegisterType<IEligibilityCheckLogClient, EligibilityCheckLogClient>();
        }
    }
}
