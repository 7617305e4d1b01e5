/*
 * Lists the directories of a bucket with a GET on the listar_directorios route and deserializes
 * the body as a JSON array of strings. Both methods can return three shapes of result: the
 * server's list on 200, a one-entry list holding the status name on any other status, and an empty
 * list when an exception occurs. Callers cannot tell a status entry from a directory name by type
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class ListarDirectorios
    {
        public static List<string> Solicitar(string bucketRegion, string bucket)
        {
            string url = Conf.UrlBase + "/aws/listar_directorios/" + bucketRegion + "/" + bucket;
            List<string> result = new List<string>();
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // The deserialized list replaces the starting empty one, so a JSON body of
                        // null makes the method return null.
                        result = JsonConvert.DeserializeObject<List<string>>(content);
                    }
                    else
                    {
                        // The enum name is used, so a 404 gives the single entry NotFound and a
                        // 500 gives InternalServerError.
                        result = new List<string> { response.StatusCode.ToString() };
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }


        /// <summary>
        /// Same three outcomes as Solicitar, reached by awaiting.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<string>> SolicitarAsync(string bucketRegion, string bucket)
        {
            string requestUri = Conf.UrlBase + "/aws/listar_directorios/" + bucketRegion + "/" + bucket;
            List<string> result = new List<string>();
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.GetAsync(requestUri);

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        result = JsonConvert.DeserializeObject<List<string>>(content);
                    }
                    else
                        result = new List<string> { response.StatusCode.ToString() };
                }
            }
            catch (Exception ex)
            {
                // An exception thrown before a result is assigned leaves the empty starting list.
                Console.WriteLine(ex.Message);
            }
            return result;
        }
    }
}
