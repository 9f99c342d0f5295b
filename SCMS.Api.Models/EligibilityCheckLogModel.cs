/*
 * Records one eligibility check: who checked, when, by which method, against which project code
 * and raw id, and what status and participant it resolved to. The check-type and status enums
 * declared below are reused by the create and rollup models.
 */
using System;
using System.ComponentModel;

namespace SCMS.Api.Models
{
    public class EligibilityCheckLogModel
    {
        public Guid EligibilityCheckLogId { get; set; }

        public int ApplicationId { get; set; }

        public string ProjectCode { get; set; }

        public CompanyProjectCodeModel CompanyProjectCode { get; set; }

        /// <summary>
        /// Holds the raw identifier as entered, which may be a participant id or a synerex id.
        /// </summary>
        public string PartipantIdOrSyneRexId { get; set; }

        public DateTime LogDate { get; set; }

        public EligibilityCheckTypes CheckType { get; set; }

        /// <summary>
        /// Nullable, as is ResolvedParticipantId, so a logged check can carry no outcome.
        /// </summary>
        public EligibilityStatus? ResolvedStatus { get; set; }

        public string OtherData { get; set; }

        public int CheckedByUserId { get; set; }

        public int? TestId { get; set; }

        public int? ResolvedParticipantId { get; set; }

        public ApplicationModel Application { get; set; }

        public ParticipantModel Participant { get; set; }

        public UserHeaderModel CheckedByUser { get; set; }

        /// <summary>
        /// The values 1, 2 and 4 are powers of two, but the enum has no Flags attribute, so a
        /// combination such as 3 is a valid int that has no name.
        /// </summary>
        public enum Expansions
        {
            [Description("Application")]
            Application = 1,
            [Description("Participant")]
            Participant = 2,
            [Description("CheckedByUser")]
            CheckedByUser = 4
        }
    }

    public enum EligibilityCheckTypes
    {
        [Description("QrCodeScan")]
        QrCodeScan = 1,
        [Description("MobileManual")]
        MobileManual = 2,
        [Description("WebAppLoookup")]
        WebAppLoookup = 3
    }

    public enum EligibilityStatus
    {
        [Description("Eligibile")]
        Eligible = 1,
        [Description("EligibileExpiringSoon")]
        EligibleExpiringSoon = 2,
        [Description("NotEligibile")]
        NotEligible = 3
    }
}
