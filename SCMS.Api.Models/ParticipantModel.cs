/*
 * Describes a participant with ids, name parts, SSN, birth date and gender, plus optional
 * eligibility, current background checks and drug tests, and contact lists. The Expansions enum
 * names each related property by value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SCMS.Api.Models
{
    public class ParticipantModel
    {
        public int ParticipantId { get; set; }

        public string SyneRexId { get; set; }

        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string SocialSecurityNumber { get; set; }

        public string Subcontractors { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public string Gender { get; set; }

        public ParticipantEligibilityModel Eligibility { get; set; }

        public List<BackgroundCheckModel> CurrentBackgroundChecks { get; set; }

        public List<DrugTestModel> CurrentDrugTests { get; set; }

        public List<AddressModel> Addresses { get; set; }

        public List<PhoneModel> Phones { get; set; }

        public List<EmailAddressModel> EmailAddresses { get; set; }

        /// <summary>
        /// Top-level expansions take 1 to 6, and each Description matches a property name; nested
        /// ones use separate ranges, the 20s for drug tests and the 30s for background checks.
        /// </summary>
        public enum Expansions
        {
            [Description("Eligibility")]
            Eligibility = 1,
            [Description("CurrentBackgroundChecks")]
            CurrentBackgroundChecks = 2,
            [Description("CurrentDrugTests")]
            CurrentDrugTests = 3,
            [Description("Addresses")]
            Addresses = 4,
            [Description("Phones")]
            Phones = 5,
            [Description("EmailAddresses")]
            EmailAddresses = 6,
            /// <summary>
            /// DrugTest_Batch and the two BackgroundCheck values mirror the Batch and Documents
            /// expansions of DrugTestModel and BackgroundCheckModel, joined to their parent by an
            /// underscore.
            /// </summary>
            [Description("DrugTest_Batch")]
            DrugTest_Batch = 20,
            [Description("BackgroundCheck_Batch")]
            BackgroundCheck_Batch = 30,
            [Description("BackgroundCheck_Documents")]
            BackgroundCheck_Documents = 31
        }
    }
}
