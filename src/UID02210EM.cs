/*
 * Maintains configuration-variable rows of the ZNCFGTBM table, which are keyed by LOGON_ID and
 * VART_CODE, for one screen code. It can default, validate, search, page through, add, update and
 * delete these rows. Initialize must run after the base class's ZZLiveBlock, Trans and ZZLOGON_ID
 * are set, because it copies them into the helper objects that every later call uses. Each public
 * operation first asks _DocsPermission for the matching right. Most failures are reported by
 * adding LogisticException entries to the entity's Exceptions and returning it, but a value that
 * does not fit its type code is thrown. Add, update and delete clear the XSetting instance for the
 * entity's DbName before they write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Configuration Variable Maintenance Business Logic
	/// </summary>
	public class UID02210EM : BLogic
	{
		/// <summary>
		/// File Name for Log
		/// </summary>
		private const string ZFILE_NAME = "UID02210EM";
		/// <summary>
		/// Ixlelin Edition
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";
		
		/// <summary>
		/// Update and Delete assign this field; Retrieves declares a local of the same name, so it
		/// leaves this field alone but still assigns the shared objCondition field below.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition objCondition;

		/// <summary>
		/// Default reads its values through this helper; it gets its screen code in the constructor
		/// and its transaction context in Initialize.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// Initialize points this at table ZNCFGTBM; it supplies the row-level conditions for
		/// reads, updates and deletes, and the security codes stamped on new rows.
		/// </summary>
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();

		/// <summary>
		/// Only the screen code is set here; the transaction, live block and logon id reach the
		/// helpers later, through Initialize.
		/// </summary>
		public UID02210EM()
		{
  			objDefault.UID_CODE      = "UID02210E";
		}
		/// <summary>
		/// Copies the session context into each helper and runs DataAccessRight for ZNCFGTBM once
		/// up front, so the permission conditions used by Retrieves, Update and Delete have that
		/// state.
		/// </summary>
		public void Initialize()
		{
			objDefault.ZZLiveBlock = this.ZZLiveBlock;
			objDefault.Trans = this.Trans;
			objDefault.ZZLOGON_ID  = this.ZZLOGON_ID;

			_Convert.ZZLiveBlock = this.ZZLiveBlock;
			_Convert.Trans = this.Trans;

			_DataPermission.ZZLiveBlock = this.ZZLiveBlock;
			_DataPermission.Trans = this.Trans;
			_DataPermission.TABLE_NAME = "ZNCFGTBM";
			_DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
			_DocsPermission.Trans = this.Trans;

			_Setting.ZZLOGON_ID = this.ZZLOGON_ID;
			_Setting.Trans = this.Trans;
		}

		/// <summary>
		/// Trims the two key fields in place, so LOGON_ID and VART_CODE must be non-null on entry.
		/// Missing required fields are collected as DataMiss exceptions, so one call reports every
		/// gap at once. A value that does not match its type code is instead thrown at once, with
		/// no further checks.
		/// </summary>
		public UID02210EE Verify(UID02210EE _Entity)
		{
			_Entity.LOGON_ID = _Entity.LOGON_ID.Trim();
			_Entity.VART_CODE = _Entity.VART_CODE.Trim();

			if (Util.IsNullOrEmpty(_Entity.VART_CODE))
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.VART_NAME01))
			{
				_Entity.Exceptions.Add(new LogisticException("VART_NAME01", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.VART_TP_CODE))
			{
				_Entity.Exceptions.Add(new LogisticException("VART_TP_CODE", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.VART_VALUE))
			{
				_Entity.Exceptions.Add(new LogisticException("VART_VALUE", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.ACTIVE_BIT))
			{
				_Entity.Exceptions.Add(new LogisticException("ACTIVE_BIT", "DataMiss", ""));
			}

			// Only type codes D, L and N are checked; any other code accepts any value. For L the
			// value is upper-cased on the entity before the test, so "true" is stored and tested
			// as "TRUE".
			if (_Entity.VART_TP_CODE == "D" && ZZGeneral.IsDateTime(_Entity.VART_VALUE) == false)
			{
				throw new LogisticException("VART_TP_CODE", "INVALID", "DateTime");
			}

			if (_Entity.VART_TP_CODE == "L")
			{
				_Entity.VART_VALUE = _Entity.VART_VALUE.ToUpper();

				if (ZZGeneral.IsBoolean(_Entity.VART_VALUE) == false)
				{
					throw new LogisticException("VART_TP_CODE", "INVALID", "Boolean");
				}
			}
			else if (_Entity.VART_TP_CODE == "N" && ZZGeneral.IsNumeric(_Entity.VART_VALUE) == false)
			{
				throw new LogisticException("VART_TP_CODE", "INVALID", "Numeric");
			}

			return _Entity;
		}

		/// <summary>
		/// Runs the single-entity Verify on each item in order. That method returns the same
		/// instance it was given, so the result list holds the caller's objects. A type exception
		/// thrown by one item stops the loop.
		/// </summary>
		public List<UID02210EE> Verify(List<UID02210EE> _Entitys)
		{
			List<UID02210EE> objEntitys = new List<UID02210EE>();

			foreach (UID02210EE objEntity in _Entitys)
			{
				objEntitys.Add(Verify(objEntity));
			}

			return objEntitys;
		}

		/// <summary>
		/// Each of the five editable fields is passed through objDefault.getDefault with its own
		/// column name and current value; the key LOGON_ID is not defaulted.
		/// </summary>
		public UID02210EE Default(UID02210EE _Entity)
		{
			_Entity.VART_CODE = objDefault.getDefault("VART_CODE", _Entity.VART_CODE);
			_Entity.VART_NAME01 = objDefault.getDefault("VART_NAME01", _Entity.VART_NAME01);
			_Entity.VART_TP_CODE = objDefault.getDefault("VART_TP_CODE", _Entity.VART_TP_CODE);
			_Entity.VART_VALUE = objDefault.getDefault("VART_VALUE", _Entity.VART_VALUE);
			_Entity.ACTIVE_BIT = objDefault.getDefault("ACTIVE_BIT", _Entity.ACTIVE_BIT);

			return _Entity;
		}

		public List<UID02210EE> Default(List<UID02210EE> _Entitys)
		{
			List<UID02210EE> objEntitys = new List<UID02210EE>();

			foreach (UID02210EE objEntity in _Entitys)
			{
				objEntitys.Add(Default(objEntity));
			}

			return objEntitys;
		}

		/// <summary>
		/// Builds the stored query QID02210E, adds up to three caller-supplied where clauses, and
		/// streams the rows into a Wxf grid whose columns are declared from the query's attribute
		/// mappings. Each grid row also gets PK_DATA, which identifies that row by its primary-key
		/// columns.
		/// </summary>
		public UID02210EE Search(XEventArgs objEventArgs, UID02210EE _Entity)
		{
			if (_DocsPermission.AccessRight("UID02210E", this.ZZLOGON_ID, "ACCESS") == false)
			{
				_Entity.Exceptions.Add(new LogisticException("UID02210E", "NotAccessRight", ""));
				return _Entity;
			}

			ZZSQLStatement objSql = new ZZSQLStatement();
			objSql.Trans = this.Trans;
			objSql.UID_CODE = "UID02210E";
			objSql.ZZLiveBlock = this.ZZLiveBlock;
			// Restrict asks the statement for one row beyond the caller's Top; the reader below
			// has its own Top of 10.
			objSql.Restrict = objEventArgs.Top + 1;
			objSql.Process("QID02210E");
			ZZQLite objZZQLite = objSql.oZZQLite;
			// Each pair comes from event data entries T1/V1, T2/V2 and T3/V3, and all three are
			// always passed to AddXWhereClause.
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			objZZQLite.Make();

			QueryRows oQueryRows = new QueryRows(Trans);
			oQueryRows.CommandText = objZZQLite.SQLStatement;
 			oQueryRows.Top = 10;
			oQueryRows.Open();

			Wxf objWxf = new Wxf();
			objWxf.XDeclareStart();
			foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
			{
				objWxf.XDeclare(objAttributeMapping);
			}
			objWxf.XDeclareFinal();

			ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
			objZZCOLUMN.Trans = Trans;

			while (!oQueryRows.EOF)
			{
				string strPK = "";

				objWxf.AddNew();

				// Values are read by position, so i must advance in step with AttributeMappings;
				// this only works while the mapping order matches the column order of the
				// generated SELECT.
				int i = 0;
				foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
				{
					object TableValue = oQueryRows[i];
					objWxf[objAttributeMapping.Name] = TableValue;

					// Column metadata is looked up for every column before PK_COLUMN_BIT is read,
					// so the flag reflects the current column.
					objZZCOLUMN.getDefault(objAttributeMapping.TableName, objAttributeMapping.ColumnName);
					if (objZZCOLUMN.PK_COLUMN_BIT)
					{
						if (strPK != "") strPK += "|";
						// Each key column becomes Base64 of "name=value", and these are joined
						// with "|". For example, key columns LOGON_ID=ADMIN and VART_CODE=X give
						// Base64("LOGON_ID=ADMIN")|Base64("VART_CODE=X").
						strPK += ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + TableValue);
					}
					i++;
				}

				objWxf.PK_DATA = strPK;
				objWxf.Update();

				oQueryRows.MoveNext();
			}
			oQueryRows.Close();

			_Entity.Wxf = objWxf;

			return _Entity;
		}

		/// <summary>
		/// Moves through rows ordered by VART_CODE according to UDEF_CODE and copies the first row
		/// found onto the entity. Top limits the rows fetched, but only the first is used. The
		/// ZZOrderByAsc setting, which defaults to "YES", decides whether "forward" means
		/// ascending.
		/// </summary>
		public UID02210EE Retrieves(XEventArgs objEventArgs, UID02210EE _Entity)
		{
			if (_DocsPermission.AccessRight("UID02210E", this.ZZLOGON_ID, "ACCESS") == false)
			{
				_Entity.Exceptions.Add(new LogisticException("UID02210E", "NotAccessRight", ""));
				return _Entity;
			}
			List<UID02210EE> objUID02210Es = new List<UID02210EE>();

			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCFGTBMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();

			bool IS_ASC = _Setting.getBoolean("ZZOrderByAsc", "YES");

			switch (objEventArgs.UDEF_CODE)
			{
				case "FIRST":
					objRetrieveEntity.OrderBy("VART_CODE", IS_ASC);

					break;
				// Reversing the sort makes the first row returned the last in normal order.
				case "LAST":
					objRetrieveEntity.OrderBy("VART_CODE", !IS_ASC);

					break;
				// The anchor is P_DATA when it is non-empty, otherwise VART_CODE. A strict
				// comparison plus a forward sort makes the first row the immediate successor. For
				// example, with codes A, B and C in ascending mode and anchor B, the result is C.
				case "NEXT":
					if (_Entity.P_DATA == "")
					{
						if (IS_ASC)
						{
							objCondition.GreaterThan("VART_CODE", _Entity.VART_CODE);
						}
						else
						{
							objCondition.LessThan("VART_CODE", _Entity.VART_CODE);
						}
					}
					else
					{
						if (IS_ASC)
						{
							objCondition.GreaterThan("VART_CODE", _Entity.P_DATA);
						}
						else
						{
							objCondition.LessThan("VART_CODE", _Entity.P_DATA);
						}
					}

					objRetrieveEntity.OrderBy("VART_CODE", IS_ASC);

					break;
				// PREV always anchors on VART_CODE, never on P_DATA. It selects rows strictly
				// before the anchor and sorts backwards, so the first row is the nearest
				// predecessor: with A, B and C, ascending, anchor B, the result is A.
				case "PREV":
					if (IS_ASC)
					{
						objCondition.LessThan("VART_CODE", _Entity.VART_CODE);

						objRetrieveEntity.OrderBy("VART_CODE", !IS_ASC);
					}
					else
					{
						objCondition.GreaterThan("VART_CODE", _Entity.VART_CODE);

						objRetrieveEntity.OrderBy("VART_CODE", !IS_ASC);
					}

					break;
				case "CANCEL":
					objRetrieveEntity.OrderBy("VART_CODE", IS_ASC);

					break;
				case "LOOKUP":
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

					string LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string LOOKUP_DATA       = objEventArgs.Data["LOOKUP_DATA"];

					// The appended ";" means Split always yields a trailing empty element, so
					// "A;B" becomes ["A","B",""]. That empty name also goes through Expression.
					LOOKUP_COLUMN_NAME += ";";
					string[] LOOKUP_COLUMN_NAMEs = LOOKUP_COLUMN_NAME.Split(';');
					for (int j = 0; j < LOOKUP_COLUMN_NAMEs.Length; j++)
					{
						LOOKUP_COLUMN_NAME = LOOKUP_COLUMN_NAMEs[j];
						// When the event data holds more than one entry, each column gets its own
						// nested condition from NewCondition. Otherwise every expression is added
						// directly to the main condition.
						if (objEventArgs.Data.Count > 1)
						{
							Condition objCondition2;
							objCondition2 = objCondition.NewCondition();
							objCondition2.Expression(LOOKUP_COLUMN_NAME, LOOKUP_DATA);
						}
						else
						{
							objCondition.Expression(LOOKUP_COLUMN_NAME, LOOKUP_DATA);
						}
					}
					objRetrieveEntity.OrderBy("VART_CODE", IS_ASC);

					break;
				// Without a VART_CODE, no key filter is added and the first row in sort order is
				// returned.
				case "ACTIVETAB":
					if (_Entity.VART_CODE != "")
					{
						objCondition.Equals("VART_CODE", _Entity.VART_CODE);
					}

					objRetrieveEntity.OrderBy("VART_CODE", IS_ASC);

					break;
				// Any other UDEF_CODE filters on whichever of LOGON_ID and VART_CODE are
				// non-empty.
				default:
					if (_Entity.LOGON_ID != "")
					{
						objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
					}
					if (_Entity.VART_CODE != "")
					{
						objCondition.Equals("VART_CODE", _Entity.VART_CODE);
					}

					objRetrieveEntity.OrderBy("VART_CODE", IS_ASC);

					break;
			}

			// These filters apply to every mode: the session's logon id when it is set, the
			// data-permission conditions, and the entity's own LOGON_ID when it is non-empty.
			if (!string.IsNullOrEmpty(ZZLOGON_ID)) objCondition.Equals("LOGON_ID", this.ZZLOGON_ID);
			_DataPermission.AccessCondition(objCondition);

			if (Util.IsNullOrEmpty(_Entity.LOGON_ID) == false)
			{
				objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
			}

			List<ZNCFGTBMEntity> objZNCFGTBMEntitys = Trans.RetrieveEntitys<ZNCFGTBMEntity>(objRetrieveEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...["+objZNCFGTBMEntitys.Count);

			// An empty result is reported per mode: NEXT gives DataEOF, PREV gives DataBOF, and
			// FIRST or LAST give DataBlank, each returning at once.
			if (objZNCFGTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataEOF", "DataEOF"));
				return _Entity;
			}
			if (objZNCFGTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataBOF", "DataBOF"));
				return _Entity;
			}
			if (objZNCFGTBMEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataBlank", "DataBlank"));
				return _Entity;
			}
			// An empty LOOKUP or ACTIVETAB leaves the entity untouched. An empty CANCEL still
			// marks it Verified, and any other mode returns it unchanged with no exception.
			if (objZNCFGTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
			{
			}
			else if (objZNCFGTBMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
			{
			}
			else if (objZNCFGTBMEntitys.Count == 0)
			{
				if (objEventArgs.UDEF_CODE == "CANCEL")
				{
					_Entity.DATA_STATUS_CODE = "Verified";
				}
			}
			else
			{
				ZNCFGTBMEntity objZNCFGTBMEntity = objZNCFGTBMEntitys[0];
				
				// This switches ZZTrace.IXLELIN_DEBUG_LOG on whenever a row is found; nothing here
				// turns it off again.
				ZZTrace.IXLELIN_DEBUG_LOG = true;

				_Entity.LOGON_ID = objZNCFGTBMEntity.LOGON_ID;
				_Entity.VART_CODE = objZNCFGTBMEntity.VART_CODE;
				_Entity.VART_NAME01 = objZNCFGTBMEntity.VART_NAME01;
				_Entity.VART_TP_CODE = objZNCFGTBMEntity.VART_TP_CODE;
				_Entity.VART_VALUE = objZNCFGTBMEntity.VART_VALUE;
				_Entity.ACTIVE_BIT = objZNCFGTBMEntity.ACTIVE_BIT;
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(objZNCFGTBMEntity.ZADD_DATE);
				_Entity.UZADD_USER = objZNCFGTBMEntity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objZNCFGTBMEntity.ZCHG_DATE);
				_Entity.UZCHG_USER = objZNCFGTBMEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = objZNCFGTBMEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = objZNCFGTBMEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = objZNCFGTBMEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = objZNCFGTBMEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = objZNCFGTBMEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = objZNCFGTBMEntity.ZSECURITY_CODE6;

				_Entity.DATA_STATUS_CODE = "Verified";
			}

			return _Entity;
		}

		/// <summary>
		/// Requires the ADDNEW right, then runs Verify. It rejects the add when a row with the same
		/// LOGON_ID and VART_CODE already exists, then stamps audit and security fields and saves
		/// the new row.
		/// </summary>
		public UID02210EE AddNew(UID02210EE _Entity)
		{
			if (_DocsPermission.AccessRight("UID02210E", this.ZZLOGON_ID, "ADDNEW") == false)
			{
				_Entity.Exceptions.Add(new LogisticException("UID02210E", "NotAddnewRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify(_Entity);

			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			ZNCFGTBMEntity objZNCFGTBMEntity;
			objZNCFGTBMEntity = new ZNCFGTBMEntity();

			ZZHDKeyLib hDKeyLib = new ZZHDKeyLib();
			hDKeyLib.Trans = Trans;

			objZNCFGTBMEntity.LOGON_ID = _Entity.LOGON_ID;
			objZNCFGTBMEntity.VART_CODE = _Entity.VART_CODE;
			// The lookup uses only the two key fields just set on the new entity; Verified coming
			// back true is taken to mean the row already exists.
			Trans.RetrieveEntity(objZNCFGTBMEntity);
			if (objZNCFGTBMEntity.Verified == true)
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataExist", _Entity.VART_CODE));
				return _Entity;
			}

			objZNCFGTBMEntity.ZADD_DATE = DateTime.Now;
			objZNCFGTBMEntity.ZADD_USER = this.ZZLOGON_ID;

			// DataAccessRight runs again here before ACCESS_AUTH is read, so the new row's six
			// security codes and SECURITY_RIGHT come from a fresh permission check on ZNCFGTBM.
			_DataPermission.TABLE_NAME = "ZNCFGTBM";
			_DataPermission.DataAccessRight();
			objZNCFGTBMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objZNCFGTBMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objZNCFGTBMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objZNCFGTBMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objZNCFGTBMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objZNCFGTBMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objZNCFGTBMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			_Entity.UZADD_DATE = _Convert.ToDateTimeString(objZNCFGTBMEntity.ZADD_DATE);
			_Entity.UZADD_USER = objZNCFGTBMEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objZNCFGTBMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objZNCFGTBMEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = objZNCFGTBMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objZNCFGTBMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objZNCFGTBMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objZNCFGTBMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objZNCFGTBMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objZNCFGTBMEntity.ZSECURITY_CODE6;

			// The settings instance for the entity's database is cleared before the type checks
			// below, so it is cleared even when one of them throws.
			XSetting cSetting = XSetting.getInstance(_Entity.DbName);
			cSetting.Clear();
			
			// These are the same type checks Verify ran, repeated on the values about to be
			// stored.
			if (_Entity.VART_TP_CODE == "D" && ZZGeneral.IsDateTime(_Entity.VART_VALUE) == false)
			{
				throw new LogisticException("VART_TP_CODE", "INVALID", "DateTime");
			}

			if (_Entity.VART_TP_CODE == "L")
			{
				_Entity.VART_VALUE = _Entity.VART_VALUE.ToUpper();

				if (ZZGeneral.IsBoolean(_Entity.VART_VALUE) == false)
				{
					throw new LogisticException("VART_TP_CODE", "INVALID", "Boolean");
				}
			}
			else if (_Entity.VART_TP_CODE == "N" && ZZGeneral.IsNumeric(_Entity.VART_VALUE) == false)
			{
				throw new LogisticException("VART_TP_CODE", "INVALID", "Numeric");
			}

			objZNCFGTBMEntity.LOGON_ID = _Entity.LOGON_ID;
			objZNCFGTBMEntity.VART_CODE = _Entity.VART_CODE;
			objZNCFGTBMEntity.VART_NAME01 = _Entity.VART_NAME01;
			objZNCFGTBMEntity.VART_TP_CODE = _Entity.VART_TP_CODE;
			objZNCFGTBMEntity.VART_VALUE = _Entity.VART_VALUE;
			objZNCFGTBMEntity.ACTIVE_BIT = _Entity.ACTIVE_BIT;
			
			Trans.SaveChanges(objZNCFGTBMEntity);

			_Entity.DATA_STATUS_CODE = "Verified";

			return _Entity;
		}

		/// <summary>
		/// Requires the UPDATE right and non-empty key fields, then runs Verify. It loads the
		/// stored row under the key, session and update-permission conditions, overwrites the
		/// editable fields, saves, and copies the audit and security fields back to the entity.
		/// </summary>
		public UID02210EE Update(UID02210EE _Entity)
		{
			if (_DocsPermission.AccessRight("UID02210E", this.ZZLOGON_ID, "UPDATE") == false)
			{
				_Entity.Exceptions.Add(new LogisticException("UID02210E", "NotUpdateRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "UPDATE";

			if (_Entity.LOGON_ID == "")
			{
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss", ""));
			}

			if (_Entity.VART_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataMiss", ""));
			}

			_Entity = Verify(_Entity);

			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			// Both key fields must match, and the session logon id is added when set.
			// UpdateCondition can narrow the match further, so a row the user may not change comes
			// back as DataNotFd.
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCFGTBMEntity));

			objCondition = objRetrieveEntity.NewCondition();

			objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
			objCondition.Equals("VART_CODE", _Entity.VART_CODE);
			if (!string.IsNullOrEmpty(ZZLOGON_ID)) objCondition.Equals("LOGON_ID", this.ZZLOGON_ID);			
			_DataPermission.UpdateCondition(objCondition);

			EntityObject objEntity;
			objEntity = Trans.RetrieveEntity(objRetrieveEntity);

			if (objEntity != null)
			{
				ZNCFGTBMEntity objZNCFGTBMEntity = (ZNCFGTBMEntity)objEntity;

				if (objZNCFGTBMEntity.Verified == true)
				{
					// Only the change stamp is set here; the ZADD fields and security codes keep
					// their stored values and are returned to the caller after the save.
					objZNCFGTBMEntity.ZCHG_DATE = DateTime.Now;
					objZNCFGTBMEntity.ZCHG_USER = this.ZZLOGON_ID;
					
					XSetting cSetting = XSetting.getInstance(_Entity.DbName);
					cSetting.Clear();

					if (_Entity.VART_TP_CODE == "D" && ZZGeneral.IsDateTime(_Entity.VART_VALUE) == false)
					{
						throw new LogisticException("VART_TP_CODE", "INVALID", "DateTime");
					}

					if (_Entity.VART_TP_CODE == "L")
					{
						_Entity.VART_VALUE = _Entity.VART_VALUE.ToUpper();

						if (ZZGeneral.IsBoolean(_Entity.VART_VALUE) == false)
						{
							throw new LogisticException("VART_TP_CODE", "INVALID", "Boolean");
						}
					}
					else if (_Entity.VART_TP_CODE == "N" && ZZGeneral.IsNumeric(_Entity.VART_VALUE) == false)
					{
						throw new LogisticException("VART_TP_CODE", "INVALID", "Numeric");
					}

					objZNCFGTBMEntity.LOGON_ID = _Entity.LOGON_ID;
					objZNCFGTBMEntity.VART_CODE = _Entity.VART_CODE;
					objZNCFGTBMEntity.VART_NAME01 = _Entity.VART_NAME01;
					objZNCFGTBMEntity.VART_TP_CODE = _Entity.VART_TP_CODE;
					objZNCFGTBMEntity.VART_VALUE = _Entity.VART_VALUE;
					objZNCFGTBMEntity.ACTIVE_BIT = _Entity.ACTIVE_BIT;

					Trans.SaveChanges(objZNCFGTBMEntity);
					
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(objZNCFGTBMEntity.ZADD_DATE);
					_Entity.UZADD_USER = objZNCFGTBMEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objZNCFGTBMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = objZNCFGTBMEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = objZNCFGTBMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = objZNCFGTBMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = objZNCFGTBMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = objZNCFGTBMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = objZNCFGTBMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = objZNCFGTBMEntity.ZSECURITY_CODE6;

					_Entity.DATA_STATUS_CODE = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
			}

			return _Entity;
		}

		/// <summary>
		/// Requires the DELETE right. It stops at the first missing key field, so at most one
		/// DataMiss is reported, and Verify is not called. The row is found under the key, session
		/// and delete-permission conditions before it is removed.
		/// </summary>
		public UID02210EE Delete(UID02210EE _Entity)
		{
			if (_DocsPermission.AccessRight("UID02210E", this.ZZLOGON_ID, "DELETE") == false)
			{
				_Entity.Exceptions.Add(new LogisticException("UID02210E", "NotDeleteRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "DELETE";
			
			if (_Entity.LOGON_ID == "")
			{
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss", ""));
				return _Entity;
			}
			else if (_Entity.VART_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataMiss", ""));
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCFGTBMEntity));

			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);
			objCondition.Equals("VART_CODE", _Entity.VART_CODE);
			if (!string.IsNullOrEmpty(ZZLOGON_ID)) objCondition.Equals("LOGON_ID", this.ZZLOGON_ID);			
			_DataPermission.DeleteCondition(objCondition);

			EntityObject objEntity;
			objEntity = Trans.RetrieveEntity(objRetrieveEntity);

			if (objEntity != null)
			{
				if (objEntity.Verified == true)
				{
					// Settings are cleared only when a matching row was found, just before the
					// delete.
					XSetting cSetting = XSetting.getInstance(_Entity.DbName);
					cSetting.Clear();

					Trans.DeleteEntity(objEntity);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("VART_CODE", "DataNotFd", ""));
			}

			return _Entity;
		}

		/// <summary>
		/// Hook for screen-specific actions; it returns the entity unchanged.
		/// </summary>
		public UID02210EE UserDefine(XEventArgs cMethod, UID02210EE _Entity)
		{
			return _Entity;
		}
	}
}
