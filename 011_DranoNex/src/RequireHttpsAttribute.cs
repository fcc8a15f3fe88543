/*
 * Web API authorization filter that redirects requests not made over HTTPS to HTTPS, and passes
 * HTTPS requests on to the base filter.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using System.Web.Http.Filters;
using System.Web.Http.Controllers;
using TWS_Context;
using TWS_Constants;
using TWS_Database;

namespace DranoNex
{
    public class RequireHttpsAttribute : AuthorizationFilterAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            if (actionContext.Request.RequestUri.Scheme != Uri.UriSchemeHttps)
            {
                // Answering with 302 Found and a Location header means the action does not run for
                // plain HTTP.
                actionContext.Response =actionContext.Request.CreateResponse(HttpStatusCode.Found);
                actionContext.Response.Content = new StringContent("<did>Use https instead of http</div>", Encoding.UTF8, "text/html");

                var uriBuilder = new UriBuilder(actionContext.Request.RequestUri);
                uriBuilder.Scheme = Uri.UriSchemeHttps;

                // The redirect port replaces the request's port with the value stored under the
                // REDIRECT_TO_HTTPS name in the configured ports.
                uriBuilder.Port = CContext.Ports[EPortsName.REDIRECT_TO_HTTPS.ToString()];

                actionContext.Response.Headers.Location = uriBuilder.Uri;
            }
            else
                base.OnAuthorization(actionContext);
        }
    }
}
