using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace archivos
{
	/// <summary>
	/// Page that lists the files of a directory inside the site folder; the path comes from the
	/// text box and the listing from whichever button raised the postback.
	/// </summary>
	public class ArchivosForm : System.Web.UI.Page
	{
		protected HtmlForm form;
		protected System.Web.UI.WebControls.TextBox texto;

		// Ruta del directorio del servidor donde están los archivos a listar:
		protected string ruta;
		// Ruta que puede contener la dirección del servidor ASP.NET (por ejemplo: "/archivos", 
		// y que se debe "traducir" a una ruta física:
		protected string ruta2;
		// Número de archivos en el directorio:
		protected int i;
		// Auxiliar: longitud de la ruta o número de archivos de una subcarpeta:
		protected int j;
		protected System.Web.UI.WebControls.Button bt3;
		protected System.Web.UI.WebControls.Button bt4;
		protected System.Web.UI.WebControls.Button bt1;
		protected System.Web.UI.WebControls.Button bt5;
		protected System.Web.UI.WebControls.Button bt2;
		protected System.Web.UI.WebControls.DropDownList lista;
		protected System.Web.UI.WebControls.Label total;
		
		/// <summary>
		/// Init and Load are wired here, so InitializeComponent attaches the control handlers
		/// during Init, before postback change and click events are raised.
		/// </summary>
		public ArchivosForm()
		{
			Page.Init += new System.EventHandler(Page_Init);
			Page.Load += new System.EventHandler(Page_Load);
		}

		private void Page_Init(object sender, EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Método necesario para admitir el Diseñador, no se puede modificar
		/// el contenido del método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{    
			this.texto.TextChanged += new System.EventHandler(this.Texto_TextChanged);
			this.bt3.Click += new System.EventHandler(this.Listar1);
			this.bt1.Click += new System.EventHandler(this.Listar2);
			this.bt2.Click += new System.EventHandler(this.Listar3);
			this.bt5.Click += new System.EventHandler(this.Zip);
		}


		/// <summary>
		/// Runs on every request before any button handler, so this head block always precedes the
		/// listing output.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
				Response.Write("<HEAD><TITLE>Listado de archivos</TITLE></HEAD>");
		}



		/// <summary>
		/// Sets ruta for this request. Change events are raised before click events, so the Listar
		/// handlers see the value set here. Slash paths are mapped from the web root and others are
		/// taken as physical. Either way the full path must start with the site's physical folder.
		/// The separator is appended so the site folder itself, given without a trailing separator,
		/// still matches.
		/// </summary>
		public void Texto_TextChanged(object sender, System.EventArgs e){

			try{
				// Ruta tal como debe ser introducida en el cuadro de texto:
				ruta2=texto.Text;
            

				// Si el contenido del TextBox empieza por "/" (raiz de la Web ASP.NET), o contiene "/",
				// lo mapeamos para obtener una ruta en el servidor físico:
				if (ruta2.StartsWith("/") | ruta2.Contains("/")){ 
					ruta=Server.MapPath(ruta2);
					Response.Write("<div align=center style='font-family:verdana; font-size:10px; color: darkred'>");
					Response.Write("<br>BaseDirectory: "+ AppDomain.CurrentDomain.BaseDirectory);
					Response.Write("<br>Ruta seleccionada: "+ Server.HtmlEncode(ruta2) + ("</div>"));
				}else
					ruta=ruta2;					   // De lo contrario, la ruta por defecto es la del
				// servidor físico.
				// La ruta, web o física, debe quedar dentro de la carpeta del sitio:
				if (!(Path.GetFullPath(ruta) + Path.DirectorySeparatorChar).StartsWith(Request.PhysicalApplicationPath))
					throw new UnauthorizedAccessException("La ruta está fuera de la carpeta del sitio.");
			}catch(Exception e1){
				Response.Write("<h2 align=center style='font-family:verdana;'>Listar archivos de un directorio</h2>");
				Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>" + Server.HtmlEncode(e1.Message) + "</b></p>");
				// Response.End stops the request here, so no listing handler runs after a rejected
				// or unreadable path.
				Response.End();
			}
		}



		public void Listar1(object sender, System.EventArgs e){  
				

			try {

				// Buscamos los archivos de la ruta indicada:
				Response.Write("<h2 align=center style='font-family:verdana;'>Listar archivos de un directorio</h2>");
				// GetFiles returns each name prefixed with ruta as given, which the prefix removal
				// below relies on.
				String[] archivos = Directory.GetFiles(ruta);

				IEnumerator myEnum = archivos.GetEnumerator();
                
				// Número de archivos en el directorio:
				i=archivos.Length;
				// j aporta el número de caracteres del directorio (ruta física del servidor):
				j=ruta.Length;

				Response.Write("<table align=center border=0'>");
				Response.Write("<tr style='font-family:verdana; font-size:10pt; font-weight:bold; text-align:center;background-color:black; color:white;'><td>");
				Response.Write("<b>Directorio: " + Server.HtmlEncode(ruta2)+("</b>"));
				Response.Write("</td></tr>");

				Response.Write("<tr style='font-family:verdana; font-size:10pt; text-align:center;background-color:blue; color:white;'><td>");
				Response.Write("Número de archivos: <b>" + i + ("</b>"));
				Response.Write("</td></tr>");

				while (myEnum.MoveNext()){
					Response.Write("<tr style='font-family:verdana; font-size:10pt; text-align:left;background-color:Gainsboro; color:black;'><td>");
					// Strips the directory prefix. With ruta "C:\datos" (8 chars),
					// "C:\datos\a.txt" loses 9 chars and leaves "a.txt"; with "C:\datos\" it loses
					// 9 as well.
					if (ruta.EndsWith("\\") | ruta.EndsWith("/"))
						Response.Write(Server.HtmlEncode((myEnum.Current.ToString()).Remove(0,j)));
					else{
						Response.Write(Server.HtmlEncode((myEnum.Current.ToString()).Remove(0,j+1)));
					}
					Response.Write("</tr></td>");
				}

				Response.Write("</table>");
			}catch(Exception e1){
				// An empty text box is reported with its own message instead of the exception
				// text.
				if (texto.Text.Length==0)
					Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>No se ha definido la ruta a los archivos que se van a listar.</b></p>");
				else{
					Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>" + Server.HtmlEncode(e1.Message) + "</b></p>");
				}
				Response.End();
			}

			// Ends the response so the rest of the page markup is not appended after the table.
			Response.End();

		}


		public void Listar2(object sender, System.EventArgs e){  
				

			try {

				// Buscamos los archivos de la ruta indicada:
				Response.Write("<h2 align=center style='font-family:verdana;'>Listar archivos de un directorio</h2>");
				String[] archivos = Directory.GetFiles(ruta);

				// Número de archivos en el directorio:
				i=archivos.Length;

				Response.Write("<table align=center border=0 style='font-family:verdana; font-size:10pt;'>");
				Response.Write("<tr><td colspan=4 align=center style='background-color:black; color:white;'>");
				Response.Write("<b>Directorio: " + Server.HtmlEncode(ruta2) + ("</b>"));
				Response.Write("</td></tr>");
				Response.Write("<tr style='font-family:verdana; font-size:10pt; text-align:center;background-color:blue; color:white;'><td>");
				Response.Write("Número de archivos: <b>" + i + ("</b>"));
				Response.Write("</td></tr>");

				foreach (string archivo in archivos){
					FileInfo info=new FileInfo(archivo);
					Response.Write("<tr>");
					Response.Write("<td bgcolor=Gainsboro>" + Server.HtmlEncode(info.Name) +"</td>");     
				}

				Response.Write("</td></tr>");
				Response.Write("</table>");

			}catch(Exception e1){
				if (texto.Text.Length==0)
					Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>No se ha definido la ruta a los archivos que se van a listar.</b></p>");
				else{
					Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>" + Server.HtmlEncode(e1.Message) + "</b></p>");
				}
				Response.End();
			}

			Response.End();

		}


		public void Listar3(object sender, System.EventArgs e){   // Listar todos los archivos y subcarpetas

			try {

				Response.Write("<h2 align=center style='font-family:verdana;'>Listar archivos de un directorio</h2>");

				// Recuperar todos los archivos de la ruta contenida en texto.Text
				// Devuelve un array string con las direcciones completas de cada archivo
				String[] archivos = Directory.GetFiles(ruta);  // ruta = ruta física, ruta2 = ruta Web ASP.NET

				// Recuperar todas las subcarpetas de la ruta contenida en texto.Text
				// Devuelve un array tipo string con las direcciones completas de
				// cada carpeta
				String[] carpetas = Directory.GetDirectories(ruta);

				// i = Número de Archivos
				i=archivos.Length;

				Response.Write("<table align=center border=0 style='font-family:verdana; font-size:10pt;'>");
				Response.Write("<tr style='background-color:black; color:white; font-weight:bold;'>");

				Response.Write("<td>Nombre</td>");
				Response.Write("<td align=right>Tamaño</td>");
				Response.Write("<td align=center>Fecha</td>");
				Response.Write("<td align=center>Hora</td></tr>");
				if (i>0){
					Response.Write("<tr><td colspan=4 align=center style='background-color:gray; color:white;'>");
					Response.Write("<b>Directorio " + Server.HtmlEncode(ruta2) + " [archivos: "+ i +"</b>]");
				}
				Response.Write("</td></tr>");

				// Recorre la tabla de archivos y los va mostrando de uno en uno
				// Abre la clase FileInfo para poder trabajar con cada archivo
				foreach (string archivo in archivos){
					FileInfo info=new FileInfo(archivo);
					Response.Write("<tr>");
					Response.Write("<td bgcolor=Gainsboro>" + Server.HtmlEncode(info.Name) +"</td>");     // Nombre del archivo
					// Groups thousands by the current culture, e.g. 1234567 shows as 1,234,567
					// with a comma separator.
					Response.Write("<td bgcolor=Gainsboro align=right>" + info.Length.ToString("#,0") + " bytes</td>");   // Tamaño del archivo
					Response.Write("<td bgcolor=Gainsboro align=center>" + info.CreationTime.ToShortDateString()+"</td>");   // Fecha de creación
					Response.Write("<td bgcolor=Gainsboro align=center>" + info.CreationTime.ToLongTimeString()+"</td></tr>");	  // Hora de creación
				}

				// Ahora muestro los subdirectorios/subcarpetas que contiene el directorio
				foreach (string carpeta in carpetas){
					DirectoryInfo info=new DirectoryInfo(carpeta);
					archivos = Directory.GetFiles(carpeta);  // ruta = ruta física, ruta2 = ruta Web ASP.NET

					// j = Número de Archivos
					j=archivos.Length;

					Response.Write("<tr><td colspan=4 align=center style='background-color:gray; color:white;'>");
					// A root path already ends in "/", a "C:\" path is joined with a backslash,
					// and any other path with "/".
					if (ruta2=="/")
						Response.Write("<b>Directorio " + Server.HtmlEncode(ruta2 + info.Name) + " [archivos: "+ j + "</b>]");
					else if (ruta2.StartsWith(@"C:\"))
						Response.Write("<b>Directorio " + Server.HtmlEncode(ruta2 + "\\" + info.Name) + " [archivos: "+ j + "</b>]");
					else
						Response.Write("<b>Directorio " + Server.HtmlEncode(ruta2 + "/" + info.Name) + " [archivos: "+ j + "</b>]");
					Response.Write(" </td></tr>");
                    
					// Running total: 3 files at the top plus subfolders with 2 and 4 gives 9.
					i=i+j;

					archivos = Directory.GetFiles(carpeta);  // ruta = ruta física, ruta2 = ruta Web ASP.NET

					foreach (string archivo in archivos){
						FileInfo infoarch=new FileInfo(archivo);
						Response.Write("<tr bgcolor=Gainsboro><td>/" + Server.HtmlEncode(info.Name + "/" + infoarch.Name) +"</td>");   // Nombre del archivo
						Response.Write("<td bgcolor=Gainsboro align=right>" + infoarch.Length.ToString("#,0") + " bytes</td>");  // Tamaño del archivo
						Response.Write("<td bgcolor=Gainsboro>" + infoarch.CreationTime.ToShortDateString()+"</td>");   // Fecha de creación
						Response.Write("<td bgcolor=Gainsboro>" + infoarch.CreationTime.ToLongTimeString()+"</td></tr>");	  // Hora de creación
					}
				}

			}catch(Exception e1){
				// The table may already be open, so it is closed before the error message.
				Response.Write("</table>");
				if (texto.Text.Length==0)
					Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>No se ha definido la ruta a los archivos que se van a listar.</b></p>");
				else{
					Response.Write("<p align=center style='font-family:verdana; font-size:10pt; color:red;'><b>" + Server.HtmlEncode(e1.Message) + "</b></p>");
				}
				Response.End();
			}

			// Reached only on success, since Response.End in the catch ends the request. The
			// footer row closes the table started above.
			Response.Write("<tr><td colspan=4 align=center style='background-color:blue; color:white;'>");
			Response.Write("<b>Número total de archivos = "+ i + "</b>");
			Response.Write("</td></tr>");
			Response.Write("</table>");
			Response.End();
		}

		public void Zip(object sender, System.EventArgs e){
			// Relative to the page's URL; passing true ends the current response after the
			// redirect.
			Response.Redirect("archivos.zip", true);
		}


}
}
