using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Host;
using Xunit;

// The tests share IXLELIN_DB and HttpContext.Current, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
	/// <summary>
	/// The page as the host serves it, on a fresh database of its own.
	/// </summary>
	public class ZZPage
	{
		public const string ADMIN = "ZZLiveBlock=DEMO&Pnl.UID02210A.XLOGON_ID=ADMIN&IsPostBack=1&";
		public const string GUEST = "ZZLiveBlock=GUEST&Pnl.UID02210A.XLOGON_ID=GUEST&IsPostBack=1&";
		public string DbName = Path.Combine(Path.GetTempPath(), "UID02210E-" + Guid.NewGuid().ToString("N") + ".db");
		public string Html = "";

		public ZZPage()
		{
			Environment.SetEnvironmentVariable("IXLELIN_DB", DbName);
			ZZHost.CreateDb(DbName);
		}

		public string Open(string cValues) { return Html = ZZHost.Request(cValues); }

		/// <summary>Posts an event of ADMIN's page with the current record's key.</summary>
		public string Event(string cEvent, string cCode, string cValues = "", string cStatus = "VIEW")
		{
			return Open(ADMIN + "ZZEventArgs=" + cEvent + "&ZZEventStatus=" + cStatus + "&Txt_ZNCFGTBM_LOGON_ID=ADMIN&Txt_ZNCFGTBM_VART_CODE=" + cCode + "&" + cValues); }

		/// <summary>Saves a new variable through the page, as ADMIN unless cUser is GUEST.</summary>
		public string Add(string cLOGON_ID, string cCode, string cName, string cType, string cValue, string cUser = ADMIN)
		{
			return Open(cUser + "ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW" + Fields(cLOGON_ID, cCode, cName, cType, cValue));
		}

		public static string Fields(string cLOGON_ID, string cCode, string cName, string cType, string cValue)
		{
			return "&Txt_ZNCFGTBM_LOGON_ID=" + cLOGON_ID + "&Txt_ZNCFGTBM_VART_CODE=" + cCode + "&Txt_ZNCFGTBM_VART_NAME01=" + WebUtility.UrlEncode(cName)
				+ "&Txt_ZNCFGTBM_VART_TP_CODE=" + cType + "&Txt_ZNCFGTBM_VART_VALUE=" + WebUtility.UrlEncode(cValue) + "&Txt_ZNCFGTBM_ACTIVE_BIT=True";
		}

		/// <summary>The value of the input cName, null when none.</summary>
		public string Value(string cName)
		{
			Match objMatch = Regex.Match(Html, "name=\"" + Regex.Escape(cName) + "\" value=\"([^\"]*)\"");
			return objMatch.Success ? WebUtility.HtmlDecode(objMatch.Groups[1].Value) : null;
		}

		public string Code { get { return Value("Txt_ZNCFGTBM_VART_CODE"); } }

		/// <summary>The exceptions shown, each "Name Logistic Refx", joined by '|'.</summary>
		public string Errors
		{
			get
			{
				List<string> objErrors = new List<string>();
				foreach (Match objMatch in Regex.Matches(Html, "<li>([^<]*)</li>")) objErrors.Add(objMatch.Groups[1].Value.Trim());
				return string.Join("|", objErrors);
			}
		}

		public bool ReadOnly(string cName) { return Regex.IsMatch(Html, "name=\"" + cName + "\" value=\"[^\"]*\" readonly>"); }
		public int Count(string cPattern) { return Regex.Matches(Html, cPattern).Count; }

		public List<VContexts> Rows(string cSQL, params object[] objValues) { return new StreamContext(DbName).Rows(cSQL, objValues); }
		public void Sql(string cSQL, params object[] objValues) { new StreamContext(DbName).Query(cSQL, objValues); }

		/// <summary>ADMIN's variables B, A and C, added through the page.</summary>
		public static ZZPage ABC()
		{
			ZZPage objPage = new ZZPage();
			foreach (string cCode in new string[] { "B", "A", "C" }) objPage.Add("ADMIN", cCode, "Name " + cCode, "C", "val" + cCode);
			return objPage;
		}
	}
}
