/*
 * Downloads an object's bytes from the obtener_objeto route and offers three ways to consume them:
 * raw bytes, a System.Drawing image, or a file written to disk. ObtenerImagen and GuardarArchivo
 * both call the blocking Obtener, so they share its URL and its failure rule, while ObtenerAsync
 * is the awaiting counterpart of Obtener alone. Failures are printed to the console; the byte and
 * image methods then return null and the save method returns false.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using Peldarex.ObusTokenAccess;

namespace Peldarex.Aws
{
    public static class ObtenerObjeto
    {
        /// <summary>
        /// Obtiene un archivo
        /// </summary>
        public static byte[] Obtener(string bucketRegion, string bucket, string key)
        {
            // The key is escaped into one segment, so a/b.jpg is requested as a%2Fb.jpg.
            string url = Conf.UrlBase + "/aws/obtener_objeto/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            byte[] result = null;
            try
            {
                using (HttpClient client = new Obus().GetHttpClientAuthorized())
                {
                    // Blocking through Result wraps errors in an AggregateException, so the
                    // message printed below comes from that wrapper.
                    HttpResponseMessage response = client.GetAsync(url).Result;

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        using (Stream stream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                        {
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                // The body is copied into memory in full; a 200 with an empty body
                                // returns a zero-length array, not null.
                                stream.CopyTo(memStream);
                                memStream.Position = 0;
                                result = memStream.ToArray();
                            }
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

        public static Image ObtenerImagen(string bucketRegion, string bucket, string key)
        {
            Image result = null;
            try
            {
                // A null array from Obtener makes the MemoryStream constructor throw, which the
                // catch turns into a null image. Bytes that are not a readable image format end
                // there too.
                byte[] array = ObtenerObjeto.Obtener(bucketRegion, bucket, key);

                // The stream is left open: the image reads from it for as long as it lives.
                result = Image.FromStream(new MemoryStream(array));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ObtenerObjeto: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Obtiene un archivo y lo guarda
        /// </summary>
        public static bool GuardarArchivo(string bucketRegion, string bucket, string key, string localPath)
        {
            bool result = false;
            try
            {
                byte[] array = ObtenerObjeto.Obtener(bucketRegion, bucket, key);
                // When Obtener returned null, WriteAllBytes throws and the method reports false.
                // An empty array still writes an empty file and reports true, and an existing file
                // at localPath is overwritten.
                File.WriteAllBytes(localPath, array);

                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ObtenerObjeto: " + ex.Message);
            }
            return result;
        }


        public static async System.Threading.Tasks.Task<byte[]> ObtenerAsync(string bucketRegion, string bucket, string key)
        {
            string requestUri = Conf.UrlBase + "/aws/obtener_objeto/" + bucketRegion + "/" + bucket + "/" + Uri.EscapeDataString(key);
            byte[] result = null;
            try
            {
                using (HttpClient client = await new Obus().GetHttpClientAuthorizedAsync())
                {
                    HttpResponseMessage response = await client.GetAsync(requestUri);

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        {
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                await stream.CopyToAsync(memStream);
                                memStream.Position = 0;
                                result = memStream.ToArray();
                            }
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
