namespace SCMS.Api.Client.Abstractions
{
    /// <summary>
    /// Holds one of two keys for a participant lookup; each constructor sets only its own key.
    /// </summary>
    public class ParticipantOrSyneRexId
    {
        public ParticipantOrSyneRexId(string syneRexId)
        {
            SyneRexId = syneRexId;
        }

        public ParticipantOrSyneRexId(int participantId)
        {
            ParticipantId = participantId;
        }

        public int? ParticipantId { get; set; }
        public string SyneRexId { get; set; }

        public override string ToString()
        {
            // A non-empty synerex id wins; otherwise the participant id is used, and a null
            // participant id gives an empty string.
            return string.IsNullOrEmpty(SyneRexId) ? ParticipantId.ToString() : SyneRexId;
        }
    }
}
