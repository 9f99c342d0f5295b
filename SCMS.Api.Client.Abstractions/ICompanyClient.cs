/*
 * Asynchronous calls keyed by company id: reading contacts and project codes, and updating one
 * project code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SCMS.Api.Models;
using SCMS.Api.Models.Update;

namespace SCMS.Api.Client.Abstractions
{
    public interface ICompanyClient
    {
        Task<IEnumerable<CompanyContactModel>> GetContactsForCompanyAsync(int companyId);
        Task<IEnumerable<CompanyProjectCodeModel>> GetProjectCodesForCompanyAsync(int companyId);
        /// <summary>
        /// Returns a plain Task, so no result value comes back.
        /// </summary>
        Task UpdateProjectCodeAsync(int companyId, UpdateCompanyProjectCodeModel model);
    }
}
