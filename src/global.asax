<%@ Application Codebehind="global.asax.cs" Inherits="archivos.Global" %>
