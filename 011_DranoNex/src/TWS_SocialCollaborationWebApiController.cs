/*
 * Publishes document and messaging operations as Web API actions, most of them one-line
 * pass-throughs to CDocumentManager that hand back its return value unchanged. The SMS helpers are
 * private, so Web API does not route to them, and they call CContext.Controllers.Actions instead.
 * Several public document methods carry NonAction, which keeps them callable from code but out of
 * HTTP routing. No method here catches exceptions, so failures propagate to the Web API pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using System.Xml.Serialization;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_GenericClass;
using TWS_GenericServicesClass;
using TWS_Logger;
using ObbeLia;
using Newtonsoft.Json;

namespace DranoNex
{
	public class TWS_SocialCollaborationWebApiController : ApiController
	{
		public TWS_SocialCollaborationWebApiController()
		{
			// Runs on each construction, so it precedes any action on the instance.
			CFactory.Init();
		}

		public enum ESocialCOntactType
		{
			GTALK,
		}

		#region WebServices calls

		private CResult<CDocument> TWS_SendSms(string guidToken, string guidContact, string documentGuid, string phoneNbr, string subject, string message, EActionPublicStatus publicStatus)
		{
			var res = CContext.Controllers.Actions.SendSms(guidToken, guidContact, documentGuid, phoneNbr, subject, message, publicStatus);

			// Only a non-null result with Ok false is logged; a null or successful result is
			// returned as is without a log entry.
			if (res != null && res.Ok == false)
			{
				CLogger.Error("result NOK = {0}", res.ErrorMessage);
			}

			return res;
		}

		private void TWS_ReceiveSmsEagle(string apikey, string sender, string timestamp, string msgid, string text)
		{
			// The apikey is matched against admin user names, and the first match wins when
			// several share it.
			var au = CContext.Database.Queryable<CAdminUser>().Where(adminUser => adminUser.Username == apikey).FirstOrDefault();
			// Stops with only a log entry when no admin user matches or it has no company guids,
			// so ReceiveSms is never reached.
			if (au == null || au.CompaniesGuids == null || au.CompaniesGuids.Count == 0)
			{
				CLogger.Error(new CTwsException("adminuser_not_found"));
				return;
			}

			var domainGuid = au.CompaniesGuids[0];
			// Needs exactly fourteen digits: four for the year, then two each for month, day,
			// hour, minute and second; any other shape throws FormatException, which is not caught
			// here and skips ReceiveSms.
			var date = DateTime.ParseExact(timestamp, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

			// Hands on the raw apikey and sender with the parsed date; the admin-user lookup above
			// only decides whether this call happens.
			CContext.Controllers.Actions.ReceiveSms(apikey, sender, date, msgid, text);
		}


		private int TWS_SendSmsTest(string phoneNbr, string subject, string message)
		{
			return CContext.Controllers.Actions.SendSmsTest(phoneNbr, subject, message);
		}

		#endregion

		#region Manage Documents

		/// <summary>
		/// The paging values page and lenght reach the manager as sent; their meaning and ranges
		/// are decided there.
		/// </summary>
		public List<CDocument> TWS_GetMyDocuments(string personGuid, string ownerGuid, int page, int lenght, string search)
		{
			return CDocumentManager.GetMyDocuments(personGuid, ownerGuid, page, lenght, search);
		}

		public CDocument TWS_ImportDocument(CDocument document)
		{
			return CDocumentManager.ImportDocument(document);
		}

		public CDocument TWS_CreateDocument(string tokenGuid, string rootGuid, string subject, string text)
		{
			return CDocumentManager.CreateDocument(tokenGuid, rootGuid, subject, text);
		}

		public CDocument TWS_CreateNewDocument(string userGuid, string personGuid, string rootGuid, EActionType type, string subject, string text, string[] Acls)
		{
			return CDocumentManager.CreateNewDocument(userGuid, personGuid, rootGuid, type, subject, text, Acls);
		}

		public CDocument TWS_CreateNewDocumentFS(string userGuid, string personGuid, string rootGuid, EActionType type, string subject, string text, string[] Acls, string fileName)
		{
			return CDocumentManager.CreateNewDocumentFS(userGuid, personGuid, rootGuid, type, subject, text, Acls, fileName);
		}

		public List<CDocument> GetMyDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
		{
			return CDocumentManager.GetMyDocumentsWithAcls(userGuid, personGuid, page, lenght, search);
		}

		public List<CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, EActionType search)
		{
			return CDocumentManager.GetMyDocumentsByTypeWithAcls(userGuid, personGuid, page, lenght, search);
		}

		/// <summary>
		/// NonAction hides this public method from Web API routing while leaving it callable from
		/// C#.
		/// </summary>
		[NonAction]
		public List<CDocument> GetPersonDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
		{
			return CDocumentManager.GetPersonDocumentsWithAcls(userGuid, personGuid, page, lenght, search);
		}

		public List<CDocument> GetMyPersonDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
		{
			return CDocumentManager.GetMyPersonDocumentsWithAcls(userGuid, personGuid, page, lenght, search);
		}

		[NonAction]
		public List<CDocument> GetPersonDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, EActionType search)
		{
			return CDocumentManager.GetPersonDocumentsByTypeWithAcls(userGuid, personGuid, page, lenght, search);
		}

		[NonAction]
		public List<string> TWS_DeleteCallLog(string userGuid, ECallLogType type)
		{
			// ToList copies the manager's sequence into a list, enumerating it once here.
			return CDocumentManager.DeleteCallLog(userGuid, type).ToList();
		}

		public string TWS_DeleteDocument(string userGuid, string documentGuid)
		{
			return CDocumentManager.DeleteDocument(userGuid, documentGuid);
		}

		public string TWS_DeleteChildDocument(string userGuid, string documentGuid, string childDocumentGuid)
		{
			return CDocumentManager.DeleteChildDocument(userGuid, documentGuid, childDocumentGuid);
		}

		public string TWS_GetCurrentConversationIdByPersonGuids(string[] personGuids)
		{
			// Goes straight to the database layer rather than through CDocumentManager.
			return CContext.Database.GetCurrentConversationIdByPersonGuids(personGuids);
		}

		/// <summary>
		/// Returns the manager's CResult wrapper untouched, unlike the neighbouring methods that
		/// return a bare CDocument.
		/// </summary>
		public CResult<CDocument> TWS_SaveDocument(CDocument doc)
		{
			return CDocumentManager.SaveDocument(doc);
		}

		public CDocument TWS_GetDocument(string userGuid, string documentGuid)
		{
			return CDocumentManager.GetDocument(userGuid, documentGuid);
		}
		#endregion
	}
}
