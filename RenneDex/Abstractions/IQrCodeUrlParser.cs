/*
 * Reads a participant id from a URL, returning a nullable int when none can be given.
 */
namespace RenneDex.Abstractions
{
    public interface IQrCodeUrlParser
    {
        int? ParseParticipantIdFromUrl(string url);
    }
}
