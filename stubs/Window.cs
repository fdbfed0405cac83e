// Stand-in of the framework's renderer: one plain HTML page with one form posting back to the page.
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
	/// The page: hidden request values, exceptions, tab strip, toolbar, form, lookup and grid.
	/// </summary>
	public class Window : BLogic
	{
		private const string SCRIPT = "function ZZEvent(a,s,o,p,c){var f=document.forms[0];f.ZZEventArgs.value=a;"
			+ "f.ZZEventStatus.value=s;f.ZZEventStage.value=s;f.ZZEventOpts.value=o;if(p)f.Wxf_PAGE.value=p;"
			+ "if(c)for(var e of f.elements)if(e.name.indexOf('Txt_')==0&&e.name.indexOf('Txt_Quick_')!=0)e.disabled=true;f.submit();}";
		private string _LOGON_LANG = "";
		private string _DbName = "";
		private string _UID_CODE = "";
		private string _Template = "";
		private string _VIEW_STATUS_CODE = "";
		private string _VIEW_STAGEU_CODE = "";
		private XStatus _WindowsStatus = new XStatus();
		private List<LogisticException> _Exceptions = new List<LogisticException>();
		private WebPanels _Panels = new WebPanels();
		private WebLookup _WebLookup = new WebLookup();
		private XForm _XForm = new XForm();
		private WebCellsPanel _WebCellsPanel;
		private WebBTNS _WebBTNS = new WebBTNS();

		public string LOGON_LANG { get { return _LOGON_LANG; } set { _LOGON_LANG = value; } }
		public string DbName { get { return _DbName; } set { _DbName = value; } }
		public string UID_CODE { get { return _UID_CODE; } set { _UID_CODE = value; } }
		public string Template { get { return _Template; } set { _Template = value; } }
		public string VIEW_STATUS_CODE { get { return _VIEW_STATUS_CODE; } set { _VIEW_STATUS_CODE = value; } }
		public string VIEW_STAGEU_CODE { get { return _VIEW_STAGEU_CODE; } set { _VIEW_STAGEU_CODE = value; } }
		public XStatus WindowsStatus { get { return _WindowsStatus; } set { _WindowsStatus = value; } }
		public List<LogisticException> Exceptions { get { return _Exceptions; } set { _Exceptions = value; } }

		public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
		public void AddLookUp(WebLookup objWebLookup) { _WebLookup = objWebLookup; }
		public void AddWebForm(XForm objXForm) { _XForm = objXForm; }
		public void AddWxfPanel(WebCellsPanel objWebCellsPanel) { _WebCellsPanel = objWebCellsPanel; }
		public void AddToolBar(WebBTNS objWebBTNS) { _WebBTNS = objWebBTNS; }

		/// <summary>Takes the posted values of the controls, the lookup and the panel context.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			XStatus objValues = new XStatus();
			objValues.OnInit(objHttpContext);
			foreach (AComponent objComponent in _XForm.Objects)
			{
				objComponent.Text = objValues[objComponent.Name];
			}
			_WebLookup.Text = objValues["Txt_Quick_Lookup"];
			_WebLookup.XWebOption.Text = objValues[_WebLookup.XWebOption.Name];
			foreach (KeyValuePair<string, string> objValue in objValues)
			{
				if (objValue.Key.StartsWith("Pnl.")) _Panels[objValue.Key.Substring(4)] = objValue.Value;
			}
		}

		/// <summary>
		/// How a control shows: HIDDEN; EDIT in view status ADDNEW or UPDATE when its STATUS_CODE is
		/// empty or names that status; else READ (still posted).
		/// </summary>
		public string Mode(AComponent objComponent)
		{
			if (objComponent.STATUS_CODE == "HIDDEN")
			{
				return "HIDDEN";
			}
			if ((_VIEW_STATUS_CODE == "ADDNEW" || _VIEW_STATUS_CODE == "UPDATE")
				&& (objComponent.STATUS_CODE == "" || Names(objComponent.STATUS_CODE, _VIEW_STATUS_CODE)))
			{
				return "EDIT";
			}
			return "READ";
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html(_UID_CODE) + "</title><style>.ZZPointer{background:#ffd}</style><script>" + SCRIPT + "</script></head>");
			objTextWriter.Write("<body><form method=\"post\" action=\"?\">");
			foreach (string cName in new string[] { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" }) Hidden(objTextWriter, cName, "");
			Hidden(objTextWriter, "IsPostBack", "1");
			foreach (KeyValuePair<string, string> objValue in _WindowsStatus)
			{
				if (objValue.Key.StartsWith("ZZ") && !objValue.Key.StartsWith("ZZEvent")) Hidden(objTextWriter, objValue.Key, objValue.Value);
			}
			foreach (KeyValuePair<string, string> objValue in _Panels) Hidden(objTextWriter, "Pnl." + objValue.Key, objValue.Value);

			objTextWriter.Write("<ul class=\"ZZExceptions\">");
			foreach (LogisticException objException in _Exceptions)
			{
				objTextWriter.Write("<li>" + Html(objException.Name + " " + objException.Logistic + " " + objException.Refx) + "</li>");
			}
			objTextWriter.Write("</ul><div class=\"ZZTabs\">");
			foreach (string cTab in _Panels.Tabs) Button(objTextWriter, cTab, "RETRIEVE,ACTIVETAB", "VIEW", "", "", "");
			objTextWriter.Write("</div><div class=\"ZZToolbar\">");
			foreach (VContexts objButton in _WebBTNS)
			{
				if (Names(objButton["SHOW"], _VIEW_STATUS_CODE)) Button(objTextWriter, objButton["CAPTION"], objButton["EVENT"], objButton["STATUS"], "", "", objButton["CLEAR"]);
			}

			objTextWriter.Write("</div><table class=\"ZZForm\">");
			List<AComponent> objObjects = new List<AComponent>(_XForm.Objects);
			objObjects.Sort(delegate(AComponent a, AComponent b) { return a.Index.CompareTo(b.Index); });
			foreach (AComponent objComponent in objObjects) RenderObject(objTextWriter, objComponent);
			foreach (AComponent objComponent in _XForm.AuthObjects)
			{
				objTextWriter.Write("<tr><td>" + Html(objComponent.Caption) + "</td><td id=\"" + Html(objComponent.Name) + "\">" + Html(objComponent.Text) + "</td></tr>");
			}

			objTextWriter.Write("</table><div class=\"ZZLookup\">");
			WebOption objOption = _WebLookup.XWebOption;
			if (objOption.STATUS_CODE == "HIDDEN") Hidden(objTextWriter, objOption.Name, objOption.Option.Count == 0 ? "" : objOption.Option[0].Key);
			else Select(objTextWriter, objOption, false);
			objTextWriter.Write("<input name=\"Txt_Quick_Lookup\" value=\"" + Html(_WebLookup.Text) + "\">");
			Button(objTextWriter, "Search", "RETRIEVE,LOOKUP", "VIEW", "", "", "");
			objTextWriter.Write("</div>");
			if (_WebCellsPanel != null) RenderWxf(objTextWriter);
			objTextWriter.Write("</form></body></html>");
		}

		private void RenderObject(HtmlTextWriter objTextWriter, AComponent objComponent)
		{
			string cMode = Mode(objComponent);
			if (cMode == "HIDDEN")
			{
				objTextWriter.Write("<tr hidden><td>");
				Hidden(objTextWriter, objComponent.Name, objComponent.Text);
				objTextWriter.Write("</td></tr>");
				return;
			}
			objTextWriter.Write("<tr><td><label for=\"" + Html(objComponent.Name) + "\">" + Html(objComponent.Caption) + (objComponent.Compulsory ? " *" : "") + "</label></td><td>");
			string cReadOnly = cMode == "READ" ? " readonly" : "";
			if (objComponent is WebOption)
			{
				Select(objTextWriter, (WebOption)objComponent, cMode == "READ");
			}
			else if (objComponent is WebCheckBox)
			{
				objTextWriter.Write("<input type=\"checkbox\" id=\"" + Html(objComponent.Name) + "\" name=\"" + Html(objComponent.Name) + "\" value=\"True\""
					+ (new XConvert().ToBoolean(objComponent.Text) ? " checked" : "") + (cMode == "READ" ? " onclick=\"return false\"" : "") + ">");
			}
			else
			{
				objTextWriter.Write("<input type=\"" + objComponent.InputType + "\" id=\"" + Html(objComponent.Name) + "\" name=\"" + Html(objComponent.Name)
					+ "\" value=\"" + Html(objComponent.Text) + "\"" + cReadOnly + ">");
			}
			objTextWriter.Write("</td></tr>");
		}

		/// <summary>A select of the options; read-only: only the chosen one can be chosen.</summary>
		private void Select(HtmlTextWriter objTextWriter, WebOption objOption, bool bReadOnly)
		{
			objTextWriter.Write("<select id=\"" + Html(objOption.Name) + "\" name=\"" + Html(objOption.Name) + "\">");
			foreach (KeyValuePair<string, string> objItem in objOption.Option)
			{
				bool bSelected = objItem.Key == objOption.Text;
				objTextWriter.Write("<option value=\"" + Html(objItem.Key) + "\"" + (bSelected ? " selected" : (bReadOnly ? " disabled" : "")) + ">" + Html(objItem.Value) + "</option>");
			}
			objTextWriter.Write("</select>");
		}

		/// <summary>The rows of the grid's page, each with a Pick button; the pointed row is marked.</summary>
		private void RenderWxf(HtmlTextWriter objTextWriter)
		{
			Wxf objWxf = _WebCellsPanel.Wxf;
			int iPage = _WebCellsPanel.PAGE;
			int iSize = _WebCellsPanel.PageSize;
			Hidden(objTextWriter, "Wxf_PAGE", iPage.ToString());
			objTextWriter.Write("<table class=\"ZZWxf\"><tr><th></th>");
			foreach (AttributeMapping objColumn in objWxf.Columns) objTextWriter.Write("<th>" + Html(objColumn.Name) + "</th>");
			objTextWriter.Write("</tr>");
			for (int i = (iPage - 1) * iSize; i < objWxf.Rows.Count && i < iPage * iSize; i++)
			{
				VContexts objRow = objWxf.Rows[i];
				objTextWriter.Write(objRow["PK_DATA"] == _WebCellsPanel.Pointer_Value ? "<tr class=\"ZZPointer\"><td>" : "<tr><td>");
				Button(objTextWriter, "Pick", "RETRIEVE,PICKUP", "VIEW", objRow["PK_DATA"], "", "");
				objTextWriter.Write("</td>");
				foreach (AttributeMapping objColumn in objWxf.Columns) objTextWriter.Write("<td>" + Html(objRow[objColumn.Name]) + "</td>");
				objTextWriter.Write("</tr>");
			}
			objTextWriter.Write("</table>");
			if (iPage > 1) Button(objTextWriter, "Previous page", "RETRIEVE", _VIEW_STATUS_CODE, "", (iPage - 1).ToString(), "");
			if (objWxf.Rows.Count > iPage * iSize) Button(objTextWriter, "Next page", "RETRIEVE", _VIEW_STATUS_CODE, "", (iPage + 1).ToString(), "");
		}

		private static void Button(HtmlTextWriter objTextWriter, string cCaption, string cEvent, string cStatus, string cOpts, string cPage, string cClear)
		{
			string cCall = "ZZEvent('" + cEvent + "','" + cStatus + "','" + cOpts + "','" + cPage + "'," + (cClear == "1" ? "1" : "0") + ")";
			objTextWriter.Write("<button type=\"button\" onclick=\"" + Html(cCall) + "\">" + Html(cCaption) + "</button>");
		}

		private static void Hidden(HtmlTextWriter objTextWriter, string cName, string cValue)
		{
			objTextWriter.Write("<input type=\"hidden\" name=\"" + Html(cName) + "\" value=\"" + Html(cValue) + "\">");
		}

		/// <summary>Whether the comma list cList names cStatus.</summary>
		private static bool Names(string cList, string cStatus)
		{
			return Array.IndexOf(cList.Split(','), cStatus) >= 0;
		}

		private static string Html(string cText) { return HttpUtility.HtmlEncode(cText ?? ""); }
	}
}
