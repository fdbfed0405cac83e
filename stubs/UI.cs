// Stand-in of the framework's UI parts (Ixlelin.Framework.UI): the action's dispatch, request
// values, panel context, controls, grid and toolbar.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The class the web host calls per request: OnInit, Process, Render.
	/// </summary>
	public abstract class BaseAction
	{
		private StreamContext _Trans;
		private string _DbName = "";
		private string _ZZEventArgs = "";
		private string _ZZVIEW_STATUS_CODE = "";

		public StreamContext Trans { get { return _Trans; } set { _Trans = value; } }
		public string DbName { get { return _DbName; } set { _DbName = value; } }
		public string ZZEventArgs { get { return _ZZEventArgs; } set { _ZZEventArgs = value; } }
		public string ZZVIEW_STATUS_CODE { get { return _ZZVIEW_STATUS_CODE; } set { _ZZVIEW_STATUS_CODE = value; } }

		public abstract void OnInit(HttpContext objHttpContext);
		public abstract void OnRetrieve(string cDefined_Code);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string cAction_Code, string cDefined_Code);
		public abstract void Render(HtmlTextWriter objTextWriter);

		/// <summary>
		/// Dispatches ZZEventArgs, "EVENT" or "EVENT,CODE", to the handler of the event.
		/// </summary>
		public virtual void Process()
		{
			int i = _ZZEventArgs.IndexOf(',');
			string cEvent = i < 0 ? _ZZEventArgs : _ZZEventArgs.Substring(0, i);
			string cCode = i < 0 ? "" : _ZZEventArgs.Substring(i + 1);
			switch (cEvent)
			{
				case "":
					break;
				case "RETRIEVE":
					OnRetrieve(cCode);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "ADDNEW":
					OnAddNew();
					break;
				case "UPDATE":
					OnUpdate();
					break;
				case "DELETE":
					OnDelete();
					break;
				default:
					OnUserDef(cEvent, cCode);
					break;
			}
		}
	}

	/// <summary>
	/// The request values of the page.
	/// </summary>
	public class XStatus : VContexts
	{
		public void OnInit(HttpContext objHttpContext)
		{
			foreach (string cKey in objHttpContext.Request.QueryString.AllKeys)
			{
				if (cKey != null) this[cKey] = objHttpContext.Request.QueryString[cKey];
			}
		}
	}

	/// <summary>
	/// Panel context: values by module and key, kept in the page as Pnl.UID.key; Tabs the modules shown.
	/// </summary>
	public class WebPanels : VContexts
	{
		private List<string> _Tabs = new List<string>();

		public List<string> Tabs { get { return _Tabs; } }

		public string this[string cUID_CODE, string cKey]
		{
			get { return this[cUID_CODE + "." + cKey]; }
			set { this[cUID_CODE + "." + cKey] = value; }
		}

		public void setValue(string cUID_CODE, string cKey, VContexts objValues)
		{
			foreach (KeyValuePair<string, string> objValue in objValues)
			{
				this[cUID_CODE, cKey + "." + objValue.Key] = objValue.Value;
			}
		}

		public VContexts getVContexts(string cUID_CODE, string cKey)
		{
			VContexts objValues = new VContexts();
			string cPrefix = cUID_CODE + "." + cKey + ".";
			foreach (KeyValuePair<string, string> objValue in this)
			{
				if (objValue.Key.StartsWith(cPrefix)) objValues[objValue.Key.Substring(cPrefix.Length)] = objValue.Value;
			}
			return objValues;
		}
	}

	/// <summary>
	/// Stand-in of the framework's tab set: this module has only its own tab.
	/// </summary>
	public class dbTab : BLogic
	{
		private string _UID_CODE = "";
		private WebPanels _Panels = new WebPanels();

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public WebPanels Panels { get { return _Panels; } }

		public void Create()
		{
			_Panels = new WebPanels();
			_Panels.Tabs.Add(_UID_CODE);
		}
	}

	/// <summary>
	/// A form control; STATUS_CODE names the view statuses it is editable in (empty: ADDNEW and
	/// UPDATE), or HIDDEN.
	/// </summary>
	public class AComponent
	{
		private string _Name = "";
		private string _Text = "";
		private string _Caption = "";
		private string _STATUS_CODE = "";
		private string _OnBlurEvents = "";
		private int _Length = 0;
		private int _Height = 0;
		private int _Decimal_Point = 0;
		private bool _Compulsory = false;
		private int _COLSPAN = 1;
		private int _ROWSPAN = 1;
		private int _Index = 0;
		private bool _NEW_LINE = true;
		private bool _NEW_CELL = true;
		private bool _LINE_REVEAL = false;

		public string Name { get { return _Name; } set { _Name = value; } }
		public string Text { get { return _Text; } set { _Text = value ?? ""; } }
		public string Caption { get { return _Caption; } set { _Caption = value; } }
		public string STATUS_CODE { get { return _STATUS_CODE; } set { _STATUS_CODE = value; } }
		public string OnBlurEvents { get { return _OnBlurEvents; } set { _OnBlurEvents = value; } }
		public int Length { get { return _Length; } set { _Length = value; } }
		public int Height { get { return _Height; } set { _Height = value; } }
		public int Decimal_Point { get { return _Decimal_Point; } set { _Decimal_Point = value; } }
		public bool Compulsory { get { return _Compulsory; } set { _Compulsory = value; } }
		public int COLSPAN { get { return _COLSPAN; } set { _COLSPAN = value; } }
		public int ROWSPAN { get { return _ROWSPAN; } set { _ROWSPAN = value; } }
		public int Index { get { return _Index; } set { _Index = value; } }
		public bool NEW_LINE { get { return _NEW_LINE; } set { _NEW_LINE = value; } }
		public bool NEW_CELL { get { return _NEW_CELL; } set { _NEW_CELL = value; } }
		public bool LINE_REVEAL { get { return _LINE_REVEAL; } set { _LINE_REVEAL = value; } }

		/// <summary>The input type the page renders.</summary>
		public virtual string InputType { get { return "text"; } }
	}

	public class WebTextBox : AComponent
	{
	}

	public class WebCaption : AComponent
	{
	}

	public class WebHideBox : AComponent
	{
	}

	public class WebDateBox : AComponent
	{
		public override string InputType { get { return "date"; } }
	}

	public class WebFloatBox : AComponent
	{
		public override string InputType { get { return "number"; } }
	}

	public class WebCheckBox : AComponent
	{
		public override string InputType { get { return "checkbox"; } }
	}

	/// <summary>
	/// A choice among options, each a value and its caption.
	/// </summary>
	public class WebOption : AComponent
	{
		private string _VIEW_STATUS_CODE = "";
		private List<KeyValuePair<string, string>> _Option = new List<KeyValuePair<string, string>>();

		public string VIEW_STATUS_CODE { get { return _VIEW_STATUS_CODE; } set { _VIEW_STATUS_CODE = value; } }
		public List<KeyValuePair<string, string>> Option { get { return _Option; } set { _Option = value; } }

		public void Add(string cValue, string cCaption) { _Option.Add(new KeyValuePair<string, string>(cValue, cCaption)); }
	}

	/// <summary>
	/// The lookup: a column choice (XWebOption) and a text (Txt_Quick_Lookup).
	/// </summary>
	public class WebLookup : BLogic
	{
		private string _UGET_CODE = "";
		private string _DbName = "";
		private string _Text = "";
		private WebOption _XWebOption = new WebOption();

		public string UGET_CODE { get { return _UGET_CODE; } set { _UGET_CODE = value; } }
		public string DbName { get { return _DbName; } set { _DbName = value; } }
		public string Text { get { return _Text; } set { _Text = value ?? ""; } }
		public WebOption XWebOption { get { return _XWebOption; } set { _XWebOption = value; } }
	}

	/// <summary>
	/// A form: its controls and the captions shown for users with the right (AuthObject).
	/// </summary>
	public class XForm
	{
		private string _UID_CODE = "";
		private string _DbName = "";
		private List<AComponent> _Objects = new List<AComponent>();
		private List<AComponent> _AuthObjects = new List<AComponent>();
		private List<VContexts> _Depends = new List<VContexts>();

		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public string DbName { get { return _DbName; } set { _DbName = value; } }
		public List<AComponent> Objects { get { return _Objects; } }
		public List<AComponent> AuthObjects { get { return _AuthObjects; } }

		public void AddObject(AComponent objComponent) { _Objects.Add(objComponent); }
		public void AuthObject(AComponent objComponent) { _AuthObjects.Add(objComponent); }
		public void AddXDepend(List<VContexts> objDepends) { _Depends = objDepends; }
	}

	/// <summary>
	/// Buttons of a toolbar: CAPTION, EVENT (ZZEventArgs), STATUS (ZZEventStatus), SHOW (the view
	/// statuses it shows in) and CLEAR ("1": posts no field values).
	/// </summary>
	public class WebBTNS : List<VContexts>
	{
		public void Add(string cCaption, string cEvent, string cStatus, string cShow, string cClear)
		{
			VContexts objButton = new VContexts();
			objButton["CAPTION"] = cCaption;
			objButton["EVENT"] = cEvent;
			objButton["STATUS"] = cStatus;
			objButton["SHOW"] = cShow;
			objButton["CLEAR"] = cClear;
			Add(objButton);
		}
	}

	/// <summary>
	/// The framework's record toolbar (button set UPDATE); Edit and Delete only for a Verified record.
	/// </summary>
	public class dbToolbar : BLogic
	{
		private string _BTNS_CODE = "";
		private string _UID_CODE = "";
		private string _DATA_STATUS_CODE = "";
		private WebBTNS _XWebBTNS = new WebBTNS();

		public string BTNS_CODE { get { return _BTNS_CODE; } set { _BTNS_CODE = value; } }
		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public string DATA_STATUS_CODE { get { return _DATA_STATUS_CODE; } set { _DATA_STATUS_CODE = value; } }
		public WebBTNS XWebBTNS { get { return _XWebBTNS; } }

		public void Process()
		{
			_XWebBTNS = new WebBTNS();
			if (Array.IndexOf(_BTNS_CODE.Split(';'), "UPDATE") < 0)
			{
				return;
			}
			_XWebBTNS.Add("First", "RETRIEVE,FIRST", "VIEW", "VIEW,", "");
			_XWebBTNS.Add("Prev", "RETRIEVE,PREV", "VIEW", "VIEW,", "");
			_XWebBTNS.Add("Next", "RETRIEVE,NEXT", "VIEW", "VIEW,", "");
			_XWebBTNS.Add("Last", "RETRIEVE,LAST", "VIEW", "VIEW,", "");
			_XWebBTNS.Add("New", "DEFAULT", "ADDNEW", "VIEW,", "1");
			if (_DATA_STATUS_CODE == "Verified")
			{
				_XWebBTNS.Add("Edit", "RETRIEVE", "UPDATE", "VIEW,", "");
				_XWebBTNS.Add("Delete", "DELETE", "VIEW", "VIEW,", "");
			}
			_XWebBTNS.Add("Save", "ADDNEW", "VIEW", "ADDNEW", "");
			_XWebBTNS.Add("Save", "UPDATE", "VIEW", "UPDATE", "");
			_XWebBTNS.Add("Cancel", "RETRIEVE,CANCEL", "VIEW", "ADDNEW,UPDATE", "");
		}
	}

	/// <summary>
	/// Stand-in of the framework's function and print button sets: none are defined for this module,
	/// so BTNS stays null.
	/// </summary>
	public class ZZBTNS : BLogic
	{
		private string _BTNS_CODE = "";
		private string _UID_CODE = "";
		private string _BTN_CLASS_CODE = "";
		private string _DATA_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		private WebBTNS _BTNS;

		public string BTNS_CODE { get { return _BTNS_CODE; } set { _BTNS_CODE = value; } }
		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public string BTN_CLASS_CODE { get { return _BTN_CLASS_CODE; } set { _BTN_CLASS_CODE = value; } }
		public string DATA_STATUS_CODE { get { return _DATA_STATUS_CODE; } set { _DATA_STATUS_CODE = value; } }
		public string VIEW_STAGEU_CODE { get { return _VIEW_STAGEU_CODE; } set { _VIEW_STAGEU_CODE = value; } }
		public WebBTNS BTNS { get { return _BTNS; } }

		public void Process() { _BTNS = null; }
	}

	/// <summary>
	/// The grid of a stored query (USQL_CODE), narrowed by its where clauses; page Wxf_PAGE of
	/// PageSize rows, each with its PK_DATA.
	/// </summary>
	public class WebCellsPanel : BLogic
	{
		private string _ZZMUKI_EDITION = "";
		private string _Name = "";
		private string _UID_CODE = "";
		private string _USQL_CODE = "";
		private string _STATUS_CODE = "";
		private bool _IsRender = false;
		private bool _WxfLook_Up = false;
		private string _DbName = "";
		private int _PageSize = 15;
		private VContexts _VIEW_STATUS = new VContexts();
		private string _VIEW_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		private string _ZZEventArgs = "";
		private string _Pointer_Value = "";
		private List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
		private Wxf _Wxf = new Wxf();

		public string ZZMUKI_EDITION { get { return _ZZMUKI_EDITION; } set { _ZZMUKI_EDITION = value; } }
		public string Name { get { return _Name; } set { _Name = value; } }
		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public string USQL_CODE { get { return _USQL_CODE; } set { _USQL_CODE = value; } }
		public string STATUS_CODE { get { return _STATUS_CODE; } set { _STATUS_CODE = value; } }
		public bool IsRender { get { return _IsRender; } set { _IsRender = value; } }
		public bool WxfLook_Up { get { return _WxfLook_Up; } set { _WxfLook_Up = value; } }
		public string DbName { get { return _DbName; } set { _DbName = value; } }
		public int PageSize { get { return _PageSize; } set { _PageSize = value; } }
		/// <summary>The grid's state kept in the panel context: PAGE.</summary>
		public VContexts VIEW_STATUS { get { return _VIEW_STATUS; } set { _VIEW_STATUS = value; } }
		public string VIEW_STATUS_CODE { get { return _VIEW_STATUS_CODE; } set { _VIEW_STATUS_CODE = value; } }
		public string VIEW_STAGEU_CODE { get { return _VIEW_STAGEU_CODE; } set { _VIEW_STAGEU_CODE = value; } }
		public string ZZEventArgs { get { return _ZZEventArgs; } set { _ZZEventArgs = value; } }
		/// <summary>PK_DATA of the row to mark.</summary>
		public string Pointer_Value { get { return _Pointer_Value; } set { _Pointer_Value = value; } }
		public Wxf Wxf { get { return _Wxf; } }
		public int PAGE { get { return Math.Max(1, _VIEW_STATUS.getInteger("PAGE")); } }

		public void OnInit(HttpContext objHttpContext)
		{
			_VIEW_STATUS["PAGE"] = objHttpContext.Request.QueryString["Wxf_PAGE"] ?? "1";
		}

		public void AddSimpleWhereClause(string cTable, string cColumn, string cValue)
		{
			_Clauses.Add(delegate(ZZQLite objZZQLite) { objZZQLite.AddSimpleWhereClause(cTable, cColumn, cValue); });
		}

		public void AddXWhereClause(string cKind, string cColumns, string cText)
		{
			_Clauses.Add(delegate(ZZQLite objZZQLite) { objZZQLite.AddXWhereClause(cKind, cColumns, cText); });
		}

		/// <summary>Reads the query's rows with the where clauses added so far.</summary>
		public void Process()
		{
			ZZSQLStatement objSql = new ZZSQLStatement();
			objSql.Trans = Trans;
			objSql.UID_CODE = _UID_CODE;
			objSql.Process(_USQL_CODE);
			ZZQLite objZZQLite = objSql.oZZQLite;
			foreach (Action<ZZQLite> objClause in _Clauses) objClause(objZZQLite);
			objZZQLite.Make();

			QueryRows oQueryRows = new QueryRows(Trans);
			oQueryRows.CommandText = objZZQLite.SQLStatement;
			oQueryRows.Open();
			ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
			objZZCOLUMN.Trans = Trans;
			_Wxf = new Wxf();
			_Wxf.XDeclareStart();
			foreach (AttributeMapping objMapping in objZZQLite.AttributeMappings) _Wxf.XDeclare(objMapping);
			_Wxf.XDeclareFinal();
			for (; !oQueryRows.EOF; oQueryRows.MoveNext())
			{
				string cPK = "";
				_Wxf.AddNew();
				for (int i = 0; i < objZZQLite.AttributeMappings.Count; i++)
				{
					AttributeMapping objMapping = objZZQLite.AttributeMappings[i];
					_Wxf[objMapping.Name] = oQueryRows[i];
					objZZCOLUMN.getDefault(objMapping.TableName, objMapping.ColumnName);
					if (objZZCOLUMN.PK_COLUMN_BIT) cPK += (cPK == "" ? "" : "|") + ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + oQueryRows[i]);
				}
				_Wxf.PK_DATA = cPK;
				_Wxf.Update();
			}
			oQueryRows.Close();
		}
	}
}
