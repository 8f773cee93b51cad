/*
 * Hooks the site's application and session lifecycle events, but every handler body is empty, so
 * requests and sessions get no extra application-wide behaviour.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

namespace archivos
{
	public class Global : System.Web.HttpApplication
	{
		/// <summary>
		/// Variable del diseñador requerida.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Global()
		{
			// Only creates an empty designer component container; nothing in this class adds
			// components to it.
			InitializeComponent();
		}	
		
		private void InitializeComponent()
		{    
			components = new System.ComponentModel.Container();
		}

		public void Application_Start(Object sender, EventArgs e)
		{
			
		}
 
		public void Session_Start(Object sender, EventArgs e)
		{
		}

		public void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		public void Application_AuthenticateRequest(Object sender, EventArgs e)
		{

		}

		public void Application_Error(Object sender, EventArgs e)
		{

		}

		public void Session_End(Object sender, EventArgs e)
		{

		}

		public void Application_End(Object sender, EventArgs e)
		{

		}
	}
}
