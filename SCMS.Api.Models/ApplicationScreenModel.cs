/*
 * Pairs a screen id with its description; the nested enum fixes the numeric id of each screen, and
 * each name is prefixed by its application.
 */
namespace SCMS.Api.Models
{
    public class ApplicationScreenModel
    {
        /// <summary>
        /// Typed as the nested enum, but C# enums do not check their range, so an integer outside 1
        /// to 31 can still be cast into this property.
        /// </summary>
        public ScreenIds ScreenId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// SCMS and Website entries interleave (SCMS takes 1 to 7, 13 to 15, 29 and 30), so list
        /// order does not follow the prefix; renumbering an entry changes which screen an existing
        /// number means, so a new screen needs the next free number, 32.
        /// </summary>
        public enum ScreenIds
        {
            SCMS_Companies = 1,
            SCMS_CollectionFacilities = 2,
            SCMS_Jobs = 3,
            SCMS_Batches = 4,
            SCMS_Participants = 5,
            SCMS_Financials = 6,
            SCMS_Reports = 7,
            Website_SearchParticipantEligibility = 8,
            Website_ViewParticipantDTRecords = 9,
            Website_QRCodeOnlineDFCard = 10,
            Website_CheckCompanyListRegisterNewCompany = 11,
            Website_RequestIndividualTestServices = 12,
            SCMS_FirstAid = 13,
            SCMS_Admin = 14,
            SCMS_Utility = 15,
            Website_RequestGroupTestServices = 16,
            Website_CollectionFacilityLocator = 17,
            Website_QueryExportEligibilityReports = 18,
            Website_QueryExportStatisticsReports = 19,
            Website_SubmitSafetyTrainingData = 20,
            Website_QueryExportUserVerificationReports = 21,
            Website_DownloadUploadDocuments = 22,
            Website_OrderTestingSupplies = 23,
            Website_SubmitInvoices = 24,
            Website_ViewParticipantMDRecords = 25,
            Website_ViewParticipantBCRecords = 26,
            Website_MasterReporting = 27,
            Website_IndividualReporting = 28,
            SCMS_TimesheetEntry = 29,
            SCMS_TimesheetAdministrator = 30,
            Website_ContractorPortal_ProgamDirectorReports = 31
        }
    }
}
