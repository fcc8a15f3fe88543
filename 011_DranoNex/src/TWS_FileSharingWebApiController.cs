/*
 * Accepts multipart uploads for a valid token and stores binary parts through the database layer.
 * The request body is read fully into memory, then each part is handled by its media type.
 * application/octet-stream parts are saved under the name upload.zip, text/plain parts are read,
 * and other types are skipped. The returned CResult sets Ok and, on failure, the error text.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Net.Http;      // HttpContent
using System.Net.Http.Headers;
using TWS_Database;
using TWS_Context;
using TWS_Logger;

namespace DranoNex
{
    public class TWS_FileSharingWebApiController : ApiController 
    {
        [HttpPost]
        public async Task<CResult> UploadFiles(string guidToken) {

            var result = new CResult();

            try {
                // An invalid token raises HttpResponseException, whose reason phrase,
                // Unauthorized, becomes ErrorMessage in the first catch.
                if (!CContext.Controllers.Tokens.CheckToken(guidToken).Ok)
                    throw new HttpResponseException(HttpStatusCode.Unauthorized);
                if (Request.Content.IsMimeMultipartContent()) {
                    MultipartMemoryStreamProvider streamProvider = new MultipartMemoryStreamProvider();
                    // The lambda is async, so ContinueWith yields a Task of Task. Unwrap makes
                    // Wait block until the saves inside finish, and any failure arrives as an
                    // AggregateException, handled by the general catch.
                    Request.Content.ReadAsMultipartAsync(streamProvider).ContinueWith(async (tsk) => {
                            foreach (var content in streamProvider.Contents)
                            {
                                switch (content.Headers.ContentType?.MediaType)
                                {
                                    case "text/plain":
                                        string st = content.ReadAsStringAsync().Result;
                                        break;
                                    case "application/octet-stream":
                                        using (Stream stream = content.ReadAsStreamAsync().Result) {
                                            await CContext.Database.SaveFile(stream, "upload.zip");
                                        }
                                        break;
                                }
                            }
                        
                    }).Unwrap().Wait();
                }
                
                // A request that is not multipart also reaches this point and reports Ok with
                // nothing saved.
                result.Ok = true;
            }
            catch (HttpResponseException ex) {
                result.Ok = false;
                result.ErrorMessage = ex.Response.ReasonPhrase;
                CLogger.Error(ex);
            }
            catch (Exception ex) {
                result.Ok = false;
                result.ErrorMessage = ex.Message;
                CLogger.Error(ex);
            }
            return result;
        }

    }
}
