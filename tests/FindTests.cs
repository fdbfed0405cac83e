/*
 * Drives the page's ways of finding a record through ZZPage, each test on a fresh database of its
 * own: stepping between records, opening one by key, quick lookup, picking from the grid, paging,
 * access rights, and the model's search called without a page. Most tests start from ZZPage.ABC,
 * whose ADMIN rows are saved as B, A, C, so a FIRST that shows A proves the order comes from the
 * code and not from insertion. Each page step is a full request, and its outcome is read back only
 * from the rendered HTML, so the values, error list and button counts checked are what a browser
 * would get.
 */
using System.Net;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	public class FindTests
	{
		[Fact]
		public void Navigate_FirstNextPrevLast_StopsAtTheEnds()
		{
			ZZPage o = ZZPage.ABC();
			o.Event("RETRIEVE,FIRST", "");
			Assert.Equal("A", o.Code);
			Assert.Equal("Name A", o.Value("Txt_ZNCFGTBM_VART_NAME01"));
			o.Event("RETRIEVE,NEXT", "A");
			Assert.Equal("B", o.Code);
			o.Event("RETRIEVE,NEXT", "B");
			Assert.Equal("C", o.Code);
			// Past the last row NEXT reports DataEOF and keeps C on the form rather than clearing
			// it.
			o.Event("RETRIEVE,NEXT", "C");
			Assert.Equal("VART_CODE DataEOF DataEOF", o.Errors);
			Assert.Equal("C", o.Code);
			// PREV from A hits the start the same way and reports DataBOF.
			o.Event("RETRIEVE,PREV", "A");
			Assert.Equal("VART_CODE DataBOF DataBOF", o.Errors);
			o.Event("RETRIEVE,PREV", "C");
			Assert.Equal("B", o.Code);
			o.Event("RETRIEVE,LAST", "");
			Assert.Equal("C", o.Code);
			Assert.Equal("VIEW", o.Value("ZZVIEW_STATUS_CODE"));
			Assert.Contains(">Edit</button>", o.Html);

			// FIRST for GUEST finds none of ADMIN's rows and reports DataBlank instead.
			o.Open(ZZPage.GUEST + "ZZEventArgs=RETRIEVE,FIRST&ZZEventStatus=VIEW");
			Assert.Equal("VART_CODE DataBlank DataBlank", o.Errors);
		}

		[Fact]
		public void Navigate_OrderComesFromTheSetting()
		{
			ZZPage o = ZZPage.ABC();
			// A ZZOrderByAsc setting of NO for the logon turns the order round, so C comes first
			// and NEXT moves down to B; the expected C also shows FIRST does not land on the
			// setting row itself, although its code sorts above C.
			o.Sql("INSERT INTO ZNCFGTBM (LOGON_ID, VART_CODE, VART_TP_CODE, VART_VALUE, ACTIVE_BIT) VALUES ('ADMIN', 'ZZOrderByAsc', 'L', 'NO', 1)");
			o.Event("RETRIEVE,FIRST", "");
			Assert.Equal("C", o.Code);
			o.Event("RETRIEVE,NEXT", "C");
			Assert.Equal("B", o.Code);
		}

		[Fact]
		public void OpenByKey_AndCancel()
		{
			ZZPage o = ZZPage.ABC();
			// A first open without IsPostBack still loads a record, taken from
			// lnk_ZNCFGTBM_VART_CODE rather than from the Txt_ key fields.
			o.Open("ZZLiveBlock=DEMO&Pnl.UID02210A.XLOGON_ID=ADMIN&ZZEventArgs=RETRIEVE&ZZEventStatus=VIEW&lnk_ZNCFGTBM_VART_CODE=B");
			Assert.Equal("B", o.Code);
			// CANCEL drops the pending UPDATE and the changed value and shows A, not the posted C,
			// back in VIEW status.
			o.Event("RETRIEVE,CANCEL", "C", "ZZVIEW_STATUS_CODE=UPDATE&Txt_ZNCFGTBM_VART_VALUE=changed");
			Assert.Equal("A", o.Code);
			Assert.Equal("VIEW", o.Value("ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void Lookup_AnyColumnOrOneColumn_KeptForTheTab()
		{
			ZZPage o = ZZPage.ABC();
			// The any-column lookup matches Name B, a name, and so finds the single row B.
			o.Event("RETRIEVE,LOOKUP", "", "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=Name+B");
			Assert.Equal("B", o.Code);
			Assert.Equal(1, o.Count(">Pick</button>"));
			Assert.Contains("<td>Name B</td>", o.Html);

			// Switching tab posts back the hidden lookup and column values the page rendered,
			// URL-encoded because the lookup text holds a space; the page then refills the lookup
			// box and keeps the grid filtered to the one row.
			o.Event("RETRIEVE,ACTIVETAB", "B", "Pnl.UID02210E.lookup=" + WebUtility.UrlEncode(o.Value("Pnl.UID02210E.lookup")) + "&Pnl.UID02210E.column=" + o.Value("Pnl.UID02210E.column"));
			Assert.Equal("Name B", o.Value("Txt_Quick_Lookup"));
			Assert.Equal(1, o.Count(">Pick</button>"));
			Assert.Equal("B", o.Code);

			// With no column chosen the text C still gives row C alone, the only row holding a C
			// in any column.
			o.Event("RETRIEVE,LOOKUP", "", "Txt_Quick_Field=&Txt_Quick_Lookup=C");
			Assert.Equal("C", o.Code);
			o.Event("RETRIEVE,ACTIVETAB", "C", "Pnl.UID02210E.lookup=C&Pnl.UID02210E.column=" + o.Value("Pnl.UID02210E.column"));
			Assert.Equal(1, o.Count(">Pick</button>"));

			// Saves, under a blank logon, a ZZLOOKUP_ANY_COLUMN setting of NO; the empty error
			// list shows a blank LOGON_ID is accepted, and ADMIN's page then follows the setting.
			o.Add("", "ZZLOOKUP_ANY_COLUMN", "Any column lookup", "L", "NO");
			Assert.Equal("", o.Errors);
			o.Open(ZZPage.ADMIN);
			// With the setting, the column list opens with Logon ID and offers five ZNCFGTBM
			// columns; the dot is escaped because Count takes a regular expression.
			Assert.Contains("<select id=\"Txt_Quick_Field\" name=\"Txt_Quick_Field\"><option value=\"ZNCFGTBM.LOGON_ID\">Logon ID</option>", o.Html);
			Assert.Equal(5, o.Count("<option value=\"ZNCFGTBM\\."));
			o.Event("RETRIEVE,LOOKUP", "", "Txt_Quick_Field=ZNCFGTBM.VART_NAME01&Txt_Quick_Lookup=Name+C");
			Assert.Equal("C", o.Code);
			Assert.Equal(1, o.Count(">Pick</button>"));
			// A column lookup checks only that column: valA is a value, not a name, so nothing is
			// found, the form's code is blank and the grid is empty.
			o.Event("RETRIEVE,LOOKUP", "", "Txt_Quick_Field=ZNCFGTBM.VART_NAME01&Txt_Quick_Lookup=valA");
			Assert.Equal("", o.Code);
			Assert.Equal(0, o.Count(">Pick</button>"));
		}

		[Fact]
		public void Pick_ShowsTheRowAndMarksIt()
		{
			ZZPage o = ZZPage.ABC();
			o.Open(ZZPage.ADMIN);
			// Takes B's row key out of its Pick button: the onclick arguments are HTML-encoded,
			// each quote as &#39;, so the key is the text up to the next ampersand.
			string cPK = Regex.Match(o.Html, "PICKUP&#39;,&#39;VIEW&#39;,&#39;([^&]+)&#39;[^<]*</button></td><td>ADMIN</td><td>B</td>").Groups[1].Value;
			// The key travels in ZZEventOpts while the posted code is blank, so the row shown can
			// only come from the key.
			o.Event("RETRIEVE,PICKUP", "", "ZZEventOpts=" + cPK);
			Assert.Equal("B", o.Code);
			// The picked row is marked with the ZZPointer class.
			Assert.Contains("<tr class=\"ZZPointer\"><td><button type=\"button\" onclick=\"ZZEvent(&#39;RETRIEVE,PICKUP&#39;,&#39;VIEW&#39;,&#39;" + cPK, o.Html);
		}

		[Fact]
		public void Grid_ListsPagesOfFifteen()
		{
			ZZPage o = new ZZPage();
			// Twenty rows, V99 down to V80: one full page of fifteen and five more.
			for (int i = 1; i <= 20; i++) o.Sql("INSERT INTO ZNCFGTBM (LOGON_ID, VART_CODE, VART_NAME01) VALUES ('ADMIN', @p0, 'Name')", "V" + (100 - i));
			o.Open(ZZPage.ADMIN);
			Assert.Equal(15, o.Count(">Pick</button>"));
			Assert.Contains(">Next page</button>", o.Html);
			string cFirst = o.Html;
			// Each code cell on page two must be absent from page one, so the pages do not
			// overlap.
			o.Open(ZZPage.ADMIN + "Wxf_PAGE=2");
			Assert.Equal(5, o.Count(">Pick</button>"));
			foreach (Match objRow in Regex.Matches(o.Html, "<td>V\\d+</td>")) Assert.DoesNotContain(objRow.Value, cFirst);
			Assert.DoesNotContain(">Next page</button>", o.Html);
		}

		[Fact]
		public void Rights_NoLiveBlockIsRefused_OtherSecurityCodeIsNeverReached()
		{
			ZZPage o = ZZPage.ABC();
			// Without ZZLiveBlock, or with an unknown one, the page refuses with NotAccessRight
			// and loads no record.
			o.Open("Pnl.UID02210A.XLOGON_ID=ADMIN&ZZEventArgs=RETRIEVE,FIRST&ZZEventStatus=VIEW");
			Assert.Equal("UID02210E NotAccessRight", o.Errors);
			Assert.Equal("", o.Code);
			o.Open("ZZLiveBlock=NOBODY&Pnl.UID02210A.XLOGON_ID=ADMIN&ZZEventArgs=RETRIEVE,FIRST&ZZEventStatus=VIEW");
			Assert.Equal("UID02210E NotAccessRight", o.Errors);

			// AA sorts between A and B but carries security code BR, not the HQ stamped on rows
			// the page saves; NEXT and PREV step over it, and even a direct RETRIEVE of AA does
			// not show its name.
			o.Sql("INSERT INTO ZNCFGTBM (LOGON_ID, VART_CODE, VART_NAME01, ZSECURITY_CODE1) VALUES ('ADMIN', 'AA', 'Branch', 'BR')");
			o.Event("RETRIEVE,NEXT", "A");
			Assert.Equal("B", o.Code);
			o.Event("RETRIEVE,PREV", "B");
			Assert.Equal("A", o.Code);
			o.Event("RETRIEVE", "AA");
			Assert.NotEqual("Branch", o.Value("Txt_ZNCFGTBM_VART_NAME01"));
		}

		[Fact]
		public void ModelSearch_ReturnsAtMostTenRowsWithTheirKeys()
		{
			ZZPage o = ZZPage.ABC();
			// Twelve rows V10 to V21 all contain V, so the second search returning ten shows a cap
			// on the result.
			for (int i = 10; i < 22; i++) o.Sql("INSERT INTO ZNCFGTBM (LOGON_ID, VART_CODE) VALUES ('ADMIN', @p0)", "V" + i);
			UID02210EM objModel = new UID02210EM();
			objModel.Trans = new StreamContext(o.DbName);
			objModel.Trans.Writeable = true;
			objModel.ZZLOGON_ID = "ADMIN";
			// The model runs without a page: it gets its own connection and logon before
			// Initialize, and the test closes the connection at the end.
			objModel.Initialize();
			XEventArgs objArgs = new XEventArgs();
			// T1 names the column and V1 the text; only B's code holds a B, so one row comes back.
			objArgs.Data["T1"] = "ZNCFGTBM.VART_CODE";
			objArgs.Data["V1"] = "B";
			Wxf objWxf = objModel.Search(objArgs, new UID02210EE()).Wxf;
			Assert.Single(objWxf.Rows);
			// PK_DATA carries the row's key base64-encoded; Spliter with DecodeBase64 set splits
			// it into named parts.
			Spliter q = new Spliter(objWxf.Rows[0]["PK_DATA"]);
			q.DecodeBase64 = true;
			q.Split();
			Assert.Equal("ADMIN", q["LOGON_ID"]);
			Assert.Equal("B", q["VART_CODE"]);

			objArgs.Data["V1"] = "V";
			Assert.Equal(10, objModel.Search(objArgs, new UID02210EE()).Wxf.Rows.Count);
			objModel.Trans.Close();
		}
	}
}
