using System.Collections.Generic;

namespace SCMS.Api.Models.Query
{
    /// <summary>
    /// Looks up participants by a set of participant or synerex ids.
    /// </summary>
    public class ParticipantQueryModel
    {
        public IEnumerable<string> ParticipantOrSyneRexIds { get; set; }
    }
}
