/*
 * Describes one drug test for a participant in a batch, with its type, reason, result status,
 * optional collection date and the batch itself.
 */
using System;
using System.ComponentModel;

namespace SCMS.Api.Models
{
    public class DrugTestModel
    {
        public int TestId { get; set; }

        public int BatchId { get; set; }

        public int ParticipantId { get; set; }

        public TestTypeModel TestType { get; set; }

        public TestReasonModel TestReason { get; set; }

        public TestResultStatusModel TestResultStatus { get; set; }

        public DateTime? CollectedDate { get; set; }

        public BatchModel Batch { get; set; }

        /// <summary>
        /// Batch is the only value; its Description equals the property name, so a rename must
        /// change both.
        /// </summary>
        public enum Expansions
        {
            [Description("Batch")]
            Batch = 1
        }
    }
}
