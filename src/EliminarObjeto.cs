/*
 * Deletes a single object through the remote service by sending DELETE to the eliminar_objeto
 * route, with region and bucket appended as given and the key escaped into one path segment.
 * Eliminar blocks and EliminarAsync awaits; both return true only for status 200. Any other status
 * gives false, as does any exception, whose message is printed to the console.
 */
using System;
using System.Net;
using System.Net.Http;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class EliminarObjeto
    {
        public static bool Eliminar(string bucketRegion, string bucket, string key)
        {
            // A key like img/logo.png is sent as img%2Flogo.png, so its slashes do not split the
            // route.
            string url = Conf.UrlBase + "/aws/eliminar_objeto/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            bool result = false;
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    HttpResponseMessage response = client.DeleteAsync(url).GetAwaiter().GetResult();
                    result = response != null && response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Mirrors Eliminar step for step without blocking the calling thread.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> EliminarAsync(string bucketRegion, string bucket, string key)
        {
            string requestUri = Conf.UrlBase + "/aws/eliminar_objeto/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            bool result = false;
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.DeleteAsync(requestUri);
                    result = response != null && response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }
    }
}
