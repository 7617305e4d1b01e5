/*
 * Retrieves the systemName values listed by the regiones_amazon route, which takes no parameters.
 * The body is read as a JSON array of objects, and only each object's systemName is kept, in array
 * order. Solicitar blocks and SolicitarAsync awaits. Both begin with an empty list, so a non-200
 * status or an exception yields an empty result, and the exception's message is printed.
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
    public static class RegionesAws
    {
        public static List<string> Solicitar()
        {
            string url = Conf.UrlBase + "/aws/regiones_amazon" ;
            List<string> result = new List<string>();
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // Elements come back as Newtonsoft tokens; re-serializing each one with
                        // ToString lets JObject.Parse read it as an object.
                        var objects = JsonConvert.DeserializeObject<List<object>>(content);
                        foreach (var elemento in objects)
                        {
                            JObject jObject = JObject.Parse(elemento.ToString());
                            // A missing systemName adds null. A non-object element throws and
                            // stops the loop, keeping the names read before it, so a plain string
                            // as the second element leaves one name.
                            result.Add(jObject.Value<string>("systemName"));
                        }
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
        /// Same steps as Solicitar with awaits, and its result list is likewise never null.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<string>> SolicitarAsync()
        {
            string requestUri = Conf.UrlBase + "/aws/regiones_amazon";
            List<string> result = new List<string>();
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.GetAsync(requestUri);

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        var objects = JsonConvert.DeserializeObject<List<object>>(content);
                        foreach (var elemento in objects)
                        {
                            JObject jObject = JObject.Parse(elemento.ToString());
                            result.Add(jObject.Value<string>("systemName"));
                        }
                    }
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
