/*
 * Checks what the page renders before any action: which captions, buttons and security columns
 * appear, which fields are editable in each view status, and how custom fields from ZZCDF are
 * placed and captioned. Rights differ by ZZLiveBlock: ADMIN on the DEMO block sees the security
 * and audit columns, GUEST on its own block does not. Only the HTML returned by ZZPage.Open is
 * read, so a change in markup such as the readonly or disabled attributes breaks these tests.
 */
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	public class PageTests
	{
		[Fact]
		public void OpenPage_ShowsFormToolbarLookupAndGrid_SecurityCaptionsOnlyWithTheRight()
		{
			ZZPage o = new ZZPage();
			o.Add("ADMIN", "A", "Name A", "C", "1");
			// A first open shows the form in VIEW: each compulsory caption ends in " *", and no
			// lbl_ caption key may be left unresolved.
			string c = o.Open("ZZLiveBlock=DEMO&Pnl.UID02210A.XLOGON_ID=ADMIN");
			foreach (string cCaption in new string[] { "Logon ID", "Variable code *", "Variable name *", "Variable type *", "Value *", "Active *" })
			{
				Assert.Contains(">" + cCaption + "</label>", c);
			}
			Assert.DoesNotContain("lbl_", c);
			// In VIEW every type option is disabled and text fields are read-only; HTML's readonly
			// does not hold a checkbox, so Active's click is cancelled instead.
			Assert.Contains("<option value=\"C\" disabled>Character</option><option value=\"D\" disabled>Date</option>"
				+ "<option value=\"L\" disabled>Logical</option><option value=\"N\" disabled>Numeric</option>", c);
			Assert.True(o.ReadOnly("Txt_ZNCFGTBM_LOGON_ID") && o.ReadOnly("Txt_ZNCFGTBM_VART_CODE") && o.ReadOnly("Txt_ZNCFGTBM_VART_VALUE"));
			Assert.Contains("onclick=\"return false\"", c);
			Assert.Contains(">Security code 1</td>", c);
			Assert.Contains(">Added by</td>", c);
			foreach (string cButton in new string[] { "First", "Prev", "Next", "Last", "New", "Search" }) Assert.Contains(">" + cButton + "</button>", c);
			// Edit and Delete stay hidden although row A exists and the grid lists it.
			Assert.DoesNotContain(">Edit</button>", c);
			Assert.DoesNotContain(">Delete</button>", c);
			// The quick lookup starts on the any-column choice.
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", o.Value("Txt_Quick_Field"));
			Assert.Contains("<td>ADMIN</td><td>A</td><td>Name A</td>", c);

			// GUEST loses the security and audit columns but keeps the captions and the Module
			// column.
			c = o.Open("ZZLiveBlock=GUEST&Pnl.UID02210A.XLOGON_ID=GUEST");
			Assert.DoesNotContain("Security code 1", c);
			Assert.DoesNotContain("Added by", c);
			Assert.Contains(">Module</td>", c);
			Assert.Contains(">Variable code *</label>", c);
		}

		[Fact]
		public void Controls_EditableByViewStatusAndStatusCode_HiddenAlways()
		{
			ZZPage o = new ZZPage();
			// In ADDNEW every field, the logon included, is editable and no option is disabled;
			// the hidden Txt_DATA_VFS_UXDIR_CODE field is rendered in both statuses here.
			string c = o.Open(ZZPage.ADMIN + "ZZVIEW_STATUS_CODE=ADDNEW");
			Assert.False(o.ReadOnly("Txt_ZNCFGTBM_VART_CODE") || o.ReadOnly("Txt_ZNCFGTBM_VART_VALUE") || o.ReadOnly("Txt_ZNCFGTBM_LOGON_ID"));
			Assert.DoesNotContain(" disabled>", c);
			Assert.Contains("<input type=\"hidden\" name=\"Txt_DATA_VFS_UXDIR_CODE\"", c);

			// In UPDATE only the key code locks; the posted type N stays selected and the other
			// types are disabled, so the type cannot change.
			c = o.Open(ZZPage.ADMIN + "ZZVIEW_STATUS_CODE=UPDATE&Txt_ZNCFGTBM_VART_TP_CODE=N");
			Assert.True(o.ReadOnly("Txt_ZNCFGTBM_VART_CODE"));
			Assert.False(o.ReadOnly("Txt_ZNCFGTBM_VART_VALUE") || o.ReadOnly("Txt_ZNCFGTBM_LOGON_ID"));
			Assert.Contains("<option value=\"C\" disabled>Character</option>", c);
			Assert.Contains("<option value=\"N\" selected>Numeric</option>", c);
			Assert.Contains("<input type=\"hidden\" name=\"Txt_DATA_VFS_UXDIR_CODE\"", c);
			Assert.DoesNotContain(">Edit</button>", c);
			Assert.Contains(">Save</button>", c);

			// PRINT locks the value and logon fields.
			o.Open(ZZPage.ADMIN + "ZZVIEW_STATUS_CODE=PRINT");
			Assert.True(o.ReadOnly("Txt_ZNCFGTBM_VART_VALUE") && o.ReadOnly("Txt_ZNCFGTBM_LOGON_ID"));
		}

		[Fact]
		public void CustomFields_ControlByType_InOrdinalOrder_CaptionAndCompulsory()
		{
			ZZPage o = new ZZPage();
			// Four custom fields with their ordinals last: DUE 1, FLAG 2, NUM 3, NOTE 4; the type
			// picks the input, D a date, L a checkbox, N a number and blank a text box, and DUE's
			// caption key lbl_DUE is looked up in ZZCAPTION.
			o.Sql("INSERT INTO ZZCDF VALUES ('UID02210E', 'NUM', 'Count', 'N', 5, 0, '', 1, '', 3),"
				+ " ('UID02210E', 'DUE', 'Due', 'D', 10, 0, '', 0, 'lbl_DUE', 1),"
				+ " ('UID02210E', 'FLAG', 'Flag', 'L', 1, 0, '', 1, '', 2), ('UID02210E', 'NOTE', 'Note', '', 20, 0, '', 0, '', 4);"
				+ " INSERT INTO ZZCAPTION VALUES ('UID02210E', 'lbl_DUE', 'Due date')");
			string c = o.Open(ZZPage.ADMIN + "ZZVIEW_STATUS_CODE=ADDNEW");
			int iDue = c.IndexOf("<input type=\"date\" id=\"Txt_CDF_DUE\"");
			int iFlag = c.IndexOf("<input type=\"checkbox\" id=\"Txt_CDF_FLAG\"");
			int iNum = c.IndexOf("<input type=\"number\" id=\"Txt_CDF_NUM\"");
			int iNote = c.IndexOf("<input type=\"text\" id=\"Txt_CDF_NOTE\"");
			// The fields follow the ordinal, not the insert order, and all come before the logon
			// field.
			Assert.True(0 < iDue && iDue < iFlag && iFlag < iNum && iNum < iNote && iNote < c.IndexOf("Txt_ZNCFGTBM_LOGON_ID"));
			// Rows with 0 in the eighth value, DUE and NOTE, get the compulsory star while FLAG
			// with 1 does not; DUE also shows its ZZCAPTION text in place of its own name.
			Assert.Contains(">Due date *</label>", c);
			Assert.Contains(">Flag</label>", c);
			Assert.Contains(">Note *</label>", c);
		}
	}
}
