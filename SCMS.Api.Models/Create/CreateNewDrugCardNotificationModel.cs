/*
 * Carries a participant id, delivery methods and a drug card image as PNG bytes; also declares the
 * Email and Sms enum that the drug-test notice reuses.
 */
using System.Collections.Generic;

namespace SCMS.Api.Models.Create
{
    public class CreateNewDrugCardNotificationModel
    {
        public int ParticipantId { get; set; }

        public List<NotificationMethods> NotificationMethods { get; set; }

        public byte[] DrugCardPng { get; set; }
    }

    public enum NotificationMethods
    {
        Email = 1,
        Sms = 2
    }
}
