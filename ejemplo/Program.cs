using System;
using System.IO;
using Peldarex.Aws;

namespace Ejemplo
{
    /// <summary>
    /// Uploads a local file to a bucket, lists the bucket, prints an expiring link, downloads the
    /// object to a copy and deletes it. Uso: ejemplo REGION BUCKET ARCHIVO
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string region = args[0], bucket = args[1], archivo = args[2];
            string key = "ejemplo/" + Path.GetFileName(archivo);
            string copia = archivo + ".copia";

            Console.WriteLine("Agregar " + key + ": " + AgregarArchivo.Agregar(region, bucket, key, archivo));
            Console.WriteLine("Objetos: " + string.Join(", ", ListarObjetos.Solicitar(region, bucket, "")));
            Console.WriteLine("Link: " + GenerarLink.Generar(region, bucket, key, DateTime.UtcNow.AddHours(1)));
            Console.WriteLine("Guardar en " + copia + ": " + ObtenerObjeto.GuardarArchivo(region, bucket, key, copia));
            Console.WriteLine("Eliminar " + key + ": " + EliminarObjeto.Eliminar(region, bucket, key));
        }
    }
}
