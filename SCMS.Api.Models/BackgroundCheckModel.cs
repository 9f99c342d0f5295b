/*
 * Describes one background check for a participant: its test id, clearance and eligibility-expiry
 * dates, its result, type, reason and batch, and its documents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SCMS.Api.Models
{
    public class BackgroundCheckModel
    {
        public int ParticipantId { get; set; }

        public int TestId { get; set; }

        public DateTime? ClearanceDate { get; set; }

        public DateTime? EligibilityExpirationDate { get; set; }

        public int BatchId { get; set; }

        public TestResultStatusModel TestResultStatus { get; set; }

        public TestTypeModel TestType { get; set; }

        public TestReasonModel TestReason { get; set; }

        public BatchModel Batch { get; set; }

        public List<DocumentModel> Documents { get; set; }

        /// <summary>
        /// Names the two related properties, Batch and Documents, by value; each Description string
        /// equals its property's name, so a rename must change both.
        /// </summary>
        public enum Expansions
        {
            [Description("Batch")]
            Batch = 1,
            [Description("Documents")]
            Documents = 2
        }
    }
}
