// Stand-in of the framework's business parts (Ixlelin.Framework, .Business) over the framework
// tables of stubs/Ixlelin.sql.
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
	/// <summary>
	/// A message for the user: the field or module (Name), what is wrong (Logistic) and a detail (Refx).
	/// </summary>
	public class LogisticException : Exception
	{
		private string _Name;
		private string _Logistic;
		private string _Refx;

		public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic + " " + cRefx)
		{
			_Name = cName;
			_Logistic = cLogistic;
			_Refx = cRefx;
		}

		public string Name { get { return _Name; } }
		public string Logistic { get { return _Logistic; } }
		public string Refx { get { return _Refx; } }
	}
}

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		private StreamContext _Trans;
		private string _ZZLiveBlock = "";
		private string _ZZLOGON_ID = "";

		public StreamContext Trans { get { return _Trans; } set { _Trans = value; } }
		public string ZZLiveBlock { get { return _ZZLiveBlock; } set { _ZZLiveBlock = value; } }
		public string ZZLOGON_ID { get { return _ZZLOGON_ID; } set { _ZZLOGON_ID = value; } }
	}

	public class XEventArgs
	{
		private VContexts _Data = new VContexts();
		private int _Top = 10;
		private string _UDEF_CODE = "";
		private string _Events = "";
		private string _STATUS_CODE = "";
		private string _Sender = "";

		public VContexts Data { get { return _Data; } }
		public int Top { get { return _Top; } set { _Top = value; } }
		public string UDEF_CODE { get { return _UDEF_CODE; } set { _UDEF_CODE = value; } }
		public string Events { get { return _Events; } set { _Events = value; } }
		public string STATUS_CODE { get { return _STATUS_CODE; } set { _STATUS_CODE = value; } }
		public string Sender { get { return _Sender; } set { _Sender = value; } }
	}

	/// <summary>
	/// Default values of a module's columns (ZZDEFAULT).
	/// </summary>
	public class ZZDefault : BLogic
	{
		private string _UID_CODE = "";

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }

		/// <summary>The value when set, else the module's default for the column.</summary>
		public string getDefault(string cName, string cValue)
		{
			if (!string.IsNullOrEmpty(cValue))
			{
				return cValue;
			}
			List<VContexts> objRows = Trans.Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", _UID_CODE, cName);
			return objRows.Count == 0 ? cValue : objRows[0]["DEFAULT_VALUE"];
		}

		public bool getDefault(string cName, bool bValue)
		{
			return bValue || new XConvert().ToBoolean(getDefault(cName, ""));
		}
	}

	/// <summary>
	/// Rights of a logon on a module (ZZRIGHT).
	/// </summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
		{
			return Trans.Rows("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
		}
	}

	/// <summary>
	/// Data rights of a logon on a table (ZZDATARIGHT): the security codes its rows must carry.
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		private string _TABLE_NAME = "";
		private VContexts _ACCESS_AUTH = new VContexts();

		public string TABLE_NAME { get { return _TABLE_NAME; } set { _TABLE_NAME = value; } }
		public VContexts ACCESS_AUTH { get { return _ACCESS_AUTH; } }

		public void DataAccessRight()
		{
			List<VContexts> objRows = Trans.Rows("SELECT * FROM ZZDATARIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, _TABLE_NAME);
			_ACCESS_AUTH = objRows.Count == 0 ? new VContexts() : objRows[0];
		}

		/// <summary>ZSECURITY_CODEn = code for each security code the logon has.</summary>
		public void AccessCondition(Condition objCondition)
		{
			for (int i = 1; i <= 6; i++)
			{
				string cCode = _ACCESS_AUTH["SECURITY_CODE" + i];
				if (cCode != "") objCondition.Equals("ZSECURITY_CODE" + i, cCode);
			}
		}

		public void UpdateCondition(Condition objCondition) { AccessCondition(objCondition); }
		public void DeleteCondition(Condition objCondition) { AccessCondition(objCondition); }
	}

	/// <summary>
	/// Settings: configuration variables (ZNCFGTBM) read through the XSetting cache.
	/// </summary>
	public class ZZSetting : BLogic
	{
		/// <summary>The active variable cCode of the logon, else of the system (LOGON_ID ''), else cDefault.</summary>
		public bool getBoolean(string cCode, string cDefault)
		{
			return new XConvert().ToBoolean(XSetting.getInstance(Trans.DbName).getValue(Trans, ZZLOGON_ID, cCode) ?? cDefault);
		}
	}

	/// <summary>
	/// A cache of settings per database ("" is ZZGeneral.DbName()).
	/// </summary>
	public class XSetting
	{
		private static Dictionary<string, XSetting> _Instances = new Dictionary<string, XSetting>();
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public static XSetting getInstance(string cDbName)
		{
			if (string.IsNullOrEmpty(cDbName)) cDbName = ZZGeneral.DbName();
			if (!_Instances.ContainsKey(cDbName)) _Instances[cDbName] = new XSetting();
			return _Instances[cDbName];
		}

		public void Clear() { _Values.Clear(); }

		/// <summary>VART_VALUE of the active row of cCode for cLOGON_ID, else LOGON_ID ''; null when none.</summary>
		public string getValue(StreamContext objTrans, string cLOGON_ID, string cCode)
		{
			string cKey = cLOGON_ID + "\n" + cCode;
			if (!_Values.ContainsKey(cKey))
			{
				List<VContexts> objRows = objTrans.Rows("SELECT VART_VALUE FROM ZNCFGTBM WHERE VART_CODE = @p0 AND ACTIVE_BIT = 1 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC", cCode, cLOGON_ID);
				_Values[cKey] = objRows.Count == 0 ? null : objRows[0]["VART_VALUE"];
			}
			return _Values[cKey];
		}
	}

	/// <summary>
	/// A stored query (ZZUSQL: its columns by ORDINAL), made ready in oZZQLite.
	/// </summary>
	public class ZZSQLStatement : BLogic
	{
		private string _UID_CODE = "";
		private int _Restrict = 0;
		private ZZQLite _oZZQLite;

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public int Restrict { get { return _Restrict; } set { _Restrict = value; } }
		public ZZQLite oZZQLite { get { return _oZZQLite; } }

		public void Process(string cUSQL_CODE)
		{
			_oZZQLite = new ZZQLite(Trans, _Restrict);
			foreach (VContexts objRow in Trans.Rows("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", cUSQL_CODE))
			{
				AttributeMapping objMapping = new AttributeMapping();
				objMapping.TableName = objRow["TABLE_NAME"];
				objMapping.ColumnName = objRow["COLUMN_NAME"];
				_oZZQLite.AttributeMappings.Add(objMapping);
			}
		}
	}

	/// <summary>
	/// A SELECT of a stored query's columns with its where clauses; a column outside the query adds nothing.
	/// </summary>
	public class ZZQLite
	{
		private StreamContext _Trans;
		private int _Restrict;
		private List<AttributeMapping> _AttributeMappings = new List<AttributeMapping>();
		private List<string> _Where = new List<string>();
		private List<object> _Values = new List<object>();
		private string _SQLStatement = "";

		public ZZQLite(StreamContext objTrans, int iRestrict)
		{
			_Trans = objTrans;
			_Restrict = iRestrict;
		}

		public List<AttributeMapping> AttributeMappings { get { return _AttributeMappings; } }
		public string SQLStatement { get { return _SQLStatement; } }

		/// <summary>cColumns contains cText; kind ZZLOOKUP_ANY_COLUMN: any column of the ';' list does.</summary>
		public void AddXWhereClause(string cKind, string cColumns, string cText)
		{
			if (cColumns == "" || cText == "")
			{
				return;
			}
			List<string> objTerms = new List<string>();
			foreach (string cName in (cKind == "ZZLOOKUP_ANY_COLUMN" ? cColumns.Split(';') : new string[] { cColumns }))
			{
				string cColumn = Column(cName);
				if (cColumn == "") continue;
				_Values.Add(cText);
				objTerms.Add("instr(" + cColumn + ", @p" + (_Values.Count - 1) + ") > 0");
			}
			if (objTerms.Count > 0) _Where.Add("(" + string.Join(" OR ", objTerms.ToArray()) + ")");
		}

		public void AddSimpleWhereClause(string cTable, string cColumn, string cValue)
		{
			string cName = Column(cTable + "." + cColumn);
			if (cName == "") return;
			_Values.Add(cValue);
			_Where.Add(cName + " = @p" + (_Values.Count - 1));
		}

		/// <summary>Makes SQLStatement (LIMIT Restrict when set) and hands its values to the StreamContext.</summary>
		public void Make()
		{
			List<string> objColumns = new List<string>();
			List<string> objTables = new List<string>();
			foreach (AttributeMapping objMapping in _AttributeMappings)
			{
				objColumns.Add("[" + objMapping.TableName + "].[" + objMapping.ColumnName + "]");
				if (!objTables.Contains("[" + objMapping.TableName + "]")) objTables.Add("[" + objMapping.TableName + "]");
			}
			_SQLStatement = "SELECT " + string.Join(", ", objColumns.ToArray()) + " FROM " + string.Join(", ", objTables.ToArray())
				+ (_Where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Where.ToArray()))
				+ (_Restrict > 0 ? " LIMIT " + _Restrict : "");
			_Trans.Parameters = _Values;
		}

		private string Column(string cName)
		{
			foreach (AttributeMapping objMapping in _AttributeMappings)
			{
				if (cName == objMapping.TableName + "." + objMapping.ColumnName || cName == objMapping.ColumnName)
				{
					return "[" + objMapping.TableName + "].[" + objMapping.ColumnName + "]";
				}
			}
			return "";
		}
	}

	/// <summary>
	/// Column facts from the schema: PK_COLUMN_BIT.
	/// </summary>
	public class ZZCOLUMN : BLogic
	{
		private bool _PK_COLUMN_BIT = false;

		public bool PK_COLUMN_BIT { get { return _PK_COLUMN_BIT; } }

		public void getDefault(string cTable, string cColumn)
		{
			_PK_COLUMN_BIT = Trans.Rows("SELECT pk FROM pragma_table_info(@p0) WHERE name = @p1 AND pk > 0", cTable, cColumn).Count > 0;
		}
	}

	/// <summary>
	/// Stand-in of the framework's key library; this module only creates it.
	/// </summary>
	public class ZZHDKeyLib : BLogic
	{
	}

	/// <summary>
	/// Signed-in sessions (ZZLIVEBLOCK); sign-in itself is not rebuilt, the rows are given.
	/// </summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		private string _DbName = "";

		public static XLiveManagement getInstance() { return _Instance; }

		public string DbName { get { return _DbName; } set { _DbName = value; } }

		/// <summary>The row of the live block, empty when none.</summary>
		public VContexts this[string cLiveBlock]
		{
			get
			{
				List<VContexts> objRows = new StreamContext(_DbName).Rows("SELECT * FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", cLiveBlock);
				return objRows.Count == 0 ? new VContexts() : objRows[0];
			}
		}
	}

	/// <summary>
	/// Captions of labels (ZZCAPTION); a label without one reads as itself.
	/// </summary>
	public class ZZCaptions
	{
		private string _DbName = "";
		private VContexts _Captions = new VContexts();

		public string DbName { get { return _DbName; } set { _DbName = value; } }

		public void LoadCaption()
		{
			_Captions.Clear();
			foreach (VContexts objRow in new StreamContext(_DbName).Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
			{
				_Captions[objRow["UID_CODE"] + "." + objRow["LABEL_ID"]] = objRow["CAPTION"];
			}
		}

		public string Caption(string cUID_CODE, string cLABEL_ID)
		{
			string cCaption = _Captions[cUID_CODE + "." + cLABEL_ID];
			return cCaption == "" ? cLABEL_ID : cCaption;
		}
	}

	/// <summary>
	/// An option list (ZZOPTION of OPT_CODE by ORDINAL): value and caption.
	/// </summary>
	public class XOption : BLogic
	{
		private string _UID_CODE = "";
		private string _OPT_CODE = "";
		private List<KeyValuePair<string, string>> _Option = new List<KeyValuePair<string, string>>();

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public string OPT_CODE { get { return _OPT_CODE; } set { _OPT_CODE = value; } }
		public List<KeyValuePair<string, string>> Option { get { return _Option; } }

		public void Process()
		{
			_Option = new List<KeyValuePair<string, string>>();
			foreach (VContexts objRow in Trans.Rows("SELECT OPT_VALUE, OPT_CAPTION FROM ZZOPTION WHERE OPT_CODE = @p0 ORDER BY ORDINAL", _OPT_CODE))
			{
				_Option.Add(new KeyValuePair<string, string>(objRow["OPT_VALUE"], objRow["OPT_CAPTION"]));
			}
		}
	}

	/// <summary>
	/// Stand-in of the framework's field dependencies: none are defined for this module.
	/// </summary>
	public class XDepend : BLogic
	{
		private string _UID_CODE = "";
		private List<VContexts> _Depends = new List<VContexts>();

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public List<VContexts> Depends { get { return _Depends; } }

		public void Process() { _Depends = new List<VContexts>(); }
	}

	/// <summary>
	/// Custom fields of a module (ZZCDF of UID_CODE by ORDINAL).
	/// </summary>
	public class ZZCDF : BLogic
	{
		private string _UID_CODE = "";
		private List<VContexts> _ZZCDFS = new List<VContexts>();

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public List<VContexts> ZZCDFS { get { return _ZZCDFS; } }

		public void Process()
		{
			_ZZCDFS = Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", _UID_CODE);
		}
	}

	/// <summary>
	/// Grid data: columns declared between XDeclareStart and XDeclareFinal, then rows added one by
	/// one (AddNew, values, PK_DATA, Update).
	/// </summary>
	public class Wxf
	{
		private List<AttributeMapping> _Columns = new List<AttributeMapping>();
		private List<VContexts> _Rows = new List<VContexts>();
		private VContexts _Row = new VContexts();

		public List<AttributeMapping> Columns { get { return _Columns; } }
		public List<VContexts> Rows { get { return _Rows; } }

		public void XDeclareStart() { _Columns = new List<AttributeMapping>(); }
		public void XDeclare(AttributeMapping objMapping) { _Columns.Add(objMapping); }
		public void XDeclareFinal() { _Rows = new List<VContexts>(); }
		public void AddNew() { _Row = new VContexts(); }
		public object this[string cName] { set { _Row[cName] = new XConvert().ToString(value); } }
		public string PK_DATA { get { return _Row["PK_DATA"]; } set { _Row["PK_DATA"] = value; } }
		public void Update() { _Rows.Add(_Row); }
	}
}
