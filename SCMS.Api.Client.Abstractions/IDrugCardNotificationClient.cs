/*
 * Creates drug card notifications in one batch call, returning FailModel<int> entries rather than
 * created records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SCMS.Api.Models;
using SCMS.Api.Models.Create;

namespace SCMS.Api.Client.Abstractions
{
    public interface IDrugCardNotificationClient
    {
        Task<IEnumerable<FailModel<int>>> CreateAsync(IEnumerable<CreateNewDrugCardNotificationModel> models);
    }
}
