// Stand-in of the framework's web host: serves the UID02210E page over HttpListener on 127.0.0.1,
// one UID02210EUI per request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;

namespace Ixlelin.Host
{
	public class ZZHost
	{
		public static void Main(string[] args)
		{
			string cPort = Environment.GetEnvironmentVariable("IXLELIN_PORT");
			string cPrefix = "http://127.0.0.1:" + (string.IsNullOrEmpty(cPort) ? "8080" : cPort) + "/";
			HttpListener objListener = new HttpListener();
			objListener.Prefixes.Add(cPrefix);
			objListener.Start();
			Console.WriteLine("UID02210E on " + cPrefix + "?ZZLiveBlock=DEMO&Pnl.UID02210A.XLOGON_ID=ADMIN");
			while (true)
			{
				HttpListenerContext objContext = objListener.GetContext();
				string cValues = objContext.Request.Url.Query.TrimStart('?');
				using (StreamReader objReader = new StreamReader(objContext.Request.InputStream))
				{
					string cBody = objReader.ReadToEnd();
					if (cBody != "") cValues = cValues == "" ? cBody : cValues + "&" + cBody;
				}
				try
				{
					byte[] objPage = Encoding.UTF8.GetBytes(Request(cValues));
					objContext.Response.ContentType = "text/html; charset=utf-8";
					objContext.Response.OutputStream.Write(objPage, 0, objPage.Length);
				}
				catch (Exception objException)
				{
					ZZTrace.Error("ZZHost", objException);
					objContext.Response.StatusCode = 500;
				}
				objContext.Response.Close();
			}
		}

		/// <summary>
		/// One request: the page for the request values cValues ("name=value&amp;..."), on the database
		/// ZZGeneral.DbName(), made first when missing.
		/// </summary>
		public static string Request(string cValues)
		{
			CreateDb(ZZGeneral.DbName());
			StringWriter objWriter = new StringWriter();
			HttpContext objHttpContext = new HttpContext(new HttpRequest("", "http://127.0.0.1/", cValues), new HttpResponse(objWriter));
			HttpContext.Current = objHttpContext;
			UID02210EUI objAction = new UID02210EUI();
			objAction.OnInit(objHttpContext);
			objAction.Process();
			objAction.Render(new HtmlTextWriter(objWriter));
			return objWriter.ToString();
		}

		/// <summary>Creates a missing database from Ixlelin.sql, then UID02210E.sql.</summary>
		public static void CreateDb(string cDbName)
		{
			if (File.Exists(cDbName))
			{
				return;
			}
			StreamContext objTrans = new StreamContext(cDbName);
			foreach (string cFile in new string[] { "Ixlelin.sql", "UID02210E.sql" })
			{
				objTrans.Query(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cFile)), new object[0]);
			}
		}
	}
}
