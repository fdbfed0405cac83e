/*
 * Drives one web panel over ZNCFGTBM records keyed by LOGON_ID and VART_CODE. UID02210EV holds the
 * page state, UID02210EM does the data work, and UID02210EE carries one record and its exceptions
 * between them. OnInit copies the database name, event arguments and logon id out of the view.
 * Process then opens a writable StreamContext on that database, hands it to the model, runs
 * base.Process inside a try that rolls back on exceptions, and closes the transaction in finally.
 * Default, Update, AddNew and Delete commit only when the result has no exceptions; Render reads
 * values back and writes the view.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// UID02210E
	/// </summary>
	public  class UID02210EUI : BaseAction
	{
		/// <summary>
		/// Tag passed as the first argument to every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02210EC";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// One event-argument object reused by OnRetrieve and OnUserDef; its UDEF_CODE, Data
        /// entries and other fields are set before the model call and are not cleared between calls
        /// on the same instance.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        /// <summary>
        /// Model behind every action; Process gives it the transaction and the live block and calls
        /// Initialize before base.Process.
        /// </summary>
        private UID02210EM _UID02210EM = new UID02210EM();
        private WebLookup objWebLookup = new WebLookup();
        private WebOption objWebOption = new WebOption();
        /// <summary>
        /// Touched only by the ACTIVETAB retrieve, which restores its VIEW_STATUS from the panel
        /// store.
        /// </summary>
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();

        private ZZCaptions _Captions = new ZZCaptions();
		/// <summary>
		/// View state for the page: current entity, lookup text and column, event status and stage,
		/// the panel store and the exception list.
		/// </summary>
		private UID02210EV _UID02210EV = new UID02210EV();


		#region UI behaviors
		/// <summary>
		/// OnRetrieve behavior
		/// </summary>
		/// <param name="cDefined_Code"></param>
		public override void OnRetrieve(string cDefined_Code)
		{
			// Set before branching so Retrieves sees which variant was asked for, including codes
			// such as NEXT that match no case below.
			_XEventArgs.UDEF_CODE     = cDefined_Code;
            UID02210EE entity       = _UID02210EV.Entity;
		
			// Prepares lookup arguments or key fields per variant; any other code goes straight to
			// the retrieve with the entity the view holds.
			switch (cDefined_Code)
			{
				case "LOOKUP" :
                    // A non-empty ZZWebOption names the column to search; the text and column are
                    // also saved in ZZPanels so ACTIVETAB can restore them.
                    if (_UID02210EV.ZZWebOption != "")
                    {
                        if (_UID02210EV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                        {
                            _XEventArgs.Data["LOOKUP_DATA"] = _UID02210EV.ZZLookup;
                            _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02210EV.ZZWebOption;

                            _UID02210EV.ZZPanels["UID02210E", "lookup"] = _UID02210EV.ZZLookup;
                            _UID02210EV.ZZPanels["UID02210E", "column"] = _UID02210EV.ZZWebOption;
                        }
                        else
                        {
                            // Builds a list that starts with a semicolon:
                            // ';ZNCFGTBM.LOGON_ID;ZNCFGTBM.VART_CODE;ZNCFGTBM.VART_NAME01;ZNCFGTBM.VART_TP_CODE;ZNCFGTBM.VART_VALUE',
                            // passed as the lookup column name.
                            string cLookupColumn = "";
                            cLookupColumn += ";ZNCFGTBM.LOGON_ID";
                            cLookupColumn += ";ZNCFGTBM.VART_CODE";
                            cLookupColumn += ";ZNCFGTBM.VART_NAME01";
                            cLookupColumn += ";ZNCFGTBM.VART_TP_CODE";
                            cLookupColumn += ";ZNCFGTBM.VART_VALUE";

                            _XEventArgs.Data["LOOKUP_DATA"] = _UID02210EV.ZZLookup;
                            _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cLookupColumn;

                            _UID02210EV.ZZPanels["UID02210E", "lookup"] = _UID02210EV.ZZLookup;
                            // The panel keeps the marker rather than the built list, so an option
                            // restored by ACTIVETAB takes this branch again on the next LOOKUP and
                            // the list is rebuilt.
                            _UID02210EV.ZZPanels["UID02210E", "column"] = "ZZLOOKUP_ANY_COLUMN";
                        }
                    }
                    else
                    {
                        // With no option chosen, the lookup searches VART_CODE.
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02210EV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "VART_CODE";

                        _UID02210EV.ZZPanels["UID02210E", "lookup"] = _UID02210EV.ZZLookup;
                        _UID02210EV.ZZPanels["UID02210E", "column"] = "VART_CODE";
                    }
					break;

				case "PICKUP" :
                    // Parses ZZEventOpts in the shape PK_DATA produces: Base64-encoded name=value
                    // pairs joined by '|', each decoded and then indexed by its name.
                    Spliter objSpliter = new Spliter(_UID02210EV.ZZEventOpts);
                    objSpliter.Separator = '|';
                    objSpliter.Separatorb = '=';
                    objSpliter.DecodeBase64 = true;
                    objSpliter.Split();

                    // The LOGON_ID set here is replaced after the switch by the UID02210A panel
                    // value, so only VART_CODE from the pick carries into the retrieve.
                    entity.LOGON_ID = objSpliter["LOGON_ID"];
                    entity.VART_CODE = objSpliter["VART_CODE"];
					break;

				case "ACTIVETAB" :
                    // Restores the lookup, option, stage and view status saved under UID02210E in
                    // the panel store.
                    _UID02210EV.ZZLookup = _UID02210EV.ZZPanels["UID02210E", "lookup"];
                    _UID02210EV.ZZWebOption = _UID02210EV.ZZPanels["UID02210E", "column"];
					_UID02210EV.ZZEventStage = _UID02210EV.ZZPanels["UID02210E", "stage"];
					oWebWxfPanel.VIEW_STATUS = _UID02210EV.ZZPanels.getVContexts("UID02210E", "view_status");
					entity.LOGON_ID = _UID02210EV.ZZPanels["UID02210A", "XLOGON_ID"];

					break;
			}

            // Every variant retrieves under the logon id held by the UID02210A panel, overriding
            // any LOGON_ID set above.
            entity.LOGON_ID = _UID02210EV.ZZPanels["UID02210A", "XLOGON_ID"];
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 "  );
			UID02210EE loResult   = _UID02210EM.Retrieves(_XEventArgs, entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + loResult.DATA_STATUS_CODE );
            // Logs each exception's Name, Logistic and Refx; the list itself reaches the view at
            // the end of the method.
            foreach (LogisticException objException in loResult.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx );
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + loResult.Exceptions.Count );
            ZZTrace.Debug(ZFILE_NAME, loResult.LOGON_ID );
            ZZTrace.Debug(ZFILE_NAME, loResult.VART_CODE );
			// Both branches apply the same rule: only a result whose DATA_STATUS_CODE is Verified
			// replaces the view's entity, status and stage. A new entity starts as Unproven, so
			// otherwise the old entity stays and only the exceptions change.
			switch (cDefined_Code)
			{
				case "LOOKUP" :
					if (loResult.DATA_STATUS_CODE == "Verified")
					{
						_UID02210EV.Entity = loResult;
						_UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
						_UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
					}
					break;

				default :
					if (loResult.DATA_STATUS_CODE == "Verified")
					{
						_UID02210EV.Entity = loResult;
						_UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
						_UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
					}
					break;
			}

            // Assigned whether or not the retrieve was accepted, replacing the view's previous
            // list.
            _UID02210EV.Exceptions = loResult.Exceptions;
		}

        
		/// <summary>
		/// OnDefault behavior
		/// </summary>
		public override void OnDefault()
		{
            // Asks the model for default values based on the current entity.
            UID02210EE loResult = _UID02210EM.Default(_UID02210EV.Entity);

            if (loResult.Exceptions.Count == 0)
            {
                // Commit comes before the view takes the result, so the page shows only committed
                // work; on any exception nothing is committed here and the old entity stays.
                Trans.Commit();
                _UID02210EV.Entity = loResult;
                _UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
                _UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
            }
            _UID02210EV.Exceptions = loResult.Exceptions;
		}

		/// <summary>
		/// OnUpdate behavior
		/// </summary>
		public override void OnUpdate()
		{
            // Same pattern as OnDefault, with debug traces of the status and of each exception.
            UID02210EE loResult = _UID02210EM.Update(_UID02210EV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + loResult.DATA_STATUS_CODE );
            foreach (LogisticException objException in loResult.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx );
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + loResult.Exceptions.Count );
            if (loResult.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02210EV.Entity = loResult;
                _UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
                _UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
            }
            _UID02210EV.Exceptions = loResult.Exceptions;
		}

		/// <summary>
		/// OnAddNew behavior
		/// </summary>
		public override void OnAddNew()
		{
            // Same pattern as OnUpdate, adding the current entity as a new record.
            UID02210EE loResult = _UID02210EM.AddNew(_UID02210EV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + loResult.DATA_STATUS_CODE );
            foreach (LogisticException objException in loResult.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx );
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + loResult.Exceptions.Count );
            if (loResult.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02210EV.Entity = loResult;
                _UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
                _UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
            }
            _UID02210EV.Exceptions = loResult.Exceptions;
		}

		/// <summary>
		/// OnDelete behavior
		/// </summary>
		public override void OnDelete()
		{
            // Deletes the record the view currently holds.
            UID02210EE loResult = _UID02210EM.Delete(_UID02210EV.Entity);

            if (loResult.Exceptions.Count == 0)
            {
                Trans.Commit();
                // After a committed delete, reloads with code NEXT, which matches no LOOKUP,
                // PICKUP or ACTIVETAB case. It retrieves with the view's entity and the UID02210A
                // logon id, and the view takes that result only if it is Verified.
                OnRetrieve("NEXT");
                _UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
                _UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
            }
            // This replaces the exceptions OnRetrieve just set with the delete's own list.
            _UID02210EV.Exceptions = loResult.Exceptions;
		}

		/// <summary>
		/// OnUserDef behavior
		/// </summary>
		/// <param name="cAction_Code"></param>
		/// <param name="cDefined_Code"></param>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			// Packs the defined and action codes, the current view status and a fixed sender name
			// into the shared event arguments for UserDefine.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02210EV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02210E";

			UID02210EE loResult = _UID02210EM.UserDefine(_XEventArgs, _UID02210EV.Entity);

            // No commit is made here; a result without exceptions still replaces the entity,
            // status and stage.
            if (loResult.Exceptions.Count == 0)
            {
                _UID02210EV.Entity = loResult;
                _UID02210EV.ZZVIEW_STATUS_CODE = _UID02210EV.ZZEventStatus;
                _UID02210EV.ZZVIEW_STAGEU_CODE = _UID02210EV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
            _UID02210EV.Exceptions = loResult.Exceptions;
		}
		#endregion

		/// <summary>
		/// Process behavior
		/// </summary>
        public override void Process()
		{
            // The transaction must exist and be writable, and the model must hold it and be
            // initialized, before base.Process runs; DbName comes from OnInit.
            try
            {
                this.Trans = new StreamContext(this.DbName);
                this.Trans.Writeable = true;
                _UID02210EM.Trans = this.Trans;
                _UID02210EM.ZZLiveBlock = _UID02210EV.ZZLiveBlock;
                _UID02210EM.Initialize();

                base.Process();

                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException loException)
            {
                // Business exceptions reach the view's list as well as the log, then the
                // transaction is rolled back; a failed rollback is only logged.
                _UID02210EV.Exceptions.Add(loException);
                ZZTrace.Error(ZFILE_NAME, loException);
                try
                {
                    this.Trans.RollBack();
                }
                catch (Exception innerE)
                {
                    ZZTrace.Error(ZFILE_NAME, innerE);
                }
            }
            catch (Exception loException)
            {
                // Other exceptions are only logged and are not added to the view's list, and a
                // failed rollback here is ignored.
                ZZTrace.Error(ZFILE_NAME, loException);
                try
                {
                    this.Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs after success or failure, closing the transaction whether it was committed,
                // rolled back or left open.
                this.Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
		}

        /// <summary>
        /// Copies DbName, the event arguments and view status from the view into this action and
        /// the logon id into the model, after the view has read the request; Process relies on the
        /// DbName set here.
        /// </summary>
        public override void OnInit(HttpContext objHttpContext)
        {
            _UID02210EV.OnInit(objHttpContext);

            this.DbName = _UID02210EV.DbName;
            this.ZZEventArgs = _UID02210EV.ZZEventArgs;
            this.ZZVIEW_STATUS_CODE = _UID02210EV.ZZVIEW_STATUS_CODE;

            _UID02210EM.ZZLOGON_ID = _UID02210EV.ZZLOGON_ID;

            _UID02210EV.setValue();
        }

        public override void Render(HtmlTextWriter objTextWriter)
        {
            // Reads values back before the view writes itself, the counterpart of setValue in
            // OnInit.
            _UID02210EV.getValue();

            _UID02210EV.Render(objTextWriter);
        }

    }
    #region entity
    /// <summary>
    /// UID02210EE
    /// </summary>
    public class UID02210EE : EntityObject
    {
        #region Private fields
        /// <summary>
        /// A new record starts with empty strings and false; LOGON_ID and VART_CODE together form
        /// the key that PK_DATA builds and PICKUP reads.
        /// </summary>
        private string _LOGON_ID = "";
        private string _VART_CODE = "";
        private string _VART_NAME01 = "";
        private string _VART_TP_CODE = "";
        private string _VART_VALUE = "";
        private bool _ACTIVE_BIT = false;
        /// <summary>
        /// Public list filled by the model; every UI action hands it to the view, and each entity
        /// starts with its own empty list.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        #endregion

        #region public properties
        /// <summary>
        /// LOGON_ID
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "LOGON_ID")]
        public string LOGON_ID
        {
            get { return _LOGON_ID; }
            set { _LOGON_ID = value; }
        }

        /// <summary>
        /// VART_CODE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_CODE")]
        public string VART_CODE
        {
            get { return _VART_CODE; }
            set { _VART_CODE = value; }
        }

        /// <summary>
        /// VART_NAME01
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_NAME01")]
        public string VART_NAME01
        {
            get { return _VART_NAME01; }
            set { _VART_NAME01 = value; }
        }

        /// <summary>
        /// VART_TP_CODE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_TP_CODE")]
        public string VART_TP_CODE
        {
            get { return _VART_TP_CODE; }
            set { _VART_TP_CODE = value; }
        }

        /// <summary>
        /// VART_VALUE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_VALUE")]
        public string VART_VALUE
        {
            get { return _VART_VALUE; }
            set { _VART_VALUE = value; }
        }

        /// <summary>
        /// ACTIVE_BIT
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ACTIVE_BIT")]
        public bool ACTIVE_BIT
        {
            get { return _ACTIVE_BIT; }
            set { _ACTIVE_BIT = value; }
        }

        #endregion
        #region ERP
        private string _DATA_ATVT_CODE = "";
        /// <summary>
        /// Starts as Unproven; OnRetrieve accepts a result only when the model has set it to
        /// Verified.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        private string _ATVT_CODE = "";
        private string _P_DATA = "";
        private Wxf _Wxf = new Wxf();

        public string DATA_STATUS_CODE {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        public string DATA_ATVT_CODE {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }
        #endregion


        /// <summary>
        /// Encodes each name=value pair on its own and joins them with '|'. For LOGON_ID U1 and
        /// VART_CODE V1 it gives Base64('LOGON_ID=U1') + '|' + Base64('VART_CODE=V1'). Base64
        /// output never contains '|', so the outer split in PICKUP cannot be thrown off by the
        /// values.
        /// </summary>
        public string PK_DATA {
            get {
                return ZZGeneral.Base64Encoder("LOGON_ID=" + this.LOGON_ID) + "|"
                        + ZZGeneral.Base64Encoder("VART_CODE=" + this.VART_CODE);
            }
        }

        #region UACCESS
        /// <summary>
        /// Six security codes, empty until the model fills them.
        /// </summary>
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        /// <summary>
        /// Access right starts at 50 until the model sets it.
        /// </summary>
        private int _USECURITY_RIGHT = 50;
        /// <summary>
        /// Add and change audit fields are held as strings, empty on a new record.
        /// </summary>
        private string _UZADD_DATE = "";
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";

        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }


        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
        #endregion
    }
	#endregion
}
