/*
 * Extends FaultlessExecutionService so that exceptions it catches are also logged and shown to the
 * user. A 401 from a Flurl HTTP call gets a debug log entry and a re-login alert, and handling
 * stops there. For a 400, the response body is read and logged with the exception. Every exception
 * except the 401 case, including a 400, ends with a generic error alert.
 */
using System;
using Acr.UserDialogs;
using FaultlessExecution;
using FaultlessExecution.Abstractions;
using Flurl.Http;
using RenneDex.Abstractions;

namespace RenneDex
{
    public class UserNoticeFaultlessExecutionService: FaultlessExecutionService, IUserNoticeFaultlessExecutionService
    {
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;

        public UserNoticeFaultlessExecutionService(IUserDialogs userDialogs, ILogger logger)
        {
            _userDialogs = userDialogs;
            _logger = logger;
        }

        protected override void OnException(Exception ex)
        {
            base.OnException(ex);

            try
            {
                if (ex is FlurlHttpException fex)
                {
                    // When Call is null, both status comparisons are false and neither branch
                    // runs.
                    if (fex.Call?.HttpStatus == System.Net.HttpStatusCode.Unauthorized)
                    {
                        _logger.LogDebug("User recieved unauthorized and was alerted they may need to log in again");
                        _userDialogs.Alert("Session expired or you do not have access.  Try logging in again");
                        return;
                    }

                    if (fex.Call?.HttpStatus == System.Net.HttpStatusCode.BadRequest)
                    {
                        // The async lambda is invoked without being awaited, so the generic alert
                        // below can appear before the body has been read and logged.
                        new Action(async () =>
                        {
                            string errorMessage = await fex.Call.Response?.Content?.ReadAsStringAsync();
                            _logger.LogError(ex, errorMessage);
                        }).Invoke();

                    }//400
                }
            }
            catch (Exception logException)
            {
                // Reached if the checks or logging above throw. Both the original exception and
                // the logging failure are logged, and the generic alert still follows.
                _logger.LogError(ex, 
                    message: "Failed to produce alerts for bad request exception");
                _logger.LogError(logException, 
                    message: "CustomerAuthenticated FaultService Unhandled Exception");
            }

            _userDialogs.Alert("An unexpecte error occured, please try again.  If the error persists, please contact your adminstrator");

        }



    }
}
