namespace SCMS.Api.Models.Create
{
    /// <summary>
    /// Input for logging an eligibility check; the other log fields are not part of this request.
    /// </summary>
    public class CreateEligibilityCheckLog
    {
        public string ProjectCode { get; set; }

        /// <summary>
        /// Raw identifier as entered, either a participant id or a synerex id.
        /// </summary>
        public string PartipantIdOrSyneRexId { get; set; }

        public string OtherData { get; set; }

        public EligibilityCheckTypes CheckType { get; set; }

        public EligibilityStatus? ResolvedStatus { get; set; }

        public int? ResolvedParticipantId { get; set; }

        public int? TestId { get; set; }
    }
}
