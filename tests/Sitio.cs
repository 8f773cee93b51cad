using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace archivos.Tests
{
	// Arranca el sitio con ./serve (nginx y el servidor FastCGI de Mono) y lo usa como un navegador.
	public class Sitio : IDisposable
	{
		public const string Pagina = "http://127.0.0.1:8080/archivos.aspx";
		public readonly string Raiz;
		public readonly HttpClient Cliente = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
		private readonly Process servidor;

		public Sitio()
		{
			Raiz = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(Raiz, "serve")))
				Raiz = Path.GetDirectoryName(Raiz);
			servidor = Process.Start(new ProcessStartInfo(Path.Combine(Raiz, "serve")) { WorkingDirectory = Raiz });
			// La primera petición compila la página y tarda unos segundos.
			for (int intento = 0; intento < 120; intento++){
				try {
					if (Cliente.GetAsync(Pagina).Result.IsSuccessStatusCode)
						return;
				}catch(AggregateException){
				}
				Thread.Sleep(500);
			}
			servidor.Kill(true);
			throw new Exception("El sitio no responde en " + Pagina);
		}

		// Abre la página, escribe la ruta en texto y pulsa el botón, como hace un navegador.
		public HttpResponseMessage Pulsar(string ruta, string boton)
		{
			string html = Cliente.GetStringAsync(Pagina).Result;
			var campos = new Dictionary<string, string> { { "texto", ruta }, { boton, boton } };
			foreach (string campo in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
				campos[campo] = Regex.Match(html, "id=\"" + campo + "\" value=\"([^\"]*)\"").Groups[1].Value;
			return Cliente.PostAsync(Pagina, new FormUrlEncodedContent(campos)).Result;
		}

		public string Texto(string ruta, string boton)
		{
			return Pulsar(ruta, boton).Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			servidor.Kill(true);
		}
	}

	[CollectionDefinition("Sitio")]
	public class ColeccionSitio : ICollectionFixture<Sitio> { }
}
