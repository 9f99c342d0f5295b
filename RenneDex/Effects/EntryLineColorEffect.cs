/*
 * Routing effect that resolves to the platform effect registered under the id
 * "RenneDex.EntryLineColorEffect".
 */
using Xamarin.Forms;

namespace RenneDex.Effects
{
    public class EntryLineColorEffect : RoutingEffect
    {
        public EntryLineColorEffect() : base("RenneDex.EntryLineColorEffect")
        {
        }
    }
}
