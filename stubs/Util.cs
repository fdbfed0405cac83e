// Stand-in of the framework's utilities (Ixlelin.Framework.Util).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// Named text values; a missing name reads "".
	/// </summary>
	public class VContexts : Dictionary<string, string>
	{
		public new string this[string cName]
		{
			get { string cValue; return TryGetValue(cName, out cValue) ? cValue : ""; }
			set { base[cName] = value; }
		}

		public string getValue(string cName) { return this[cName]; }
		public bool getBoolean(string cName) { return new XConvert().ToBoolean(this[cName]); }

		public int getInteger(string cName)
		{
			int iValue;
			int.TryParse(this[cName], NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
			return iValue;
		}
	}

	/// <summary>
	/// Trace to standard error; Debug only while IXLELIN_DEBUG_LOG.
	/// </summary>
	public class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string cFile, string cText)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(cFile + " DEBUG " + cText);
		}

		public static void Error(string cFile, string cText) { Console.Error.WriteLine(cFile + " ERROR " + cText); }
		public static void Error(string cFile, Exception objException) { Error(cFile, objException.ToString()); }
	}

	public class ZZGeneral
	{
		public static string Base64Encoder(string cText) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText)); }

		public static bool IsDateTime(string cText)
		{
			DateTime dValue;
			return DateTime.TryParse(cText, CultureInfo.InvariantCulture, DateTimeStyles.None, out dValue);
		}

		public static bool IsBoolean(string cText)
		{
			string cUpper = cText.ToUpperInvariant();
			return cUpper == "TRUE" || cUpper == "FALSE" || cUpper == "YES" || cUpper == "NO";
		}

		public static bool IsNumeric(string cText)
		{
			double dValue;
			return double.TryParse(cText, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
		}

		/// <summary>A value of the current request, else "".</summary>
		public static string XRequest(string cName)
		{
			HttpContext objHttpContext = HttpContext.Current;
			return objHttpContext == null ? "" : (objHttpContext.Request.QueryString[cName] ?? "");
		}

		/// <summary>The SQLite file: IXLELIN_DB, default UID02210E.db in the current folder.</summary>
		public static string DbName()
		{
			string cDbName = Environment.GetEnvironmentVariable("IXLELIN_DB");
			return string.IsNullOrEmpty(cDbName) ? "UID02210E.db" : cDbName;
		}
	}

	public class XConvert
	{
		private string _ZZLiveBlock = "";
		private StreamContext _Trans;

		public string ZZLiveBlock { get { return _ZZLiveBlock; } set { _ZZLiveBlock = value; } }
		public StreamContext Trans { get { return _Trans; } set { _Trans = value; } }

		public string ToString(object objValue) { return objValue == null ? "" : Convert.ToString(objValue, CultureInfo.InvariantCulture); }

		public bool ToBoolean(string cText)
		{
			string cUpper = (cText ?? "").Trim().ToUpperInvariant();
			return cUpper == "TRUE" || cUpper == "YES" || cUpper == "Y" || cUpper == "1" || cUpper == "ON";
		}

		public string ToDateTimeString(DateTime dValue)
		{
			return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	public class Util
	{
		/// <summary>Null or empty text.</summary>
		public static bool IsNullOrEmpty(object objValue) { return objValue == null || Convert.ToString(objValue) == ""; }
	}

	/// <summary>
	/// Splits text at Separator into "NAME" Separatorb "value" pairs, each Base64-decoded first when
	/// DecodeBase64; a value is then read by its name.
	/// </summary>
	public class Spliter
	{
		private string _Text;
		private char _Separator = '|';
		private char _Separatorb = '=';
		private bool _DecodeBase64 = false;
		private VContexts _Values = new VContexts();

		public Spliter(string cText)
		{
			_Text = cText ?? "";
		}

		public char Separator { get { return _Separator; } set { _Separator = value; } }
		public char Separatorb { get { return _Separatorb; } set { _Separatorb = value; } }
		public bool DecodeBase64 { get { return _DecodeBase64; } set { _DecodeBase64 = value; } }
		public string this[string cName] { get { return _Values[cName]; } }

		public void Split()
		{
			_Values.Clear();
			foreach (string cPart in _Text.Split(_Separator))
			{
				string cPair = _DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				int i = cPair.IndexOf(_Separatorb);
				if (i >= 0) _Values[cPair.Substring(0, i)] = cPair.Substring(i + 1);
			}
		}
	}
}
