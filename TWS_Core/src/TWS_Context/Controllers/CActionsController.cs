using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using SmsGateway;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Actions that reach a person outside the program (e-mail, SMS).
    /// </summary>
    public class CActionsController
    {
        /// <summary>
        /// Mails the user about a call it did not answer, through the mail server of its domain.
        /// </summary>
        public void SendEmailForNoAnswerCall(string userGuid, string personGuid, string display, string number, DateTime timeStart)
        {
            CContact user = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == userGuid);
            string email = user?.Emails?.Select(e => e.Value).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            if (email == null)
                return;
            SendEmail(user.DomainGuid, email, "Missed call", string.Format("{0} ({1}) called you at {2:g}.", display, number, timeStart));
        }

        /// <summary>
        /// Sends a mail through the mail server of the domain; false when the domain has none.
        /// </summary>
        public bool SendEmail(string domainGuid, string to, string subject, string body)
        {
            CMailServer mailServer = CContext.Database.Queryable<CMailServer>().FirstOrDefault(m => m.DomainGuid == domainGuid);
            if (mailServer == null)
            {
                CLogger.Warn("Actions.SendEmail: no mail server for domain {0}.", domainGuid);
                return false;
            }
            using (var smtp = new SmtpClient(mailServer.ServerName, mailServer.Port))
            {
                if (!string.IsNullOrEmpty(mailServer.Login))
                    smtp.Credentials = new System.Net.NetworkCredential(mailServer.Login, mailServer.Pwd);
                smtp.Send(mailServer.Sender ?? to, to, subject, body);
            }
            return true;
        }

        /// <summary>
        /// Sends the SMS through the SMS gateway of the user's domain, and keeps it as a chat document of the
        /// user to the contact (in the conversation documentGuid when given).
        /// </summary>
        public CResult<CDocument> SendSms(string guidToken, string guidContact, string documentGuid, string phoneNbr, string subject, string message, EActionPublicStatus publicStatus)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken, true);
            if (user == null)
                return new CResult<CDocument> { ErrorMessage = EError.EER_DENIED_ACCESS.ToString() };
            string number = CContext.Controllers.DialingPlan.NormlizeNumberForSms(user.DomainGuid, phoneNbr);
            int status = CSmsGateway.Send(SmsProvider(user.DomainGuid), number, message);
            if (status != CSmsGateway.OK)
                return new CResult<CDocument> { ErrorMessage = "sms_not_sent " + status };
            return CContext.Database.Save(new CDocument
            {
                OwnerGuid = user.Guid, ActionType = EActionType.reschat, Subject = subject, Text = message, ToGuid = guidContact, ToPhone = phoneNbr,
                RootGuid = documentGuid, CreateOn = DateTime.Now, UpdateOn = DateTime.Now, Acls = new List<string> { "u|" + user.Guid }
            });
        }

        /// <summary>
        /// Keeps an SMS received by the gateway of the administrator apikey as a chat document of its domain,
        /// and notifies the domain.
        /// </summary>
        public void ReceiveSms(string apikey, string sender, DateTime date, string msgid, string text)
        {
            string domainGuid = CContext.Database.Queryable<CAdminUser>().FirstOrDefault(a => a.Username == apikey)?.CompaniesGuids?.FirstOrDefault();
            var document = new CDocument
            {
                Guid = msgid, ActionType = EActionType.reschat, Subject = sender, Text = text, ToPhone = sender, CreateOn = date, UpdateOn = date,
                Acls = new List<string> { "d|" + domainGuid }
            };
            CContext.Database.Save(document);
            CContext.Controllers.Notifications.SendNotification(CContext.Controllers.Notifications.CreateNotificationFromDocument(document, null));
        }

        /// <summary>
        /// Sends a test SMS through the first SMS gateway; 0 when sent, else an error code.
        /// </summary>
        public int SendSmsTest(string phoneNbr, string subject, string message)
        {
            return CSmsGateway.Send(CContext.Database.Queryable<CSmsProvider>().FirstOrDefault(), phoneNbr, message);
        }

        static CSmsProvider SmsProvider(string domainGuid) => CContext.Database.Queryable<CSmsProvider>().FirstOrDefault(p => p.DomainGuid == domainGuid);
    }
}
