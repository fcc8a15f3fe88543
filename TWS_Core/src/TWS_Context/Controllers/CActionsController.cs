using System;
using System.Linq;
using System.Net.Mail;
using TWS_Database;
using TWS_Logger;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Actions that reach a person outside the program (e-mail).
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
    }
}
