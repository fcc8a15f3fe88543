// Stand-in for Swashbuckle's Web API 5 package (not served): EnableSwagger/EnableSwaggerUi as OwinStartUp
// calls them. /swagger/docs/{apiVersion} returns a Swagger 2.0 document built from the Web API's
// ApiExplorer; /swagger/ui/index returns a page that lists the same operations.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    public class SwaggerDocsConfig
    {
        internal string Version = "v1";
        internal string Title = "API";

        /// <summary>
        /// Returns nothing in this stub, unlike Swashbuckle, whose SingleApiVersion returns an
        /// InfoBuilder for further info settings.
        /// </summary>
        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }
    }

    public class SwaggerUiConfig
    {
        internal string Title = "Swagger UI";

        public void DocumentTitle(string title) => Title = title;
    }

    public class SwaggerEnabledConfiguration
    {
        readonly HttpConfiguration m_config;
        readonly SwaggerDocsConfig m_docs;

        internal SwaggerEnabledConfiguration(HttpConfiguration config, SwaggerDocsConfig docs)
        {
            m_config = config;
            m_docs = docs;
        }

        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            var ui = new SwaggerUiConfig();
            configure?.Invoke(ui);
            // Every path under swagger/ui gets the same HTML table, unlike Swashbuckle, which
            // serves the embedded Swagger UI page and its scripts.
            m_config.Routes.MapHttpRoute("swagger_ui", "swagger/ui/{*assetPath}", null, null,
                new SwaggerHandler(request => Page(SwaggerDocument.Build(m_config, m_docs, request), ui.Title), "text/html"));
        }

        static string Page(JObject document, string title)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode(title)).Append("</title></head><body>");
            html.Append("<h1>").Append(WebUtility.HtmlEncode(title)).Append("</h1><p><a href=\"../docs/").Append(document["info"]["version"]).Append("\">Swagger document</a></p><table>");
            foreach (var path in ((JObject)document["paths"]).Properties())
                foreach (var operation in ((JObject)path.Value).Properties())
                {
                    string parameters = string.Join(", ", operation.Value["parameters"].Select(p => p["name"] + " (" + p["in"] + ")"));
                    html.Append("<tr><td>").Append(operation.Name.ToUpperInvariant()).Append("</td><td>").Append(WebUtility.HtmlEncode(path.Name))
                        .Append("</td><td>").Append(WebUtility.HtmlEncode(parameters)).Append("</td></tr>");
                }
            return html.Append("</table></body></html>").ToString();
        }
    }

    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration config, Action<SwaggerDocsConfig> configure)
        {
            var docs = new SwaggerDocsConfig();
            configure?.Invoke(docs);
            // The apiVersion in the path is ignored, unlike Swashbuckle, which answers 404 for a
            // version it was not given.
            config.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null,
                new SwaggerHandler(request => SwaggerDocument.Build(config, docs, request).ToString(), "application/json"));
            return new SwaggerEnabledConfiguration(config, docs);
        }
    }

    class SwaggerHandler : HttpMessageHandler
    {
        readonly Func<HttpRequestMessage, string> m_content;
        readonly string m_mediaType;

        public SwaggerHandler(Func<HttpRequestMessage, string> content, string mediaType)
        {
            m_content = content;
            m_mediaType = mediaType;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(m_content(request), Encoding.UTF8, m_mediaType) };
            return Task.FromResult(response);
        }
    }

    static class SwaggerDocument
    {
        public static JObject Build(HttpConfiguration config, SwaggerDocsConfig docs, HttpRequestMessage request)
        {
            var paths = new JObject();
            foreach (ApiDescription api in config.Services.GetApiExplorer().ApiDescriptions.OrderBy(a => a.RelativePath))
            {
                string path = "/" + api.RelativePath.Split('?')[0];
                if (!(paths[path] is JObject item))
                    paths[path] = item = new JObject();
                string controller = api.ActionDescriptor.ControllerDescriptor.ControllerName;
                item[api.HttpMethod.Method.ToLowerInvariant()] = new JObject
                {
                    ["tags"] = new JArray(controller),
                    ["operationId"] = controller + "_" + api.ActionDescriptor.ActionName,
                    ["parameters"] = new JArray(api.ParameterDescriptions.Where(p => p.ParameterDescriptor != null).Select(Parameter)),
                    ["responses"] = new JObject { ["200"] = new JObject { ["description"] = "OK" } }
                };
            }
            return new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = docs.Version, ["title"] = docs.Title },
                ["host"] = request.RequestUri.Authority,
                ["schemes"] = new JArray(request.RequestUri.Scheme),
                ["paths"] = paths
            };
        }

        static JObject Parameter(ApiParameterDescription parameter)
        {
            var type = parameter.ParameterDescriptor.ParameterType;
            var result = new JObject { ["name"] = parameter.Name, ["required"] = !parameter.ParameterDescriptor.IsOptional };
            if (parameter.Source == ApiParameterSource.FromBody)
            {
                result["in"] = "body";
                result["schema"] = Schema(type);
            }
            else
            {
                // Every parameter not from the body goes in the query, unlike Swashbuckle, which
                // makes route-template parameters path parameters.
                result["in"] = "query";
                foreach (var property in Schema(type).Properties())
                    result[property.Name] = property.Value;
            }
            return result;
        }

        static JObject Schema(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(Guid) || type.IsEnum)
                return new JObject { ["type"] = "string" };
            if (type == typeof(bool))
                return new JObject { ["type"] = "boolean" };
            if (type == typeof(int) || type == typeof(long) || type == typeof(short))
                return new JObject { ["type"] = "integer" };
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return new JObject { ["type"] = "number" };
            if (type == typeof(DateTime))
                return new JObject { ["type"] = "string", ["format"] = "date-time" };
            if (type.IsArray)
                return new JObject { ["type"] = "array", ["items"] = Schema(type.GetElementType()) };
            // Classes stay a bare object, unlike Swashbuckle, which describes them under
            // definitions and refers to them by $ref.
            return new JObject { ["type"] = "object" };
        }
    }
}
