/*
 * Builds and renders one page component: a data-entry form, a lookup box and a 15-row grid for the
 * ZNCFGTBM fields, all hosted on a Window. OnInit reads the request status data and live-block
 * values, then creates the shared Trans and the panels. It then builds the form, including one
 * control per custom-field row and captions shown only with SECURITY_CODE access, and attaches the
 * lookup, the form and the grid to the window. setValue copies control text into the entity, and
 * getValue copies it back into the controls and panel keys. Render builds the toolbar, applies the
 * LOGON_ID and lookup filters to the grid and renders the window. OnInit is expected to run first,
 * because it creates Trans and replaces the panels that getValue and Render write into.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
  public class UID02210EV
  {
    /// <summary>
    /// Source name passed to every ZZTrace call in this class.
    /// </summary>
    private const string ZFILE_NAME = "UID02210EV";
    /// <summary>
    /// Copied to the grid panel's ZZMUKI_EDITION in OnInit.
    /// </summary>
    private const string IXLELIN_EDITION = "MIN";
    /// <summary>
    /// Created in OnInit; it collects the fixed input controls, the custom-field controls and the
    /// captions before being added to the window.
    /// </summary>
    private XForm oXForm;
    /// <summary>
    /// Created from DbName in OnInit and handed to every helper that takes a Trans; it stays null
    /// until OnInit runs.
    /// </summary>
    private StreamContext Trans;
    /// <summary>
    /// Given to the window in Render as the same list instance, so anything added before Render
    /// reaches the window.
    /// </summary>
    public List<LogisticException> Exceptions =
        new List<LogisticException>();

    private string _ATVT_CODE = "";
    /// <summary>
    /// Component key used for captions, panel values, option lists and toolbars; OnInit reassigns
    /// it the same value.
    /// </summary>
    private string UID_CODE = "UID02210E";
    private string _DbName = "";
    /// <summary>
    /// Backing field for DATA_STATUS_CODE, starting as "NONE".
    /// </summary>
    private string _DATA_STATUS_CODE = "NONE";
    private string _LOGON_LANG = "";
    /// <summary>
    /// Key into XLiveManagement; OnInit fills it from the status data before reading LOGON_ID and
    /// LOGON_LANG with it.
    /// </summary>
    private string _ZZLiveBlock = "";
    private string _ZZEventOpts = "";
    private string _ZZVIEW_STATUS_CODE = "";
    private string _ZZVIEW_STAGEU_CODE = "";
    private string _ZZEventStatus = "";
    private string _ZZEventStage = "";
    private string _ZZEventArgs = "";
    private string _ZZLOGON_ID = "";
    /// <summary>
    /// Gets ZZLiveBlock and Trans in OnInit; setValue and getValue use it for every text, bool and
    /// string conversion.
    /// </summary>
    private XConvert _Convert = new XConvert();
    private ZZCaptions _Captions = new ZZCaptions();
    /// <summary>
    /// Replaced in OnInit by the panels dbTab creates, so panel values written before OnInit are
    /// lost.
    /// </summary>
    private WebPanels objWebPanels = new WebPanels();
    /// <summary>
    /// Record exchanged with the controls by setValue and getValue; callers can swap it through
    /// Entity.
    /// </summary>
    private UID02210EE _UID02210EEntity = new UID02210EE();
    private XEventArgs objXEventArgs = new XEventArgs();
    private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
    /// 代表用户回显信息的数据对象  ：XStatus。
        /// IsPostBack:是否Html按钮的事件进行回传处理的标志
    private  XStatus _STATUS_DATA = new XStatus();  
    /// <summary>
    /// Holds the lookup search text that Render uses for the grid filter.
    /// </summary>
    private WebLookup _WebLookup = new WebLookup();
    /// <summary>
    /// List of columns for the lookup; its selected Text decides how Render builds the lookup
    /// filter.
    /// </summary>
    private WebOption _WebOption = new WebOption();
    private Window oWindow = new Window();
    private WebBTNS objWebBTNS = new WebBTNS();
    /// <summary>
    /// Paged grid bound to QID02210E; configured in OnInit and filtered and processed in Render.
    /// </summary>
    private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

    //UserForm

	    WebCaption objZNCFGTBM_USECURITY_CODE1 = new WebCaption();

	    /// <summary>
	    /// Read-only captions for security codes, rights, stage and add/change user and date;
	    /// getValue fills their text, but OnInit adds them to the form only when AccessRight allows
	    /// SECURITY_CODE.
	    /// </summary>
	    WebCaption objZNCFGTBM_USECURITY_CODE2 = new WebCaption();

	    WebCaption objZNCFGTBM_USECURITY_CODE3 = new WebCaption();

	    WebCaption objZNCFGTBM_USECURITY_CODE4 = new WebCaption();

	    WebCaption objZNCFGTBM_USECURITY_CODE5 = new WebCaption();

	    WebCaption objZNCFGTBM_USECURITY_CODE6 = new WebCaption();

	    WebCaption objZNCFGTBM_UZADD_DATE = new WebCaption();

	    WebCaption objZNCFGTBM_UZADD_USER = new WebCaption();

	    WebCaption objZNCFGTBM_UZCHG_DATE = new WebCaption();

	    WebCaption objZNCFGTBM_UZCHG_USER = new WebCaption();

	    WebCaption objZNCFGTBM_USECURITY_RIGHT = new WebCaption();

	    WebCaption objZNCFGTBM_USTAGE_CODE = new WebCaption();

	    //UserNotify

	    WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();

	    /// <summary>
	    /// Caption that displays UID_CODE; OnInit adds it to the form without any access check.
	    /// </summary>
	    WebCaption objZNCFGTBM_XUID_CODE = new WebCaption();

    /// <summary>
    /// Receives each custom-field control OnInit builds, in the same order they are added to the
    /// form.
    /// </summary>
    private List<AComponent> _ZZCDFElect = new List<AComponent>();
		//UserInstruction

		WebTextBox objZNCFGTBM_LOGON_ID = new WebTextBox();

		/// <summary>
		/// Editable controls whose Text setValue copies into the entity and getValue copies back.
		/// </summary>
		WebTextBox objZNCFGTBM_VART_CODE = new WebTextBox();

		WebTextBox objZNCFGTBM_VART_NAME01 = new WebTextBox();

		/// <summary>
		/// An option control whose choices come from the OPT_VART_TP_CODE option list in OnInit.
		/// </summary>
		WebOption objZNCFGTBM_VART_TP_CODE = new WebOption();

		WebTextBox objZNCFGTBM_VART_VALUE = new WebTextBox();

		/// <summary>
		/// Its Text is turned into a bool by setValue and written back as a string by getValue.
		/// </summary>
		WebCheckBox objZNCFGTBM_ACTIVE_BIT = new WebCheckBox();
    /// <summary>
    /// 从界面获取相应的数据到业务处理层
    /// </summary>
    public void setValue()
    {
	

      // The text box supplies the value first; the request value below may replace it.
      _UID02210EEntity.LOGON_ID =  _Convert.ToString(objZNCFGTBM_LOGON_ID.Text);
      //取复合主键传过来的值
       //RequsetServlet.jsp中会传“XLOGON_ID”对应HttpRequest关键字：lnk_ZNCFGTBM_LOGON_ID，目的是将这个传到构件中。
      if(_STATUS_DATA["IsPostBack"]=="")
      {
	      // On a first load (IsPostBack empty), a non-empty lnk_ZNCFGTBM_LOGON_ID request value
	      // overrides the text box. For example, a request value of "U01" wins over any typed
	      // text, while an empty request value keeps the text box value.
	      if (ZZGeneral.XRequest("lnk_ZNCFGTBM_LOGON_ID") != "")
	      {
	           _UID02210EEntity.LOGON_ID= ZZGeneral.XRequest("lnk_ZNCFGTBM_LOGON_ID");
	        }
      }

      // Same first-load override as LOGON_ID, using lnk_ZNCFGTBM_VART_CODE.
      _UID02210EEntity.VART_CODE =  _Convert.ToString(objZNCFGTBM_VART_CODE.Text);
      //取复合主键传过来的值
       //RequsetServlet.jsp中会传“XVART_CODE”对应HttpRequest关键字：lnk_ZNCFGTBM_VART_CODE，目的是将这个传到构件中。
      if(_STATUS_DATA["IsPostBack"]=="")
      {
	      if (ZZGeneral.XRequest("lnk_ZNCFGTBM_VART_CODE") != "")
	      {
	           _UID02210EEntity.VART_CODE= ZZGeneral.XRequest("lnk_ZNCFGTBM_VART_CODE");
	        }
      }

      _UID02210EEntity.VART_NAME01 =  _Convert.ToString(objZNCFGTBM_VART_NAME01.Text);

      _UID02210EEntity.VART_TP_CODE =  _Convert.ToString(objZNCFGTBM_VART_TP_CODE.Text);

      _UID02210EEntity.VART_VALUE =  _Convert.ToString(objZNCFGTBM_VART_VALUE.Text);

      // _Convert.ToBoolean reads the checkbox Text; getValue writes the bool back with ToString,
      // so the two round-trip.
      _UID02210EEntity.ACTIVE_BIT =  _Convert.ToBoolean(objZNCFGTBM_ACTIVE_BIT.Text);

    }



    public void getValue()
    {
      // The two key fields also go into the panels under UID_CODE as XLOGON_ID and XVART_CODE,
      // besides filling the text boxes.
      objWebPanels[UID_CODE, "XLOGON_ID"] = _Convert.ToString(_UID02210EEntity.LOGON_ID);
      objWebPanels[UID_CODE, "XVART_CODE"] = _Convert.ToString(_UID02210EEntity.VART_CODE);
      objZNCFGTBM_LOGON_ID.Text =     _Convert.ToString(_UID02210EEntity.LOGON_ID);
      objZNCFGTBM_VART_CODE.Text =     _Convert.ToString(_UID02210EEntity.VART_CODE);
      objZNCFGTBM_VART_NAME01.Text =     _Convert.ToString(_UID02210EEntity.VART_NAME01);
      objZNCFGTBM_VART_TP_CODE.Text =     _Convert.ToString(_UID02210EEntity.VART_TP_CODE);
      objZNCFGTBM_VART_VALUE.Text =     _Convert.ToString(_UID02210EEntity.VART_VALUE);
      objZNCFGTBM_ACTIVE_BIT.Text =     _Convert.ToString(_UID02210EEntity.ACTIVE_BIT);

      // Audit captions take the entity strings as they are; only USECURITY_RIGHT needs ToString.
      // They are filled even when OnInit left them off the form.
      objZNCFGTBM_USECURITY_CODE1.Text = _UID02210EEntity.USECURITY_CODE1;
      objZNCFGTBM_USECURITY_CODE2.Text = _UID02210EEntity.USECURITY_CODE2;
      objZNCFGTBM_USECURITY_CODE3.Text = _UID02210EEntity.USECURITY_CODE3;
      objZNCFGTBM_USECURITY_CODE4.Text = _UID02210EEntity.USECURITY_CODE4;
      objZNCFGTBM_USECURITY_CODE5.Text = _UID02210EEntity.USECURITY_CODE5;
      objZNCFGTBM_USECURITY_CODE6.Text = _UID02210EEntity.USECURITY_CODE6;
      objZNCFGTBM_USECURITY_RIGHT.Text = _UID02210EEntity.USECURITY_RIGHT.ToString();
      objZNCFGTBM_UZADD_DATE.Text = _UID02210EEntity.UZADD_DATE;
      objZNCFGTBM_UZADD_USER.Text = _UID02210EEntity.UZADD_USER;
      objZNCFGTBM_UZCHG_DATE.Text = _UID02210EEntity.UZCHG_DATE;
      objZNCFGTBM_UZCHG_USER.Text = _UID02210EEntity.UZCHG_USER;

     
    }

    
    /// <summary>
    /// 业务处理层初始化
    /// </summary>
    public void OnInit(HttpContext objHttpContext)
    {
      //构件模块的ID
      UID_CODE = "UID02210E";

      // DbName must be set before Trans is built from it below.
      DbName = ZZGeneral.DbName();

      // Loads the status data from the request; every later _STATUS_DATA read depends on this
      // call.
      _STATUS_DATA.OnInit(objHttpContext);
      //得到事件的参数

      //构架当前构件所必须的参数
      _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
      // Same query code that the grid panel uses as its USQL_CODE.
      _STATUS_DATA["ZZUSQL_CODE"] = "QID02210E";

      // Event and language values come from the status data; LOGON_LANG may be filled from the
      // live block further down.
      ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
      ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
      LOGON_LANG =_STATUS_DATA["LOGON_LANG"];
      ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
      ZZEventStage = _STATUS_DATA["ZZEventStage"];
      ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
      //视图状态使用页面输入的参数
      //如果是在页面输入的参数，优先使用

      ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
      ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

    // The single Trans shared by the captions helpers, window, lookup, options, custom fields,
    // toolbar and grid.
    Trans = new StreamContext(DbName);
    ZZTrace.Debug(ZFILE_NAME, "...123456...---"+ZZLiveBlock);
    XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
    objXLiveManagement.DbName = DbName;
    // The logon ID is always taken from the live block; the language only when the status data
    // gave none.
    ZZLOGON_ID = objXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
    if (LOGON_LANG == "")
      LOGON_LANG = objXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
    _Convert.ZZLiveBlock = ZZLiveBlock;
    _Convert.Trans = Trans;
    _Captions = new ZZCaptions();
    _Captions.DbName = DbName;
    _DocsPermission.Trans = this.Trans;
    // dbTab builds the UI panels for UID_CODE, and they replace objWebPanels.
    dbTab oUserInterface = new dbTab();
    oUserInterface.UID_CODE = UID_CODE;
    oUserInterface.Trans = Trans;
    oUserInterface.Create();
    objWebPanels = oUserInterface.Panels;

    oWindow.AddPanels(objWebPanels);
    oWindow.Trans = Trans;
    oWindow.ZZLiveBlock = ZZLiveBlock;
    oWindow.LOGON_LANG = LOGON_LANG;
    ZZSetting oZZSetting = new ZZSetting();
    oZZSetting.Trans = Trans;
    // Captions must be loaded before the Caption lookups below.
    _Captions.LoadCaption();
     
    _WebOption.Name = "Txt_Quick_Field";
    _WebOption.STATUS_CODE = "VIEW";
    _WebOption.VIEW_STATUS_CODE = "VIEW";
    // Reads the ZZLOOKUP_ANY_COLUMN setting, with "YES" as the second argument.
    bool isAnyColumn = oZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");

    // When the setting is on, an "any column" entry is added first and the option list is hidden;
    // otherwise the list stays visible in VIEW status.
    if (isAnyColumn == true)
    {
      _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
      _WebOption.STATUS_CODE = "HIDDEN";
      _WebOption.VIEW_STATUS_CODE = "HIDDEN";
    }


   // Each option key is a table.column name that Render passes as the column of the lookup filter.
   _WebOption.Add("ZNCFGTBM.LOGON_ID", _Captions.Caption(UID_CODE, "lbl_LOGON_ID"));

   _WebOption.Add("ZNCFGTBM.VART_CODE", _Captions.Caption(UID_CODE, "lbl_VART_CODE"));

   _WebOption.Add("ZNCFGTBM.VART_NAME01", _Captions.Caption(UID_CODE, "lbl_VART_NAME01"));

   _WebOption.Add("ZNCFGTBM.VART_TP_CODE", _Captions.Caption(UID_CODE, "lbl_VART_TP_CODE"));

   _WebOption.Add("ZNCFGTBM.VART_VALUE", _Captions.Caption(UID_CODE, "lbl_VART_VALUE"));
        // The lookup panel uses QDD02210E and the option list built above.
        _WebLookup.UGET_CODE = "QDD02210E";
      _WebLookup.Trans = Trans;
    _WebLookup.DbName = DbName;
    _WebLookup.XWebOption = _WebOption;
    oWindow.AddLookUp(_WebLookup);
    // Option, depend and custom-field helpers get UID_CODE and Trans now but are processed only
    // after the controls are added.
    XOption oXOption = new XOption();
    oXOption.UID_CODE = UID_CODE;
    oXOption.Trans = Trans;
    XDepend oXDepend = new XDepend();
    oXDepend.UID_CODE = UID_CODE;
    oXDepend.Trans = Trans;
    ZZCDF _ZZCDFS = new ZZCDF();
    _ZZCDFS.UID_CODE = UID_CODE;
    _ZZCDFS.Trans = Trans;

    oXForm = new XForm();
    oXForm.UID_CODE = UID_CODE;
    oXForm.DbName = DbName;

    // Index values step by 1000 from 102000; the hidden directory box below uses 102002, between
    // LOGON_ID and VART_CODE.
    objZNCFGTBM_LOGON_ID.Name = "Txt_ZNCFGTBM_LOGON_ID";
    objZNCFGTBM_LOGON_ID.OnBlurEvents = "";
    objZNCFGTBM_LOGON_ID.Length = 12;
    objZNCFGTBM_LOGON_ID.Height = 0;
    objZNCFGTBM_LOGON_ID.Decimal_Point = 0;
    objZNCFGTBM_LOGON_ID.STATUS_CODE = "";
    objZNCFGTBM_LOGON_ID.Compulsory = false;
    objZNCFGTBM_LOGON_ID.Caption =  _Captions.Caption(UID_CODE, "lbl_LOGON_ID");
    objZNCFGTBM_LOGON_ID.COLSPAN = 1;
    objZNCFGTBM_LOGON_ID.ROWSPAN = 1;
    objZNCFGTBM_LOGON_ID.Index = 102000;
    objZNCFGTBM_LOGON_ID.NEW_LINE =true;
    objZNCFGTBM_LOGON_ID.NEW_CELL=true;
    objZNCFGTBM_LOGON_ID.LINE_REVEAL  = false;
    oXForm.AddObject(objZNCFGTBM_LOGON_ID);

    objZNCFGTBM_VART_CODE.Name = "Txt_ZNCFGTBM_VART_CODE";
    objZNCFGTBM_VART_CODE.OnBlurEvents = "";
    objZNCFGTBM_VART_CODE.Length = 25;
    objZNCFGTBM_VART_CODE.Height = 0;
    objZNCFGTBM_VART_CODE.Decimal_Point = 0;
    // STATUS_CODE holds comma-separated stage names: VART_CODE and VART_TP_CODE carry only ADDNEW,
    // VART_VALUE and ACTIVE_BIT carry ADDNEW,UPDATE, and LOGON_ID carries none.
    objZNCFGTBM_VART_CODE.STATUS_CODE = "ADDNEW";
    objZNCFGTBM_VART_CODE.Compulsory = true;
    objZNCFGTBM_VART_CODE.Caption =  _Captions.Caption(UID_CODE, "lbl_VART_CODE");
    objZNCFGTBM_VART_CODE.COLSPAN = 1;
    objZNCFGTBM_VART_CODE.ROWSPAN = 1;
    objZNCFGTBM_VART_CODE.Index = 103000;
    objZNCFGTBM_VART_CODE.NEW_LINE =true;
    objZNCFGTBM_VART_CODE.NEW_CELL=true;
    objZNCFGTBM_VART_CODE.LINE_REVEAL  = false;
    oXForm.AddObject(objZNCFGTBM_VART_CODE);

    objZNCFGTBM_VART_NAME01.Name = "Txt_ZNCFGTBM_VART_NAME01";
    objZNCFGTBM_VART_NAME01.OnBlurEvents = "";
    objZNCFGTBM_VART_NAME01.Length = 40;
    objZNCFGTBM_VART_NAME01.Height = 0;
    objZNCFGTBM_VART_NAME01.Decimal_Point = 0;
    objZNCFGTBM_VART_NAME01.STATUS_CODE = "";
    objZNCFGTBM_VART_NAME01.Compulsory = true;
    objZNCFGTBM_VART_NAME01.Caption =  _Captions.Caption(UID_CODE, "lbl_VART_NAME01");
    objZNCFGTBM_VART_NAME01.COLSPAN = 1;
    objZNCFGTBM_VART_NAME01.ROWSPAN = 1;
    objZNCFGTBM_VART_NAME01.Index = 104000;
    objZNCFGTBM_VART_NAME01.NEW_LINE =true;
    objZNCFGTBM_VART_NAME01.NEW_CELL=true;
    objZNCFGTBM_VART_NAME01.LINE_REVEAL  = false;
    oXForm.AddObject(objZNCFGTBM_VART_NAME01);

    objZNCFGTBM_VART_TP_CODE.Name = "Txt_ZNCFGTBM_VART_TP_CODE";
    objZNCFGTBM_VART_TP_CODE.OnBlurEvents = "";
    objZNCFGTBM_VART_TP_CODE.Length = 10;
    objZNCFGTBM_VART_TP_CODE.Height = 0;
    objZNCFGTBM_VART_TP_CODE.Decimal_Point = 0;
    objZNCFGTBM_VART_TP_CODE.STATUS_CODE = "ADDNEW";
    objZNCFGTBM_VART_TP_CODE.Compulsory = true;
    objZNCFGTBM_VART_TP_CODE.Caption =  _Captions.Caption(UID_CODE, "lbl_VART_TP_CODE");
    objZNCFGTBM_VART_TP_CODE.COLSPAN = 1;
    objZNCFGTBM_VART_TP_CODE.ROWSPAN = 1;
    objZNCFGTBM_VART_TP_CODE.Index = 109000;
    objZNCFGTBM_VART_TP_CODE.NEW_LINE =true;
    objZNCFGTBM_VART_TP_CODE.NEW_CELL=true;
    objZNCFGTBM_VART_TP_CODE.LINE_REVEAL  = false;
  
    oXForm.AddObject(objZNCFGTBM_VART_TP_CODE);
    // The choices are loaded from option list OPT_VART_TP_CODE and assigned after the control is
    // already on the form.
    oXOption.OPT_CODE = "OPT_VART_TP_CODE";
    oXOption.Process();
    objZNCFGTBM_VART_TP_CODE.Option = oXOption.Option;


    objZNCFGTBM_VART_VALUE.Name = "Txt_ZNCFGTBM_VART_VALUE";
    objZNCFGTBM_VART_VALUE.OnBlurEvents = "";
    objZNCFGTBM_VART_VALUE.Length = 25;
    objZNCFGTBM_VART_VALUE.Height = 0;
    objZNCFGTBM_VART_VALUE.Decimal_Point = 0;
    objZNCFGTBM_VART_VALUE.STATUS_CODE = "ADDNEW,UPDATE";
    objZNCFGTBM_VART_VALUE.Compulsory = true;
    objZNCFGTBM_VART_VALUE.Caption =  _Captions.Caption(UID_CODE, "lbl_VART_VALUE");
    objZNCFGTBM_VART_VALUE.COLSPAN = 1;
    objZNCFGTBM_VART_VALUE.ROWSPAN = 1;
    objZNCFGTBM_VART_VALUE.Index = 110000;
    objZNCFGTBM_VART_VALUE.NEW_LINE =true;
    objZNCFGTBM_VART_VALUE.NEW_CELL=true;
    objZNCFGTBM_VART_VALUE.LINE_REVEAL  = false;
    oXForm.AddObject(objZNCFGTBM_VART_VALUE);

    objZNCFGTBM_ACTIVE_BIT.Name = "Txt_ZNCFGTBM_ACTIVE_BIT";
    objZNCFGTBM_ACTIVE_BIT.OnBlurEvents = "";
    // The checkbox uses Length 0, unlike the text boxes.
    objZNCFGTBM_ACTIVE_BIT.Length = 0;
    objZNCFGTBM_ACTIVE_BIT.Height = 0;
    objZNCFGTBM_ACTIVE_BIT.Decimal_Point = 0;
    objZNCFGTBM_ACTIVE_BIT.STATUS_CODE = "ADDNEW,UPDATE";
    objZNCFGTBM_ACTIVE_BIT.Compulsory = true;
    objZNCFGTBM_ACTIVE_BIT.Caption =  _Captions.Caption(UID_CODE, "lbl_ACTIVE_BIT");
    objZNCFGTBM_ACTIVE_BIT.COLSPAN = 1;
    objZNCFGTBM_ACTIVE_BIT.ROWSPAN = 1;
    objZNCFGTBM_ACTIVE_BIT.Index = 111000;
    objZNCFGTBM_ACTIVE_BIT.NEW_LINE =true;
    objZNCFGTBM_ACTIVE_BIT.NEW_CELL=true;
    objZNCFGTBM_ACTIVE_BIT.LINE_REVEAL  = false;
    oXForm.AddObject(objZNCFGTBM_ACTIVE_BIT);
  // Builds one control per custom-field row: "D" gives a date box, "L" a checkbox, "N" a float
  // box, and any other type a text box. For example, a row with type "N", code "X1" and
  // DECIMAL_POINT 2 becomes a WebFloatBox named Txt_CDF_X1 with Decimal_Point 2.
  _ZZCDFS.Process();
    //检查CDF
    foreach(VContexts objVContexts in _ZZCDFS.ZZCDFS)
    {
       AComponent oCon;
          if(objVContexts.getValue("CDF_TP_CODE")=="D")
      {
        //控件开始
        oCon = new WebDateBox();
      }
      else if(objVContexts.getValue("CDF_TP_CODE")=="L")
      {
        //控件开始
        oCon = new WebCheckBox();
      }
      else if(objVContexts.getValue("CDF_TP_CODE")=="N")
      {
        //控件开始
        oCon = new WebFloatBox();
      }
      else
      {
        //控件开始
        oCon = new WebTextBox();
      }
        // The "Txt_CDF_" prefix keeps custom-field names apart from the fixed "Txt_ZNCFGTBM_"
        // controls.
        oCon.Name ="Txt_CDF_" +objVContexts.getValue("CDF_CODE");
        oCon.Length = objVContexts.getInteger("CDF_LENGTH");
        // Custom fields use Height 1, while the fixed controls use 0.
        oCon.Height = 1;
        oCon.Decimal_Point = objVContexts.getInteger("DECIMAL_POINT");
        oCon.STATUS_CODE = objVContexts.getValue("STATUS_CODE");
        // Compulsory is the inverse of COLUMN_NULLABLE, so a nullable column gives an optional
        // field.
        oCon.Compulsory = !objVContexts.getBoolean("COLUMN_NULLABLE");
            // A non-empty LABEL_ID is looked up as a caption; otherwise the row's CDF_NAME01 is
            // shown as it is.
            if(objVContexts.getValue("LABEL_ID")!="")
              oCon.Caption =  _Captions.Caption(UID_CODE, objVContexts.getValue("LABEL_ID"));
            else
              oCon.Caption = objVContexts.getValue( "CDF_NAME01");
        oCon.COLSPAN = 1;
        oCon.ROWSPAN = 1;
        // Position comes from the row's ORDINAL rather than the fixed 1000-step values.
        oCon.Index =objVContexts.getInteger( "ORDINAL");
        oCon.NEW_LINE =true;
        oCon.NEW_CELL=true;
        oCon.LINE_REVEAL  = false;
        // Each control goes both to _ZZCDFElect and to the form.
        _ZZCDFElect.Add(oCon);
        oXForm.AddObject(oCon);
        //控件结束
     }

    // All audit captions are added only when the logon user has SECURITY_CODE access for this
    // component. Setting NEW_LINE on every other caption pairs them two per line.
    if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
    {
      //WebCaption objZNCFGTBM_USECURITY_CODE1
      objZNCFGTBM_USECURITY_CODE1.NEW_LINE = true;
      objZNCFGTBM_USECURITY_CODE1.Name = "Txt_ZNCFGTBM_USECURITY_CODE1";
      objZNCFGTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE1);

      //WebCaption objZNCFGTBM_USECURITY_CODE2
      objZNCFGTBM_USECURITY_CODE2.Name = "Txt_ZNCFGTBM_USECURITY_CODE2";
      objZNCFGTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE2);

      //WebCaption objZNCFGTBM_USECURITY_CODE3
      objZNCFGTBM_USECURITY_CODE3.NEW_LINE = true;
      objZNCFGTBM_USECURITY_CODE3.Name = "Txt_ZNCFGTBM_USECURITY_CODE3";
      objZNCFGTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE3);

      //WebCaption objZNCFGTBM_USECURITY_CODE4
      objZNCFGTBM_USECURITY_CODE4.Name = "Txt_ZNCFGTBM_USECURITY_CODE4";
      objZNCFGTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE4);

      //WebCaption objZNCFGTBM_USECURITY_CODE5
      objZNCFGTBM_USECURITY_CODE5.NEW_LINE = true;
      objZNCFGTBM_USECURITY_CODE5.Name = "Txt_ZNCFGTBM_USECURITY_CODE5";
      objZNCFGTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE5);

      //WebCaption objZNCFGTBM_USECURITY_CODE6
      objZNCFGTBM_USECURITY_CODE6.Name = "Txt_ZNCFGTBM_USECURITY_CODE6";
      objZNCFGTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_CODE6);

      //WebCaption objZNCFGTBM_USECURITY_RIGHT
      objZNCFGTBM_USECURITY_RIGHT.NEW_LINE = true;
      objZNCFGTBM_USECURITY_RIGHT.Name = "Txt_ZNCFGTBM_USECURITY_RIGHT";
      objZNCFGTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
      oXForm.AuthObject(objZNCFGTBM_USECURITY_RIGHT);

      //WebCaption objZNCFGTBM_USTAGE_CODE
      objZNCFGTBM_USTAGE_CODE.NEW_LINE = false;
      // NEW_LINE false keeps the stage caption on the same line as USECURITY_RIGHT; Render sets
      // its text to the view stage.
      objZNCFGTBM_USTAGE_CODE.Name = "Txt_ZNCFGTBM_USTAGE_CODE";
      objZNCFGTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
      oXForm.AuthObject(objZNCFGTBM_USTAGE_CODE);

      //WebCaption objZNCFGTBM_UZADD_DATE
      objZNCFGTBM_UZADD_DATE.NEW_LINE = true;
      objZNCFGTBM_UZADD_DATE.Name = "Txt_ZNCFGTBM_UZADD_DATE";
      objZNCFGTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
      oXForm.AuthObject(objZNCFGTBM_UZADD_DATE);

      //WebCaption objZNCFGTBM_UZADD_USER
      objZNCFGTBM_UZADD_USER.Name = "Txt_ZNCFGTBM_UZADD_USER";
      objZNCFGTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
      oXForm.AuthObject(objZNCFGTBM_UZADD_USER);

      //WebCaption objZNCFGTBM_UZCHG_DATE
      objZNCFGTBM_UZCHG_DATE.NEW_LINE = true;
      objZNCFGTBM_UZCHG_DATE.Name = "Txt_ZNCFGTBM_UZCHG_DATE";
      objZNCFGTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
      oXForm.AuthObject(objZNCFGTBM_UZCHG_DATE);

      //WebCaption objZNCFGTBM_UZCHG_USER
      objZNCFGTBM_UZCHG_USER.Name = "Txt_ZNCFGTBM_UZCHG_USER";
      objZNCFGTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
      oXForm.AuthObject(objZNCFGTBM_UZCHG_USER);
    }

   // Hidden box with STATUS_CODE HIDDEN; no code here sets its Text.
   objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
   objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
    objDATA_VFS_UXDIR_CODE.NEW_CELL=true;
   objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
   objDATA_VFS_UXDIR_CODE.Index = 102002;
   objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
   oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

    // Shows the component code itself and is added whether or not the access check passed.
    objZNCFGTBM_XUID_CODE.NEW_LINE = true;
    objZNCFGTBM_XUID_CODE.Name = "Txt_ZNCFGTBM_XUID_CODE";
    objZNCFGTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
    objZNCFGTBM_XUID_CODE.Text = UID_CODE;
    oXForm.AuthObject(objZNCFGTBM_XUID_CODE);
    _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
    
    // Depends are processed after every control is on the form, then the finished form goes to the
    // window.
    oXDepend.Process();
    oXForm.AddXDepend(oXDepend.Depends);
    oWindow.AddWebForm(oXForm);

      // Grid in VIEW status, 15 rows per page, bound to QID02210E; WxfLook_Up is set after its
      // OnInit.
      _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
    _WebCellsPanel.Name = "Wxf";
    _WebCellsPanel.UID_CODE = UID_CODE;
    _WebCellsPanel.USQL_CODE = "QID02210E";
    _WebCellsPanel.STATUS_CODE = "VIEW";
    _WebCellsPanel.IsRender = true;
    _WebCellsPanel.DbName = this.DbName;
    _WebCellsPanel.PageSize = 15;
    _WebCellsPanel.OnInit(objHttpContext);
    _WebCellsPanel.WxfLook_Up = true;

    // The grid is attached only when it has a query code.
    if (_WebCellsPanel.USQL_CODE != "")
      oWindow.AddWxfPanel(_WebCellsPanel);

    // The window's OnInit runs last, after the panels, lookup, form and grid are attached.
    oWindow.DbName = this.DbName;
    oWindow.OnInit(objHttpContext);
    }
    /// <summary>
    /// 业务处理层结束
    /// </summary>
    public void Render(HtmlTextWriter objTextWriter)
    {

      //获取视图的状态
      objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);

      // The grid's view status and the current stage are written to the panels under UID_CODE.
      objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

    //设置按钮的权限
    dbToolbar oWebToolbar = new dbToolbar();
    // The toolbar uses button set "UPDATE;" and the entity's DATA_STATUS_CODE, not the
    // DATA_STATUS_CODE property; its buttons replace objWebBTNS.
    oWebToolbar.BTNS_CODE = "UPDATE;";
    oWebToolbar.UID_CODE = UID_CODE;
    oWebToolbar.Trans = Trans;
    oWebToolbar.DATA_STATUS_CODE = _UID02210EEntity.DATA_STATUS_CODE;
    oWebToolbar.Process();
    objWebBTNS = oWebToolbar.XWebBTNS;

    ZZBTNS oZZBTNS_FUNS = new ZZBTNS();
    oZZBTNS_FUNS.BTNS_CODE = "UID02210E_FUNS;Basic_VFS";
    oZZBTNS_FUNS.UID_CODE = UID_CODE;
    oZZBTNS_FUNS.BTN_CLASS_CODE = "FUNS";
    oZZBTNS_FUNS.Trans = Trans;
    oZZBTNS_FUNS.DATA_STATUS_CODE = _UID02210EEntity.DATA_STATUS_CODE;
    oZZBTNS_FUNS.Process();
    if (oZZBTNS_FUNS.BTNS != null)
    {
    }

    // The PRINT button set also gets the view stage, which the FUNS set above does not.
    ZZBTNS oZZBTNS_PRINT = new ZZBTNS();
    oZZBTNS_PRINT.BTNS_CODE = "ADVANCE;UID02210E";
    oZZBTNS_PRINT.UID_CODE = UID_CODE;
    oZZBTNS_PRINT.BTN_CLASS_CODE = "PRINT";
    oZZBTNS_PRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
    oZZBTNS_PRINT.Trans = Trans;
    oZZBTNS_PRINT.DATA_STATUS_CODE = _UID02210EEntity.DATA_STATUS_CODE;
    oZZBTNS_PRINT.Process();
    if (oZZBTNS_PRINT.BTNS != null)
    {
    }

    //将控件输出到页面
    oWindow.AddToolBar(objWebBTNS);


    // The stage is shown in its caption and, with the view status, written back into the status
    // data that becomes the window's WindowsStatus.
    objZNCFGTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
    _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
    _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;

    oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
    oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
    _WebCellsPanel.Trans = Trans;
    _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
    _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
    _WebCellsPanel.ZZEventArgs = ZZEventArgs;
    // The grid's pointer comes from the entity's PK_DATA.
    _WebCellsPanel.Pointer_Value = _UID02210EEntity.PK_DATA;
    if (_WebCellsPanel.USQL_CODE != "")
    {
      // Filters the grid on LOGON_ID using the XLOGON_ID value stored under panel key "UID02210A",
      // not under UID_CODE.
      _WebCellsPanel.AddSimpleWhereClause("ZNCFGTBM", "LOGON_ID", objWebPanels["UID02210A", "XLOGON_ID"]);
      // A lookup filter is added only when both the option and the lookup text are non-empty. An
      // option containing ";" is passed as a column list under ZZLOOKUP_ANY_COLUMN, the exact
      // "ZZLOOKUP_ANY_COLUMN" is expanded to ALL_COLUMNS, and anything else is one column. For
      // example, option "ZNCFGTBM.VART_CODE" with text "ABC" gives AddXWhereClause("",
      // "ZNCFGTBM.VART_CODE", "ABC").
      if ((_WebOption.Text != "") && (_WebLookup.Text != ""))
      {
        // Each column is prefixed with ";", giving ";ZNCFGTBM.LOGON_ID;ZNCFGTBM.VART_CODE;…" with
        // a leading separator and five columns.
        string ALL_COLUMNS = "";
        ALL_COLUMNS += ";" + "ZNCFGTBM.LOGON_ID";
        ALL_COLUMNS += ";" + "ZNCFGTBM.VART_CODE";
        ALL_COLUMNS += ";" + "ZNCFGTBM.VART_NAME01";
        ALL_COLUMNS += ";" + "ZNCFGTBM.VART_TP_CODE";
        ALL_COLUMNS += ";" + "ZNCFGTBM.VART_VALUE";
        // Traces the chosen option text at error level.
        ZZTrace.Error(ZFILE_NAME,"lookup_xxxxxx" + _WebOption.Text);
        if (_WebOption.Text.IndexOf(";") >= 0)
        {
          _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
        }
        else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
        {
          _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", ALL_COLUMNS, _WebLookup.Text);
        }
        else
        {
          _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
        }
      }
    }
    // The grid is processed only after all filters are added.
    _WebCellsPanel.Process();
    // The window gets the status data, UID, an empty template, Trans and the shared exception list
    // before rendering.
    oWindow.WindowsStatus = _STATUS_DATA;
    oWindow.UID_CODE = UID_CODE;
    oWindow.Template = "";
    oWindow.Trans = this.Trans;
    oWindow.Exceptions = this.Exceptions;
    oWindow.Render(objTextWriter);

  }
    #region 一般公共属性

    /// <summary>
    /// Replacing the entity changes what setValue fills, what getValue shows and the status codes
    /// Render passes to the toolbars.
    /// </summary>
    public UID02210EE Entity
    {
      get{ return _UID02210EEntity;}
      set{ _UID02210EEntity = value;}
    }

    /// <summary>
    /// 获取或设置ZZ构件模块查询面板的关键字。
    /// </summary>
    public string ZZLookup
    {
      // Forwards to the lookup panel text that Render checks before adding a lookup filter.
      get{return _WebLookup.Text;}
      set{_WebLookup.Text = value;}
    }
    /// <summary>
    /// 获取或设置查询面板的控件关键字。
    /// </summary>
    public string ZZWebOption
    {
      // Forwards to the option text that selects the column, column list or any-column mode in
      // Render.
      get{return _WebOption.Text;}
      set{_WebOption.Text = value;}
    }
    /// <summary>
    /// 获取或设置用户构件的用户界面部分
    /// </summary>
    public WebPanels ZZPanels
    {
      // OnInit replaces this value with the dbTab panels.
      get{return objWebPanels;}
      set{objWebPanels = value;}
    }
    ///<summary>
    /// 获取或设置数据库连接字符串
    /// 数据库连接字符串
    /// </summary>
    public string DbName
    {
      // OnInit overwrites it with ZZGeneral.DbName(), so a value set earlier does not last past
      // OnInit.
      get { return _DbName; }
      set { _DbName = value; }
    }
    /// <summary>
    /// 获取或设置当前构件的活动空间的关键字
    /// </summary>
    public string ZZLiveBlock
    {
      // Set by OnInit from the status data and used to read the live block.
      get { return _ZZLiveBlock; }
      set { _ZZLiveBlock = value; }
    }

    /// <summary>
    /// 获取或设置当前登录系统用户
    /// </summary>
    public string ZZLOGON_ID
    {
      // Read from the live block in OnInit and used for the SECURITY_CODE access check.
      get { return _ZZLOGON_ID; }
      set { _ZZLOGON_ID = value; }
    }

    /// <summary>
    /// 获取或设置当前用户操作的事件参数
    /// </summary>
    public string ZZEventOpts
    {
      get { return _ZZEventOpts; }
      set { _ZZEventOpts = value; }
    }

    /// <summary>
    /// 获取或设置视图的状态
    /// </summary>
    public string ZZVIEW_STATUS_CODE
    {
      // Taken from the status data in OnInit and pushed to the window and grid in Render.
      get { return _ZZVIEW_STATUS_CODE; }
      set { _ZZVIEW_STATUS_CODE = value; }
    }

    /// <summary>
    /// 获取或设置指定的页面展示步骤类型。
    /// 页面展示步骤类型，可为以下类型：NEW、ADDNEW, UPDATE，Resubmit，SUBMIT，CASHCLR，VERIFY，APPROVE,CHECK，CANCLED 等
    /// </summary>
    public string ZZVIEW_STAGEU_CODE
    {
      // Used for the stage caption, the PRINT buttons, the window, the grid and the panels'
      // "stage" value.
      get { return _ZZVIEW_STAGEU_CODE; }
      set { _ZZVIEW_STAGEU_CODE = value; }
    }

    /// <summary>
    /// 获取或设置改变数据状态时的事件参数
    /// </summary>
    public string ZZEventStatus
    {
      get { return _ZZEventStatus; }
      set { _ZZEventStatus = value; }
    }

    public string ZZEventStage
    {
      get { return _ZZEventStage; }
      set { _ZZEventStage = value; }
    }
    /// <summary>
    /// 获取或设置构件的动态参数关键字
    /// </summary>
    public string ZZEventArgs
    {
      // Passed to the grid in Render.
      get { return _ZZEventArgs; }
      set { _ZZEventArgs = value; }
    }
    
    /// <summary>
    /// 获取或设置构件显示的语言
    /// </summary>
    public string LOGON_LANG
    {
      // OnInit fills it from the status data, falling back to the live block when that is empty.
      get  { return _LOGON_LANG; }
      set  { _LOGON_LANG = value; }
    }
 
    /// <summary>
    /// 获取或设置用户类型的系统功能ID
    /// </summary>
    public string ATVT_CODE
    {
        get { return _ATVT_CODE; }
        set { _ATVT_CODE = value; }
    }

    /// <summary>
    /// 获取或设置当前数据状态。
    /// </summary>
	public string DATA_STATUS_CODE
    {
      // Starts as "NONE"; Render reads the entity's DATA_STATUS_CODE instead of this property.
      get { return _DATA_STATUS_CODE; }
      set { _DATA_STATUS_CODE = value; }
    }
  	#endregion
  }
}
