using System;
using System.ComponentModel;
using System.Linq;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Parameters: a CParameter names a setting (with its default value); CTargetedParameters give its value
    /// for a user or a domain. A user's value wins over its domain's, which wins over the parameter's default.
    /// </summary>
    public class CParametersController
    {
        /// <summary>
        /// The value of the parameter for the user or domain guidUserOrDomain (a user falls back to its
        /// domain), else its default, else defaultValue.
        /// </summary>
        public string GetValue(string name, string defaultValue, string userGuid = null, string appShortName = null)
        {
            CParameter parameter = Find(name, appShortName);
            if (parameter == null)
                return defaultValue;
            string domainGuid = userGuid == null ? null : CContext.Database.QueriesUsers.GetDomainGuid(userGuid);
            return TargetedValue(parameter, userGuid) ?? TargetedValue(parameter, domainGuid) ?? parameter.Value ?? defaultValue;
        }

        public T GetValue<T>(string name, T defaultValue, string userGuid = null, string appShortName = null)
        {
            string value = GetValue(name, (string)null, userGuid, appShortName);
            if (value == null)
                return defaultValue;
            try { return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value); }
            catch (Exception) { return defaultValue; }
        }

        /// <summary>
        /// The parameter as the user sees it: its own value, else its domain's, else the default.
        /// </summary>
        public CMiniParameter GetParameter(string parameterName, string userGuid, string domainGuid)
        {
            CParameter parameter = Find(parameterName, null);
            if (parameter == null)
                return null;
            return new CMiniParameter { Name = parameter.Name, Value = TargetedValue(parameter, userGuid) ?? TargetedValue(parameter, domainGuid) ?? parameter.Value };
        }

        /// <summary>
        /// Sets the user's own value of a parameter; an unknown parameter is created.
        /// </summary>
        public void SetParameter(string userGuid, CMiniParameter miniParameter)
        {
            string domainGuid = CContext.Database.QueriesUsers.GetDomainGuid(userGuid);
            SetValue(miniParameter.Name, userGuid, EGuidType.USER, domainGuid, miniParameter.Value, null);
        }

        /// <summary>
        /// Sets the domain's value of a parameter; an unknown parameter is created.
        /// </summary>
        public void SetValueForDomain(string name, string guidDomain, string value, string appShortName)
        {
            SetValue(name, guidDomain, EGuidType.DOMAIN, guidDomain, value, appShortName);
        }

        void SetValue(string name, string guidWho, EGuidType whoType, string domainGuid, string value, string appShortName)
        {
            CParameter parameter = Find(name, appShortName) ?? CContext.Database.Save(new CParameter { Name = name, ApplicationShortName = appShortName }).Result;
            CTargetedParameter targeted = CContext.Database.Queryable<CTargetedParameter>().FirstOrDefault(t => t.ParameterGuid == parameter.Guid && t.GuidWho == guidWho)
                ?? new CTargetedParameter { ParameterGuid = parameter.Guid, GuidWho = guidWho, GuidWhoType = whoType };
            targeted.DomainGuid = domainGuid;
            targeted.Value = value;
            CContext.Database.Save(targeted);
        }

        /// <summary>
        /// Sets the token's user's values: 0 when done, -1 for an invalid token.
        /// </summary>
        public int SetParametersForUser(string guidToken, CMiniParameter[] miniParameters)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);
            if (userGuid == null)
                return -1;
            foreach (CMiniParameter miniParameter in miniParameters ?? new CMiniParameter[0])
                if (miniParameter != null)
                    SetParameter(userGuid, miniParameter);
            return 0;
        }

        public CParameter[] GetByApplication(string appShortName)
        {
            return CContext.Database.Queryable<CParameter>().Where(p => p.ApplicationShortName == appShortName).ToArray();
        }

        /// <summary>
        /// The values of the parameter for the domain and its users and groups.
        /// </summary>
        public CTargetedParameter[] GetTargetedParametersByParameter(string guidParameter, string guidDomain)
        {
            return CContext.Database.Queryable<CTargetedParameter>().Where(t => t.ParameterGuid == guidParameter && t.DomainGuid == guidDomain).ToArray();
        }

        /// <summary>
        /// Sets the parameter's default value (the installation's).
        /// </summary>
        public void SetValueForInstall(string name, string value)
        {
            CParameter parameter = Find(name, null) ?? new CParameter { Name = name };
            parameter.Value = value;
            CContext.Database.Save(parameter);
        }

        CParameter Find(string name, string appShortName)
        {
            var parameters = CContext.Database.Queryable<CParameter>().Where(p => p.Name == name).ToList();
            return parameters.FirstOrDefault(p => appShortName != null && p.ApplicationShortName == appShortName) ?? parameters.FirstOrDefault(p => p.ApplicationShortName == null) ?? parameters.FirstOrDefault();
        }

        static string TargetedValue(CParameter parameter, string guidWho)
        {
            if (string.IsNullOrEmpty(guidWho))
                return null;
            return CContext.Database.Queryable<CTargetedParameter>().Where(t => t.ParameterGuid == parameter.Guid && t.GuidWho == guidWho).Select(t => t.Value).FirstOrDefault();
        }
    }
}
