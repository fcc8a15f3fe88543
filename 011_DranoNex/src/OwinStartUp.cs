/*
 * Builds the OWIN pipeline for the web host. It sets a data protection provider, puts a forwards
 * object into the shared context, and registers an OAuth token server with bearer authentication.
 * It then builds a Web API configuration with JSON output, CORS, routes and Swagger, and mounts
 * it. Middleware runs in the order it is registered, so the order of these calls matters.
 */
using Microsoft.Owin;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Security.OAuth;
using Microsoft.Owin.Security.DataProtection;
using Owin;
using Swashbuckle.Application;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Security.Cryptography.X509Certificates;
using System.Web.Http;
using System.Web.Http.Cors;
using TWS_Context;
using TWS_ScriptManager;
using TWS_Logger;
using System.Linq.Expressions;
using TWS_Sockets;
using ObbeLia;

namespace DranoNex
{
    public class OwinStartUp
    {
        private static bool VerifyClientCertificate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        private void ConfigureOAuth(IAppBuilder app)
        {
            double jwtTimeout = 10;

            app.UseOAuthAuthorizationServer(new OAuthAuthorizationServerOptions()
            {
                AllowInsecureHttp = true,
                TokenEndpointPath = new PathString("/getsecuretoken"),
                AccessTokenExpireTimeSpan = jwtTimeout == 0 ? TimeSpan.FromDays(1) : TimeSpan.FromMinutes(jwtTimeout),
                Provider = new AuthorizationServerProvider(),
                ApplicationCanDisplayErrors = true
            });

            app.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions());
        }

        public void Configuration(IAppBuilder appBuilder)
        {            
            // This runs before ConfigureOAuth so the OAuth middleware registered there can use
            // this provider.
            appBuilder.SetDataProtectionProvider(new CDataProtectionProvider());
            CContext.Controllers.Rules.PbxForwards = new CPbxForwards();
            ConfigureOAuth(appBuilder);
            var httpConfig = new HttpConfiguration();
            // With the XML formatter removed, responses are written as JSON.
            httpConfig.Formatters.Remove(httpConfig.Formatters.XmlFormatter);
            EnableCorsAttribute enableCors = new EnableCorsAttribute("*", "*", "*");
            httpConfig.EnableCors(enableCors);
            // Conventional URLs include the action name, for example api/{controller}/{action},
            // and id may be left out.
            httpConfig.Routes.MapHttpRoute(name: "DefaultApi", routeTemplate: "api/{controller}/{action}/{id}", defaults: new { id = RouteParameter.Optional });
            httpConfig.MapHttpAttributeRoutes();
            appBuilder.UseCors(CorsOptions.AllowAll);
            httpConfig.EnableSwagger(c => { c.SingleApiVersion("v1", "TWS"); }).EnableSwaggerUi(c => { c.DocumentTitle("TWS"); });
            httpConfig.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            // This is registered last, so the OAuth and CORS middleware run before requests reach
            // the controllers.
            appBuilder.UseWebApi(httpConfig);
        }
    }
}
