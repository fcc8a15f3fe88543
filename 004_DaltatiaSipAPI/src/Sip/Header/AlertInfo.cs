/*
 * Alert-Info reuses CallInfo's bracketed-URI-with-parameters body and renames the header after
 * CallInfo's constructor runs.
 */
using Daltatia.SipAPI.Sip.Address;

namespace Daltatia.SipAPI.Sip.Header
{
    public class AlertInfo : CallInfo
    {
        public AlertInfo()
        {
            setHeaderName(ALERT_INFO);
        }

        public void setAlertInfo(GenericURI uri)
        {
            setInfo(uri);
        }
    }
}
