using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Peldarex.Aws.Tests
{
    /// <summary>
    /// Starts the back end's stand-in (stubs/Servidor) on 127.0.0.1 over a new data folder and
    /// points the library at it through URL_BASE.
    /// </summary>
    public class ServidorDePrueba : IDisposable
    {
        /// <summary>
        /// The server gets this folder through --datos and treats each subfolder as a region. Files
        /// that tests write at its top level, such as local.bin and copia.bin, never show up as
        /// regions, because only directories are listed.
        /// </summary>
        public readonly string Datos = Directory.CreateTempSubdirectory().FullName;
        private readonly Process proceso;

        public ServidorDePrueba()
        {
            // Binding to port 0 makes the OS pick a free port. The listener is stopped straight
            // away so that the server process can bind that same port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            // Servidor.dll has to sit next to the test assembly. The logging switch keeps the
            // server's output down to warnings.
            proceso = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Servidor.dll"),
                "--urls", url, "--datos", Datos, "--Logging:LogLevel:Default=Warning" });
            // This is a process-wide variable, so it applies to every test in this test process.
            Environment.SetEnvironmentVariable("URL_BASE", url);
            using (HttpClient client = new HttpClient())
            {
                // Polls the server until it answers. Each failure sleeps 200 ms, and the filter
                // allows 150 retries, so the wait is about 30 s. After that the exception escapes
                // and the fixture, and with it every test, fails.
                for (int i = 0; ; i++)
                {
                    try { client.GetAsync(url + "/aws/regiones_amazon").Result.EnsureSuccessStatusCode(); break; }
                    catch (Exception) when (i < 150) { Thread.Sleep(200); }
                }
            }
        }

        public void Dispose()
        {
            // Kills the dotnet process together with its children before the data folder is
            // removed.
            proceso.Kill(true);
            Directory.Delete(Datos, true);
        }
    }

    public class TrabajosTests : IClassFixture<ServidorDePrueba>
    {
        private const string Region = "us-east-1";
        private readonly ServidorDePrueba servidor;

        /// <summary>
        /// xUnit passes in the single shared fixture instance.
        /// </summary>
        public TrabajosTests(ServidorDePrueba servidor)
        {
            this.servidor = servidor;
        }

        /// <summary>Makes the bucket's folder and writes each key's bytes below it.</summary>
        private string Bucket(string region, string bucket, params (string key, byte[] datos)[] objetos)
        {
            // Follows the server's layout of datos/region/bucket/key. With no objects it only
            // creates an empty bucket folder, which is enough for the bucket to appear in
            // listings. It returns the bucket folder so that tests can read uploads back from
            // disk.
            string raiz = Path.Combine(servidor.Datos, region, bucket);
            Directory.CreateDirectory(raiz);
            foreach (var (key, datos) in objetos)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(raiz, key)));
                File.WriteAllBytes(Path.Combine(raiz, key), datos);
            }
            return raiz;
        }

        private static readonly byte[] Datos = { 0, 1, 2, 250, 255 };

        private static byte[] Bytes(string texto) => System.Text.Encoding.UTF8.GetBytes(texto);

        [Fact]
        public async System.Threading.Tasks.Task ListaRegiones()
        {
            Bucket("eu-west-1", "cubo-a");
            Bucket(Region, "cubo-b");

            // Both results must contain the two seeded regions. A subset check is used because
            // other tests add regions, such as sa-east-1, to the same shared folder in no fixed
            // order.
            foreach (List<string> regiones in new[] { RegionesAws.Solicitar(), await RegionesAws.SolicitarAsync() })
                Assert.Subset(new HashSet<string>(regiones), new HashSet<string> { "eu-west-1", Region });
        }

        [Fact]
        public async System.Threading.Tasks.Task ListaBuckets()
        {
            Bucket("sa-east-1", "cubo-a");
            Bucket("sa-east-1", "cubo-b");

            // Exact equality works here because sa-east-1 is used by this test alone.
            Assert.Equal(new[] { "cubo-a", "cubo-b" }, ListarBuckets.Solicitar("sa-east-1"));
            Assert.Equal(new[] { "cubo-a", "cubo-b" }, await ListarBuckets.SolicitarAsync("sa-east-1"));
        }

        [Fact]
        public async System.Threading.Tasks.Task ListaDirectorios()
        {
            Bucket(Region, "directorios", ("2024/enero/a.txt", Bytes("a")), ("2025/b.txt", Bytes("b")));

            // The listing is recursive: the nested 2024/enero/ folder appears along with its
            // parent, and each entry ends in a slash.
            string[] directorios = { "2024/", "2024/enero/", "2025/" };
            Assert.Equal(directorios, ListarDirectorios.Solicitar(Region, "directorios"));
            Assert.Equal(directorios, await ListarDirectorios.SolicitarAsync(Region, "directorios"));
        }

        [Fact]
        public async System.Threading.Tasks.Task ListaObjetosConPrefijo()
        {
            Bucket(Region, "objetos", ("2024/enero/a.txt", Bytes("a")), ("2024/b.txt", Bytes("b")), ("2025/c.txt", Bytes("c")));

            // With the prefix "2024/", both files under 2024 are returned, including the one in
            // the nested enero folder, while 2025/c.txt is left out.
            string[] objetos = { "2024/b.txt", "2024/enero/a.txt" };
            Assert.Equal(objetos, ListarObjetos.Solicitar(Region, "objetos", "2024/"));
            System.Threading.Tasks.Task<List<string>> tarea = ListarObjetos.SolicitarAsync(Region, "objetos", "2024/");
            // Checked right after the call, this expects SolicitarAsync to return before its HTTP
            // round trip finishes, not to run synchronously.
            Assert.False(tarea.IsCompleted);
            Assert.Equal(objetos, await tarea);
        }

        [Fact]
        public async System.Threading.Tasks.Task AgregaArchivos()
        {
            string raiz = Bucket(Region, "subidas");
            string local = Path.Combine(servidor.Datos, "local.bin");
            File.WriteAllBytes(local, Datos);

            Assert.True(AgregarArchivo.Agregar(Region, "subidas", "docs/a/uno.bin", local));
            Assert.True(await AgregarArchivo.AgregarAsync(Region, "subidas", "docs/b/dos.bin", local));
            // A key with a space, '#' and '%41' checks that the key reaches the server unchanged.
            // If any part were decoded or cut off, the '#' would end the path and '%41' would
            // become 'A', and the file read on the next line would not be there.
            Assert.True(AgregarArchivo.Agregar(Region, "subidas", "docs/c/tres #1 %41.bin", local));
            // The uploads are checked by reading the stored files directly from the data folder,
            // not through the library.
            Assert.Equal(Datos, File.ReadAllBytes(Path.Combine(raiz, "docs/c/tres #1 %41.bin")));
            Assert.Equal(Datos, File.ReadAllBytes(Path.Combine(raiz, "docs/a/uno.bin")));
            Assert.Equal(Datos, File.ReadAllBytes(Path.Combine(raiz, "docs/b/dos.bin")));
        }

        [Fact]
        public async System.Threading.Tasks.Task ObtieneBytes()
        {
            Bucket(Region, "bytes", ("docs/a/uno.bin", Datos), ("docs/b/dos #2.bin", Bytes("dos")));

            Assert.Equal(Datos, ObtenerObjeto.Obtener(Region, "bytes", "docs/a/uno.bin"));
            Assert.Equal(Datos, await ObtenerObjeto.ObtenerAsync(Region, "bytes", "docs/a/uno.bin"));
            // The '#' and the space in this key must round-trip on download as well.
            Assert.Equal(Bytes("dos"), ObtenerObjeto.Obtener(Region, "bytes", "docs/b/dos #2.bin"));
        }

        [Fact]
        public void ObtieneUnaImagen()
        {
            using (MemoryStream png = new MemoryStream())
            {
                // A 3x2 bitmap is saved as PNG in memory, so the test needs no image file on disk.
                using (Bitmap bitmap = new Bitmap(3, 2))
                {
                    bitmap.Save(png, ImageFormat.Png);
                }
                Bucket(Region, "imagenes", ("fotos/p.png", png.ToArray()));
            }

            using (Image imagen = ObtenerObjeto.ObtenerImagen(Region, "imagenes", "fotos/p.png"))
            {
                // Matching dimensions show that the downloaded bytes were decoded as an image.
                Assert.Equal(new Size(3, 2), imagen.Size);
            }
        }

        [Fact]
        public void GuardaUnArchivo()
        {
            Bucket(Region, "guardar", ("docs/uno.bin", Datos));
            string copia = Path.Combine(servidor.Datos, "copia.bin");

            Assert.True(ObtenerObjeto.GuardarArchivo(Region, "guardar", "docs/uno.bin", copia));
            Assert.Equal(Datos, File.ReadAllBytes(copia));
        }

        [Fact]
        public async System.Threading.Tasks.Task ElLinkGeneradoDescargaElObjeto()
        {
            Bucket(Region, "links", ("a/b.txt", Bytes("hola")));
            DateTime expiracion = DateTime.UtcNow.AddHours(1);

            using (HttpClient client = new HttpClient())
            {
                // The links are fetched with a plain HttpClient, outside the library, and both the
                // sync and the async link must return the text.
                foreach (string link in new[] { GenerarLink.Generar(Region, "links", "a/b.txt", expiracion),
                    await GenerarLink.GenerarAsync(Region, "links", "a/b.txt", expiracion) })
                    Assert.Equal("hola", await client.GetStringAsync(link));
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task EliminaObjetos()
        {
            Bucket(Region, "borrar", ("uno.txt", Bytes("1")), ("a/dos.txt", Bytes("2")), ("a/tres.txt", Bytes("3")));

            Assert.True(EliminarObjeto.Eliminar(Region, "borrar", "uno.txt"));
            Assert.True(await EliminarObjeto.EliminarAsync(Region, "borrar", "a/dos.txt"));
            // Listing with an empty prefix returns every remaining key. Only a/tres.txt is left,
            // which shows that deleting a/dos.txt did not touch its sibling.
            Assert.Equal(new[] { "a/tres.txt" }, ListarObjetos.Solicitar(Region, "borrar", ""));
        }

        [Fact]
        public async System.Threading.Tasks.Task EliminaDirectorios()
        {
            Bucket(Region, "podar", ("viejo/a.txt", Bytes("a")), ("viejo/sub/b.txt", Bytes("b")),
                ("nuevo/c.txt", Bytes("c")), ("otro/d.txt", Bytes("d")));

            // One path is given without a trailing slash and the other with one, and both must be
            // accepted. The final listing shows that viejo/sub/b.txt went too, so deletion covers
            // nested folders.
            Assert.True(EliminarDirectorio.Eliminar(Region, "podar", "viejo"));
            Assert.True(await EliminarDirectorio.EliminarAsync(Region, "podar", "nuevo/"));
            Assert.Equal(new[] { "otro/d.txt" }, ListarObjetos.Solicitar(Region, "podar", ""));
        }

        [Fact]
        public async System.Threading.Tasks.Task LoQueNoEstaDaNotFoundNullOFalse()
        {
            // The bucket exists but is empty, so the checks on falta.txt fail because of the
            // missing object, not a missing bucket.
            Bucket(Region, "vacio");

            // For a bucket that does not exist, the test expects a one-element list holding
            // "NotFound", not an exception or an empty list.
            Assert.Equal(new[] { "NotFound" }, ListarDirectorios.Solicitar(Region, "no-existe"));
            Assert.Equal(new[] { "NotFound" }, await ListarDirectorios.SolicitarAsync(Region, "no-existe"));
            Assert.Null(ObtenerObjeto.Obtener(Region, "vacio", "falta.txt"));
            Assert.Null(await ObtenerObjeto.ObtenerAsync(Region, "vacio", "falta.txt"));
            Assert.Null(GenerarLink.Generar(Region, "vacio", "falta.txt", DateTime.UtcNow));
            Assert.False(ObtenerObjeto.GuardarArchivo(Region, "vacio", "falta.txt", Path.Combine(servidor.Datos, "x")));
            Assert.False(EliminarObjeto.Eliminar(Region, "vacio", "falta.txt"));
            // Here it is the local source file that is missing, and the upload must report false.
            Assert.False(AgregarArchivo.Agregar(Region, "vacio", "a.txt", Path.Combine(servidor.Datos, "no-esta.txt")));
        }

        [Fact]
        public void BytesQueNoSonImagenDanNull()
        {
            // Text bytes stored under a .png key must give null rather than an exception.
            Bucket(Region, "texto", ("a.png", Bytes("no soy una imagen")));

            Assert.Null(ObtenerObjeto.ObtenerImagen(Region, "texto", "a.png"));
        }
    }
}
