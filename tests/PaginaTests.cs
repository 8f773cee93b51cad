/*
 * Drives the running site through the shared Sitio fixture as a browser would. Each test either
 * reads the page or posts a path and a button name with Pulsar or Texto, then checks the returned
 * HTML. Expected file counts are read from the disk under Raiz/src when the test runs, so the
 * site's web root is taken to be that folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using Xunit;

namespace archivos.Tests
{
	/// <summary>
	/// xUnit builds one Sitio for every test in this collection and runs them one after another
	/// against the same server.
	/// </summary>
	[Collection("Sitio")]
	public class PaginaTests
	{
		private readonly Sitio sitio;

		public PaginaTests(Sitio sitio)
		{
			this.sitio = sitio;
		}

		[Fact]
		public void LaPaginaAbreConElCuadroYLosBotones()
		{
			string html = sitio.Cliente.GetStringAsync(Sitio.Pagina).Result;
			Assert.Contains("<TITLE>Listado de archivos</TITLE>", html);
			foreach (string id in new[] { "texto", "bt3", "bt1", "bt2", "bt5" })
				Assert.Contains("name=\"" + id + "\"", html);
		}

		[Fact]
		public void UnaRutaWebSeMapeaYSusNombresSalenEnteros()
		{
			string html = sitio.Texto("/", "bt3");
			Assert.Contains("BaseDirectory:", html);
			Assert.Contains("Ruta seleccionada: /", html);
			// Server.MapPath("/") acaba en "/": no se debe quitar una letra más.
			Assert.Contains(">archivos.aspx<", html);
			Assert.Contains(">global.asax<", html);
		}

		[Fact]
		public void Listar1ListaLosNombresDeUnaRutaFisica()
		{
			var respuesta = sitio.Pulsar("src", "bt3");
			// Sin el juego de caracteres, el navegador muestra "NÃºmero".
			Assert.Equal("utf-8", respuesta.Content.Headers.ContentType.CharSet);
			string html = respuesta.Content.ReadAsStringAsync().Result;
			// Counting the files on disk keeps the test valid when files are added to src or
			// removed from it.
			Assert.Contains("Número de archivos: <b>" + Directory.GetFiles(Path.Combine(sitio.Raiz, "src")).Length + "</b>", html);
			Assert.Contains(">archivos.aspx<", html);
			Assert.Contains(">global.asax<", html);
		}

		[Fact]
		public void Listar2ListaEnTabla()
		{
			string html = sitio.Texto("/bin", "bt1");
			Assert.Contains("Directorio: /bin", html);
			// The web path /bin is checked against Raiz/src/bin, so "/" must map to the src
			// folder.
			Assert.Contains("Número de archivos: <b>" + Directory.GetFiles(Path.Combine(sitio.Raiz, "src", "bin")).Length + "</b>", html);
			Assert.Contains(">archivos.dll<", html);
		}

		[Fact]
		public void Listar3ListaDetallesSubcarpetasYTotal()
		{
			string html = sitio.Texto("/", "bt2");
			string src = Path.Combine(sitio.Raiz, "src");
			// Only src and its direct subfolders are counted, one level deep; for example, 5 files
			// in src and 3 in bin give 8.
			int total = Directory.GetFiles(src).Length;
			foreach (string carpeta in Directory.GetDirectories(src))
				total += Directory.GetFiles(carpeta).Length;
			Assert.Contains(">archivos.aspx<", html);
			Assert.Contains(" bytes<", html);
			Assert.Contains("Directorio /bin [archivos: " + Directory.GetFiles(Path.Combine(src, "bin")).Length, html);
			Assert.Contains(">/bin/archivos.dll<", html);
			Assert.Contains("Número total de archivos = " + total + "<", html);
		}

		[Fact]
		public void ZipDescargaLasFuentes()
		{
			var respuesta = sitio.Pulsar("", "bt5");
			// The client does not follow redirects, so the 302 and its Location stay visible.
			Assert.Equal(HttpStatusCode.Found, respuesta.StatusCode);
			Assert.EndsWith("/archivos.zip", respuesta.Headers.Location.ToString());
			// Location may be relative, so it is resolved against the page URL before the zip is
			// fetched.
			var zip = new ZipArchive(sitio.Cliente.GetStreamAsync(new Uri(new Uri(Sitio.Pagina), respuesta.Headers.Location)).Result);
			var nombres = zip.Entries.Select(entrada => entrada.FullName).ToList();
			Assert.Contains("archivos.aspx", nombres);
			Assert.Contains("archivos.aspx.cs", nombres);
		}

		[Fact]
		public void DiceQueHaIdoMal()
		{
			Assert.Contains("No se ha definido la ruta a los archivos que se van a listar.", sitio.Texto("", "bt3"));
			// The page is expected to show the runtime's own exception message for a missing
			// folder.
			Assert.Contains("Could not find a part of the path", sitio.Texto("/noexiste", "bt3"));
			// Ni una ruta física ni una web se listan fuera de la carpeta del sitio:
			Assert.Contains("fuera de la carpeta del sitio", sitio.Texto(".", "bt3"));
			Assert.Contains("fuera de la carpeta del sitio", sitio.Texto("/..", "bt3"));
		}
	}
}
