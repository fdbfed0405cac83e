/*
 * Checks adding, editing, deleting and a user-defined event through the page, each a post of the
 * whole form with ZZEventArgs naming the action and ZZEventStatus the status to take on success.
 * Outcomes are read twice: from the rendered HTML through ZZPage, and for saves and deletes from
 * the ZNCFGTBM table itself, so a stored value, stamp or removed row is checked where it lands.
 * Failed saves must leave the table unchanged and the form in its editing status with the posted
 * entry kept.
 */
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	public class MaintainTests
	{
		[Fact]
		public void New_StartsEmptyWithDefaults_AllEditable()
		{
			ZZPage o = ZZPage.ABC();
			// DEFAULT with ZZEventStatus ADDNEW opens an empty form in ADDNEW, with the type
			// preset to Character and Active ticked.
			o.Open(ZZPage.ADMIN + "ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW&ZZVIEW_STATUS_CODE=VIEW");
			Assert.Equal("ADDNEW", o.Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("", o.Code);
			Assert.Contains("<option value=\"C\" selected>Character</option><option value=\"D\">", o.Html);
			Assert.Contains("name=\"Txt_ZNCFGTBM_ACTIVE_BIT\" value=\"True\" checked>", o.Html);
			Assert.False(o.ReadOnly("Txt_ZNCFGTBM_VART_CODE") || o.ReadOnly("Txt_ZNCFGTBM_VART_NAME01") || o.ReadOnly("Txt_ZNCFGTBM_VART_VALUE"));
			Assert.Contains(">Save</button>", o.Html);
			Assert.Contains(">Cancel</button>", o.Html);
			// Record navigation is hidden while a new record is entered.
			Assert.DoesNotContain(">First</button>", o.Html);
		}

		[Fact]
		public void SaveNew_StoresEveryValueWithStamps()
		{
			ZZPage o = new ZZPage();
			// Only logon, code, name, type, value and Active are posted; the add user, the
			// security code HQ, the right 50 and the add date are filled in on save.
			o.Add("ADMIN", "PAGE_SIZE", "Page size", "N", "20");
			Assert.Equal("", o.Errors);
			VContexts r = o.Rows("SELECT * FROM ZNCFGTBM")[0];
			Assert.Equal("ADMIN|PAGE_SIZE|Page size|N|20|1|ADMIN|HQ|50", string.Join("|", r["LOGON_ID"], r["VART_CODE"], r["VART_NAME01"], r["VART_TP_CODE"],
				r["VART_VALUE"], r["ACTIVE_BIT"], r["ZADD_USER"], r["ZSECURITY_CODE1"], r["ZSECURITY_RIGHT"]));
			Assert.NotEqual("", r["ZADD_DATE"]);
			Assert.Equal("VIEW", o.Value("ZZVIEW_STATUS_CODE"));
			Assert.Contains(">Edit</button>", o.Html);
			Assert.Contains(">Delete</button>", o.Html);
			// The stamps show as read-only cells whose ids carry a U after the table name.
			Assert.Contains("id=\"Txt_ZNCFGTBM_UZADD_USER\">ADMIN</td>", o.Html);
			Assert.Contains("id=\"Txt_ZNCFGTBM_USECURITY_CODE1\">HQ</td>", o.Html);

			// A logical value is stored upper-cased: yes becomes YES.
			o.Add("ADMIN", "FLAG", "Flag", "L", "yes");
			Assert.Equal("YES", o.Rows("SELECT VART_VALUE FROM ZNCFGTBM WHERE VART_CODE = 'FLAG'")[0]["VART_VALUE"]);
		}

		[Fact]
		public void SaveNew_Errors_KeepTheEntryAndSaveNothing()
		{
			ZZPage o = new ZZPage();
			// Blank code, name and value each report DataMiss, in that order, joined by '|'.
			o.Add("ADMIN", "", "", "C", "");
			Assert.Equal("VART_CODE DataMiss|VART_NAME01 DataMiss|VART_VALUE DataMiss", o.Errors);
			Assert.Equal("ADDNEW", o.Value("ZZVIEW_STATUS_CODE"));
			// A value that does not fit its type is reported against VART_TP_CODE, and the form
			// stays in ADDNEW with the entry kept.
			o.Add("ADMIN", "PAGE_SIZE", "Page size", "N", "abc");
			Assert.Equal("VART_TP_CODE INVALID Numeric", o.Errors);
			Assert.Equal("ADDNEW", o.Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("abc", o.Value("Txt_ZNCFGTBM_VART_VALUE"));
			// An impossible month and day fail the date check the same way; none of the three
			// attempts wrote a row.
			o.Add("ADMIN", "START", "Start", "D", "2026-13-45");
			Assert.Equal("VART_TP_CODE INVALID DateTime", o.Errors);
			Assert.Empty(o.Rows("SELECT * FROM ZNCFGTBM"));

			// A second PAGE_SIZE for the same logon is refused as DataExist, naming the code.
			o.Add("ADMIN", "PAGE_SIZE", "Page size", "N", "20");
			o.Add("ADMIN", "PAGE_SIZE", "Page size", "N", "30");
			Assert.Equal("VART_CODE DataExist PAGE_SIZE", o.Errors);
			// GUEST may not add, so only the first PAGE_SIZE remains.
			o.Add("GUEST", "PAGE_SIZE", "Page size", "N", "20", ZZPage.GUEST);
			Assert.Equal("UID02210E NotAddnewRight", o.Errors);
			Assert.Single(o.Rows("SELECT * FROM ZNCFGTBM"));
		}

		[Fact]
		public void EditAndSave_ChangesValueWithStamps_OrReportsWhy()
		{
			ZZPage o = new ZZPage();
			o.Add("ADMIN", "PAGE_SIZE", "Page size", "N", "20");
			// RETRIEVE with status UPDATE opens the record for editing: the key code turns
			// read-only and the other type choices are disabled, while the value stays editable.
			o.Event("RETRIEVE", "PAGE_SIZE", "", "UPDATE");
			Assert.Equal("UPDATE", o.Value("ZZVIEW_STATUS_CODE"));
			Assert.True(o.ReadOnly("Txt_ZNCFGTBM_VART_CODE"));
			Assert.Contains("<option value=\"C\" disabled>", o.Html);
			Assert.False(o.ReadOnly("Txt_ZNCFGTBM_VART_VALUE"));

			string cUpdate = "ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE";
			o.Open(ZZPage.ADMIN + cUpdate + ZZPage.Fields("ADMIN", "PAGE_SIZE", "Page size", "N", "x"));
			Assert.Equal("VART_TP_CODE INVALID Numeric", o.Errors);
			Assert.Equal("UPDATE", o.Value("ZZVIEW_STATUS_CODE"));
			// Leaving out the Active field, as an unticked checkbox does, stores 0.
			o.Open(ZZPage.ADMIN + cUpdate + ZZPage.Fields("ADMIN", "PAGE_SIZE", "Rows a page", "N", "30").Replace("&Txt_ZNCFGTBM_ACTIVE_BIT=True", ""));
			Assert.Equal("", o.Errors);
			Assert.Equal("VIEW", o.Value("ZZVIEW_STATUS_CODE"));
			VContexts r = o.Rows("SELECT * FROM ZNCFGTBM")[0];
			Assert.Equal("30|0|ADMIN|Rows a page|N", string.Join("|", r["VART_VALUE"], r["ACTIVE_BIT"], r["ZCHG_USER"], r["VART_NAME01"], r["VART_TP_CODE"]));
			Assert.NotEqual("", r["ZCHG_DATE"]);
			Assert.Contains("id=\"Txt_ZNCFGTBM_UZCHG_USER\">ADMIN</td>", o.Html);

			o.Open(ZZPage.GUEST + cUpdate + ZZPage.Fields("ADMIN", "PAGE_SIZE", "Page size", "N", "40"));
			Assert.Equal("UID02210E NotUpdateRight", o.Errors);
			// Once the table is emptied, an update finds no row and reports DataNotFd.
			o.Sql("DELETE FROM ZNCFGTBM");
			o.Open(ZZPage.ADMIN + cUpdate + ZZPage.Fields("ADMIN", "PAGE_SIZE", "Page size", "N", "40"));
			Assert.Equal("VART_CODE DataNotFd", o.Errors);
		}

		[Fact]
		public void Delete_ShowsTheNext_OrReportsWhy()
		{
			ZZPage o = ZZPage.ABC();
			// Deleting A moves the form on to the next code, B.
			o.Event("DELETE", "A");
			Assert.Equal("", o.Errors);
			Assert.Equal("B", o.Code);
			Assert.Empty(o.Rows("SELECT * FROM ZNCFGTBM WHERE VART_CODE = 'A'"));
			// C is last, so the row goes but there is no next record, and DataEOF is reported
			// after a successful delete.
			o.Event("DELETE", "C");
			Assert.Equal("VART_CODE DataEOF DataEOF", o.Errors);
			Assert.Empty(o.Rows("SELECT * FROM ZNCFGTBM WHERE VART_CODE = 'C'"));
			// A second delete of C finds nothing.
			o.Event("DELETE", "C");
			Assert.Equal("VART_CODE DataNotFd", o.Errors);
			// GUEST may not delete; of A, B and C only B is left.
			o.Open(ZZPage.GUEST + "ZZEventArgs=DELETE&ZZEventStatus=VIEW&Txt_ZNCFGTBM_LOGON_ID=ADMIN&Txt_ZNCFGTBM_VART_CODE=B");
			Assert.Equal("UID02210E NotDeleteRight", o.Errors);
			Assert.Single(o.Rows("SELECT * FROM ZNCFGTBM"));
		}

		[Fact]
		public void UserDefinedEvent_KeepsTheRecord_TakesTheEventStatus()
		{
			ZZPage o = ZZPage.ABC();
			// A user-defined event reports no error, keeps the posted record B on the form and
			// takes its status from ZZEventStatus, VIEW, over the posted UPDATE.
			o.Open(ZZPage.ADMIN + "ZZEventArgs=PRINT,LABEL&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE" + ZZPage.Fields("ADMIN", "B", "Name B", "C", "valB"));
			Assert.Equal("", o.Errors);
			Assert.Equal("VIEW", o.Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("B", o.Code);
			Assert.Equal("Name B", o.Value("Txt_ZNCFGTBM_VART_NAME01"));
		}
	}
}
