// Stand-in for the back end that Peldarex.Aws calls at Conf.UrlBase, which can't be had here. It
// serves the library's /aws/ endpoints from a data folder (--datos DIR, default "datos") laid out
// as DIR/{region}/{bucket}/{key}: a region and a bucket are folders, an object is a file.
var app = WebApplication.Create(args);
string datos = Path.GetFullPath(app.Configuration["datos"] ?? "datos");
Directory.CreateDirectory(datos);

// The library sends the slashes of a key as %2F, in one path segment.
string Clave(string key) => key.Replace("%2F", "/", StringComparison.OrdinalIgnoreCase);
string Ruta(string region, string bucket = "", string key = "") => Path.Combine(datos, region, bucket, Clave(key));
string Relativa(string raiz, string ruta) => Path.GetRelativePath(raiz, ruta).Replace(Path.DirectorySeparatorChar, '/');
IEnumerable<string> Nombres(string dir) => Directory.GetDirectories(dir).Select(Path.GetFileName).Order();

app.MapGet("/aws/regiones_amazon", () => Nombres(datos).Select(n => new { systemName = n }));

app.MapGet("/aws/listar_buckets/{region}", (string region) =>
    Directory.Exists(Ruta(region)) ? Results.Ok(Nombres(Ruta(region)).Select(n => new { bucketName = n })) : Results.NotFound());

app.MapGet("/aws/listar_directorios/{region}/{bucket}", (string region, string bucket) =>
{
    string raiz = Ruta(region, bucket);
    if (!Directory.Exists(raiz)) return Results.NotFound();
    return Results.Ok(Directory.GetDirectories(raiz, "*", SearchOption.AllDirectories).Select(d => Relativa(raiz, d) + "/").Order());
});

app.MapGet("/aws/listar_objetos/{region}/{bucket}/{prefix?}", (string region, string bucket, string prefix) =>
{
    string raiz = Ruta(region, bucket);
    if (!Directory.Exists(raiz)) return Results.NotFound();
    string inicio = Clave(prefix ?? "");
    return Results.Ok(Directory.GetFiles(raiz, "*", SearchOption.AllDirectories)
        .Select(f => Relativa(raiz, f)).Where(k => k.StartsWith(inicio, StringComparison.Ordinal)).Order());
});

app.MapPost("/aws/agregar_archivo/{region}/{bucket}/{key}", async (HttpRequest request, string region, string bucket, string key) =>
{
    IFormFile archivo = (await request.ReadFormAsync()).Files["file"];
    if (!Directory.Exists(Ruta(region, bucket)) || archivo == null) return Results.NotFound();
    string ruta = Ruta(region, bucket, key);
    Directory.CreateDirectory(Path.GetDirectoryName(ruta));
    using (FileStream fs = File.Create(ruta))
    {
        await archivo.CopyToAsync(fs);
    }
    return Results.Ok();
});

app.MapGet("/aws/obtener_objeto/{region}/{bucket}/{key}", (string region, string bucket, string key) =>
    File.Exists(Ruta(region, bucket, key)) ? Results.File(Ruta(region, bucket, key)) : Results.NotFound());

app.MapGet("/aws/generar_link/{region}/{bucket}/{key}/{expiracion}", (HttpRequest request, string region, string bucket, string key, string expiracion) =>
    File.Exists(Ruta(region, bucket, key))
        ? Results.Text($"{request.Scheme}://{request.Host}/aws/obtener_objeto/{region}/{bucket}/{Uri.EscapeDataString(Clave(key))}?expiracion={Uri.EscapeDataString(expiracion)}")
        : Results.NotFound());

app.MapDelete("/aws/eliminar_objeto/{region}/{bucket}/{key}", (string region, string bucket, string key) =>
{
    if (!File.Exists(Ruta(region, bucket, key))) return Results.NotFound();
    File.Delete(Ruta(region, bucket, key));
    return Results.Ok();
});

app.MapDelete("/aws/eliminar_directorio/{region}/{bucket}/{key}", (string region, string bucket, string key) =>
{
    if (!Directory.Exists(Ruta(region, bucket, key))) return Results.NotFound();
    Directory.Delete(Ruta(region, bucket, key), true);
    return Results.Ok();
});

app.Run();
