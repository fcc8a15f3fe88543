/*
 * Logs the calling thread on as a configured Windows account and impersonates it. The context is
 * kept so that a later UndoImpersonation on the same thread can revert it. The parameterless
 * ImpersonateValidUser reads user, domain and password from the parameter store that SetValidUser
 * writes, then hands them to the three-argument overload. That overload logs on, duplicates the
 * token, impersonates and releases the handles. Every method catches and logs its exceptions
 * instead of throwing, and the bool results report success.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using TWS_Context;
using TWS_Logger;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Keeps one impersonation context per thread in a static field. Each successful call on a
    /// thread overwrites that thread's context, so only its latest context can be undone.
    /// </summary>
    public static class CImpersonate
    {
        #region Impersonation code

        /// <summary>
        /// Logon type and provider passed to LogonUser: an interactive logon with the system
        /// default provider.
        /// </summary>
        public const int LOGON32_LOGON_INTERACTIVE = 2;
        public const int LOGON32_PROVIDER_DEFAULT = 0;

        [ThreadStatic]
        public static WindowsImpersonationContext impersonationContext; 

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int LogonUser(String lpszUserName, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// The second argument is a SECURITY_IMPERSONATION_LEVEL; the overload below passes 2, the
        /// impersonation level.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        #endregion Impersonation code

        public static bool ImpersonateValidUser()
        {
            try
            {
                // Missing parameters fall back to defaults; the domain falls back to the local
                // host name, so a local account is used.
                string userName = CContext.Controllers.Parameters.GetValue("ImpersonateUserName", "Administrator");
                string domain = CContext.Controllers.Parameters.GetValue("ImpersonateDomain", System.Net.Dns.GetHostName());
                string password = CContext.Controllers.Parameters.GetValue("ImpersonatePassword", "<DEFAULT_PASSWORD>");
                return ImpersonateValidUser(userName, domain, password);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            return false;
        }

        public static bool ImpersonateValidUser(String userName, String domain, String password)
        {
            try
            {
                IntPtr tokenHandle = new IntPtr(0); // The token WindowsIdentity will generate
                IntPtr dupeTokenHandle = new IntPtr(0); // The token WindowsIdentity will generate
                WindowsIdentity newId = null;

                // The password is passed through CHelps.Uncrypt before logon, so any value saved
                // through SetValidUser must be in the form Uncrypt accepts.
                string decrypPassword = CHelps.Uncrypt(password, "<ENCRYPTION_KEY>");
                try
                {
                    // LogonUser and DuplicateToken return nonzero on success; zero from either
                    // step returns false with nothing impersonated.
                    if (LogonUser(userName, domain, decrypPassword, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref tokenHandle) != 0)
                    {
                        if (DuplicateToken(tokenHandle, 2, ref dupeTokenHandle) != 0)
                        {
                            newId = new WindowsIdentity(dupeTokenHandle);
                            if (newId != null)
                            {
                                // Only this assignment changes the thread's stored context; a
                                // failed attempt leaves any earlier context in place.
                                impersonationContext = newId.Impersonate();
                                if (impersonationContext != null)
                                    return true;
                            }
                            return false;
                        }
                        else return false;
                    }
                    else return false;
                }
                catch (Exception ex)
                {
                    CLogger.Error(ex);
                }
                finally
                {
                    // Runs on every exit including success, so the handles and identity are
                    // released here while the impersonation stays active through the stored
                    // context.
                    if (newId != null) newId.Dispose();
                    if (dupeTokenHandle != IntPtr.Zero) CloseHandle(dupeTokenHandle);
                    if (tokenHandle != IntPtr.Zero) CloseHandle(tokenHandle);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            return false;
        }

        public static void UndoImpersonation()
        {
            try
            {
                // If this thread has no stored context the field is null, and the resulting
                // exception is logged rather than thrown.
                impersonationContext.Undo();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public static void SetValidUser(string userName, string password)
        {
            try
            {
                // A null domain makes the three-argument overload store the local host name.
                SetValidUser(userName, null, password);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public static void SetValidUser(string userName, string domain, string password)
        {
            try
            {
                CContext.Controllers.Parameters.SetValueForInstall("ImpersonateUserName", userName);
                CContext.Controllers.Parameters.SetValueForInstall("ImpersonateDomain", String.IsNullOrWhiteSpace(domain) ? System.Net.Dns.GetHostName() : domain);
                // The password is saved unchanged and is only decrypted at logon time.
                CContext.Controllers.Parameters.SetValueForInstall("ImpersonatePassword", password);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }
    }
}
