<%@ Page language="c#" Codebehind="archivos.aspx.cs" AutoEventWireup="false" ContentType="text/html; charset=utf-8" Inherits="archivos.ArchivosForm" %>
<form id="form" method="post" runat="server">
	<p align="center" style="font-family:verdana; font-size:10pt;">
		Ruta: <asp:TextBox id="texto" runat="server" Columns="40" />
		<asp:Button id="bt3" runat="server" Text="Listar nombres" />
		<asp:Button id="bt1" runat="server" Text="Listar en tabla" />
		<asp:Button id="bt2" runat="server" Text="Listar con detalles y subcarpetas" />
		<asp:Button id="bt5" runat="server" Text="Descargar fuentes (zip)" />
	</p>
</form>
