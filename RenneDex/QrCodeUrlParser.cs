/*
 * Extracts the digits after a uid query parameter in a QR code URL as an int, or returns null.
 */
using RenneDex.Abstractions;
using System.Text.RegularExpressions;

namespace RenneDex
{
    public class QrCodeUrlParser : IQrCodeUrlParser
    {
        public int? ParseParticipantIdFromUrl(string url)
        {
            var regex = @"(?:&uid=|\?uid=)(\d*)";

            var regexOptions = RegexOptions.IgnoreCase;

            var match = Regex.Match(url, regex, regexOptions);

            if (match == null || !match.Success)
            {
                return null;
            }

            // \d* can match nothing. For example, "?uid=abc" gives an empty group, and TryParse
            // rejects it; a number too large for int also yields null.
            if (int.TryParse(match.Groups[1].Value, out int participantId))
            {
                return participantId;
            }

            return null;
        }
    }
}
