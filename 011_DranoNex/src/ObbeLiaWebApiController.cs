/*
 * Exposes statistics queries as Web API actions, each building a fresh CStatsManager from the
 * configured connection string and, where given, the caller's token. The plain-array actions catch
 * every exception, log it and return null. The CResult actions put the exception message into
 * ErrorMessage instead. The two token-checked actions first resolve the calling contact from the
 * token, then pass its domain or contact guid to the manager.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using System.Xml.Serialization;
using TWS_Database;
using TWS_Context;
using TWS_GenericClass;
using TWS_GenericServicesClass;
using TWS_Logger;
using ObbeLia;
using TWS_Factory;

namespace DranoNex
{
	public class ObbeLiaWebApiController : ApiController
	{
		/// <summary>
		/// Read when the controller is constructed, so every action on an instance uses the same
		/// value; TWS_GetUsers passes it both to the manager and to ReadMyUsers.
		/// </summary>
		private readonly string _connectionString = CContext.Settings["StatsConnectionString"];

		public ObbeLiaWebApiController()
		{
			// Runs on each construction, and Web API builds one controller per request, so it
			// precedes every action here.
			CFactory.Init();
		}

		public CUsers[] TWS_GetUsers()
		{
			try
			{
				return new CStatsManager(_connectionString).ReadMyUsers(_connectionString);
			}
			catch (Exception ex)
			{
				CLogger.Error(ex);
				return null;
			}
		}

		public CStatsData[] TWS_GetStats(string tokenGuid, string timeStart, string timeEnd, string usersGuid, string groupGuid, int callType, int userType, string contactGuid, string groupBy, string domainGuid, string userGuid)
		{
			try
			{

				return new CStatsManager(tokenGuid, _connectionString).getStats(timeStart, timeEnd, usersGuid, groupGuid, callType, userType, contactGuid, groupBy, domainGuid, userGuid);
			}
			catch (Exception ex)
			{
				CLogger.Error(ex);
				return null;
			}
		}

		public Dictionary<string, string> TWS_GetUsersGuidByPhoneQueues(string tokenGuid, string[] guids, string domainGuid)
		{
			try
			{
				return new CStatsManager(tokenGuid, _connectionString).GetUsersGuidByPhoneQueues(guids, domainGuid);
			}
			catch (Exception ex)
			{
				CLogger.Error(ex);
				return null;
			}
		}


		public CStatsData[] TWS_GetUsersStatsV4(string userGuid, string timeStart, string timeEnd, int callType, int userType, string contactGuid, string groupBy)
		{
			try
			{
				// Passes userGuid as both the user-list and single-user filters, with no token and
				// empty group and domain filters, following the argument order used in
				// TWS_GetStats.
				return new CStatsManager(string.Empty, _connectionString).getStats(timeStart, timeEnd, userGuid, string.Empty, callType, userType, contactGuid, groupBy, string.Empty, userGuid);
			}
			catch (Exception ex)
			{
				CLogger.Error(ex);
				return null;
			}
		}

		public CResult<CMiniData[]> TWS_GetStatsAdminAuthorizations(string tokenGuid)
		{
			CResult<CMiniData[]> result = new CResult<CMiniData[]>();
			try
			{
				CContact contact = CContext.Controllers.Tokens.GetUserByToken(tokenGuid, true);
				var statsManager = new CStatsManager(tokenGuid, _connectionString);

				// Returns the manager's result directly; the local result is returned only on
				// failure, so a null contact or any thrown error reaches the caller as
				// ErrorMessage.
				return statsManager.GetStatsAdminAuthorizations(contact.DomainGuid, contact.Guid);
			}
			catch (Exception ex)
			{
				CLogger.Error(ex);
				result.ErrorMessage = ex.Message;
			}

			return result;
		}

		public CResult<CStatsContact[]> TWS_GetContactsForUniqueStats(string tokenGuid)
		{
			CResult<CStatsContact[]> result = new CResult<CStatsContact[]>();
			try
			{
				CContact contact = CContext.Controllers.Tokens.GetUserByToken(tokenGuid, true);
				var statsManager = new CStatsManager(tokenGuid, _connectionString);
				result.Result = statsManager.getStatsContacts(contact.Guid);
			}
			catch (Exception ex)
			{
				CLogger.Error(ex);
				result.ErrorMessage = ex.Message;
			}

			return result;
		}
	}
}
