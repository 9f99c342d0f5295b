/*
 * Carries an application's numeric id and name, with a nested enum that fixes four application
 * ids.
 */
using System;

namespace SCMS.Api.Models
{
    public class ApplicationModel
    {
        public int ApplicationId { get; set; }

        public string Name { get; set; }

        public enum ApplicationIds
        {
            SCMS = 1,
            Website = 2,
            WebsiteFirstAid = 3,
            Participant = 4
        }
    }
}
