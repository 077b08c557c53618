/*
 * Checks the settings dialog, the admin password on Form1's menu, the loan rules form and the top
 * page, each against a fresh TestDb. Values are written through the forms. They are then read back
 * either by a new CAppSetting after LoadAppSetting or from the controls of a freshly built form.
 */
extern alias libdb;
using System;
using System.Windows.Forms;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	/// <summary>Settings, the admin password and the loan rules (frmAdAppSetting, frmInputBox, frmAdKigenSetting).</summary>
	public class SettingTests
	{
		/// <summary>
		/// Builds an answer for an frmInputBox dialog that puts the text into txtInput and closes
		/// it with OK, as a user typing and confirming would.
		/// </summary>
		private static Action<Form> Type(string text)
		{
			return f => { ((frmInputBox)f).txtInput.Text = text; f.DialogResult = DialogResult.OK; };
		}

		[Fact]
		public void AdminMenuOpensOnlyOnThePasswordSavedInTheSettings()
		{
			using (TestDb db = new TestDb())
			{
				frmAdAppSetting dlg = new frmAdAppSetting();
				TestDb.Get<System.Collections.Generic.Dictionary<string, Control>>(dlg, "fields")["AdminPassword"].Text = "secret";
				TestDb.Click(dlg, "btnSave_Click");
				// The saved settings file must not hold the password as it was typed.
				Assert.DoesNotContain("secret", System.IO.File.ReadAllText(CAppSetting.SettingFile));
				Form1 main = new Form1();
				MenuItem admin = TestDb.Get<MenuItem>(main, "mnuAdmin");
				MenuItem view = TestDb.Get<MenuItem>(main, "mnuViewAdmin");
				// A wrong entry shows two dialogs, the 管理者認証 prompt and then the refusal, and the
				// admin menu stays disabled.
				Assert.Equal(new[] { "管理者認証", "パスワードが違います" }, TestDb.Dialogs(() => TestDb.Click(main, "mnuViewAdmin_Click"), Type("wrong")).ToArray());
				Assert.False(admin.Enabled);
				TestDb.Dialogs(() => TestDb.Click(main, "mnuViewAdmin_Click"), Type("secret"));
				Assert.True(admin.Enabled && view.Checked);
				// A click while the menu is on switches it off without asking again.
				TestDb.Click(main, "mnuViewAdmin_Click");
				Assert.False(admin.Enabled || view.Checked);
				main.Dispose();
			}
		}

		[Fact]
		public void SettingsRefuseAMarginThatIsNotANumber()
		{
			using (TestDb db = new TestDb())
			{
				frmAdAppSetting dlg = new frmAdAppSetting();
				TestDb.Get<System.Collections.Generic.Dictionary<string, Control>>(dlg, "fields")["ZosyoListPrintMarginX"].Text = "abc";
				TestDb.Get<System.Collections.Generic.Dictionary<string, Control>>(dlg, "fields")["LibraryName"].Text = "市立図書館";
				// The bad margin stops the whole save, so the library name typed at the same time
				// is not stored either.
				Assert.Equal("数値を入力してください", TestDb.Messages(() => TestDb.Click(dlg, "btnSave_Click")));
				CAppSetting s = new CAppSetting();
				s.LoadAppSetting();
				Assert.Equal("", s.LibraryName);
			}
		}

		[Fact]
		public void LoanRulesAreSavedAndANonNumberIsRefused()
		{
			using (TestDb db = new TestDb())
			{
				frmAdKigenSetting f = new frmAdKigenSetting();
				TestDb.Get<TextBox>(f, "txtSassu").Text = "3";
				// 二週間 is not digits, so nothing is saved until 10 is entered.
				TestDb.Get<TextBox>(f, "txtKigen").Text = "二週間";
				Assert.Equal("数値を入力してください", TestDb.Messages(() => TestDb.Click(f, "btnSave_Click")));
				TestDb.Get<TextBox>(f, "txtKigen").Text = "10";
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				CAppSetting s = new CAppSetting();
				s.LoadAppSetting();
				Assert.Equal(new[] { 3, 10 }, new[] { s.KashidashiSassu, s.KashidashiKigen });
			}
		}

		[Fact]
		public void TopPageShowsTheLibraryNameAndOpensTheCounterForms()
		{
			using (TestDb db = new TestDb())
			{
				CAppSetting s = new CAppSetting();
				s.LoadAppSetting();
				s.LibraryName = "市立図書館";
				s.SaveAppSetting();
				Form1 main = new Form1();
				main.Show();
				// Showing Form1 opens frmTop among its MDI children.
				frmTop top = (frmTop)Array.Find(main.MdiChildren, c => c is frmTop);
				Assert.Equal("市立図書館", TestDb.Get<Label>(top, "lblLibName").Text);
				// Each top-page button adds its counter form to main's MDI children.
				TestDb.Click(top, "btnKashi_Click");
				TestDb.Click(top, "btnHenkyaku_Click");
				TestDb.Click(top, "btnSearch_Click");
				foreach (Type t in new[] { typeof(frmKashi), typeof(frmHenkyaku), typeof(frmSearch) })
					Assert.Contains(main.MdiChildren, c => c.GetType() == t);
				Assert.Equal("バージョン 1.0.0", TestDb.Get<Label>(new frmVersionInfo(), "lblVersion").Text);
				main.Close();
			}
		}
	}
}
