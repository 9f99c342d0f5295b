/*
 * Asynchronously fetches all application screens as a sequence of ApplicationScreenModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SCMS.Api.Models;

namespace SCMS.Api.Client.Abstractions
{
    public interface IApplicationScreenClient
    {
        Task<IEnumerable<ApplicationScreenModel>> GetAllAsync();
    }
}
