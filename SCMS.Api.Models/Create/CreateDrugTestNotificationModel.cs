/*
 * Asks for a drug test notice to a participant for a job, with a random-test flag and a list of
 * Email or Sms delivery methods.
 */
using System.Collections.Generic;

namespace SCMS.Api.Models.Create
{
    public class CreateDrugTestNotificationModel
    {
        public int ParticipantId { get; set; }

        public int JobId { get; set; }

        public bool RandomTest { get; set; }

        public List<NotificationMethods> NotificationMethods { get; set; }
    }
}
