/*
 * Builds the settings dialog at run time from the ITEMS table: for each entry it looks up the
 * CAppSetting property by reflection and creates a check box for bool properties, or a label and a
 * text box for the others. The controls are kept in fields, keyed by property name, and Save walks
 * that dictionary to write each value back through reflection before saving. A numeric field that
 * fails the check stops the save and gets the focus, and nothing is written to the file. The
 * Browse button is placed beside the first text box, which belongs to DatabaseFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 設定画面。CAppSettingのすべての値を編集して保存する。
	/// </summary>
	public class frmAdAppSetting : System.Windows.Forms.Form
	{
		/// <summary>編集する設定の名前と表示名</summary>
		private static readonly string[,] ITEMS = {
			{"DatabaseFile", "データベースファイル"}, {"AdminPassword", "管理者パスワード"},
			{"LibraryName", "図書館名"}, {"SchoolName", "学校名"},
			{"BarcordLabelPrintMarginX", "バーコードラベル 余白X(mm)"}, {"BarcordLabelPrintMarginY", "バーコードラベル 余白Y(mm)"},
			{"BunruiLabelPrintMarginX", "分類ラベル 余白X(mm)"}, {"BunruiLabelPrintMarginY", "分類ラベル 余白Y(mm)"},
			{"ZosyoListPrintMarginX", "図書リスト 余白X(mm)"}, {"ZosyoListPrintMarginY", "図書リスト 余白Y(mm)"},
			{"ZosyoGenboPrintMarginX", "図書原簿 余白X(mm)"}, {"ZosyoGenboPrintMarginY", "図書原簿 余白Y(mm)"},
			{"UserBarcordPrintMarginX", "利用者バーコード 余白X(mm)"}, {"UserBarcordPrintMarginY", "利用者バーコード 余白Y(mm)"},
			{"TenkenKekkaPrintMarginX", "点検結果 余白X(mm)"}, {"TenkenKekkaPrintMarginY", "点検結果 余白Y(mm)"},
			{"KashidashiSassu", "貸出冊数"}, {"KashidashiKigen", "返却日までの日数"},
			{"BarcordLabelTonbo", "バーコードラベルにトンボを印刷する"}, {"BunruiLabelAuther", "分類ラベルに著者名の頭文字を印刷する"},
			{"TokusokujoOneUserperPaper", "督促状は一人一枚で印刷する"}};
		/// <summary>
		/// Loaded in the constructor, before any control reads a value from it.
		/// </summary>
		private CAppSetting setting = new CAppSetting();
		/// <summary>
		/// The key is the property name, which both Browse and Save depend on; Browse uses
		/// fields["DatabaseFile"] directly.
		/// </summary>
		private Dictionary<string, Control> fields = new Dictionary<string, Control>();
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;

		public frmAdAppSetting()
		{
			setting.LoadAppSetting();
			int y = 12;
			for (int i = 0; i < ITEMS.GetLength(0); i++){
				// GetProperty returns null if an ITEMS name does not match a property, and
				// p.PropertyType would then throw.
				PropertyInfo p = typeof(CAppSetting).GetProperty(ITEMS[i, 0]);
				Control c;
				// Check boxes carry their own caption and span the row; the other types get a
				// separate label at x 12 and an input at x 210.
				if (p.PropertyType == typeof(bool)){
					CheckBox chk = new CheckBox();
					chk.Checked = (bool)p.GetValue(setting);
					chk.Text = ITEMS[i, 1];
					chk.Bounds = new Rectangle(12, y, 400, 20);
					c = chk;
				}else{
					Label lbl = new Label();
					lbl.Text = ITEMS[i, 1];
					lbl.Bounds = new Rectangle(12, y + 3, 190, 20);
					this.Controls.Add(lbl);
					TextBox txt = new TextBox();
					// Numbers are shown with Convert.ToString in the current culture, and the
					// password is shown as the plain AdminPassword.
					txt.Text = Convert.ToString(p.GetValue(setting));
					// Only row 0, DatabaseFile, is 260 wide, leaving room for the Browse button at
					// x 476 on the same row.
					txt.Bounds = new Rectangle(210, y, i == 0 ? 260 : 200, 19);
					if (p.Name == "AdminPassword"){
						txt.PasswordChar = '*';
					}
					c = txt;
				}
				c.Name = p.Name;
				fields[p.Name] = c;
				this.Controls.Add(c);
				// Each row takes 26 pixels; the buttons and the client height below are placed
				// from the final y.
				y += 26;
			}
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnBrowse.Bounds = new Rectangle(476, 11, 60, 21);
			this.btnBrowse.Text = "参照";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			this.btnSave.Location = new System.Drawing.Point(380, y + 8);
			this.btnSave.Text = "保存";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(461, y + 8);
			this.btnCancel.Text = "キャンセル";
			this.CancelButton = this.btnCancel;
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnBrowse, this.btnSave, this.btnCancel });
			this.ClientSize = new System.Drawing.Size(548, y + 44);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.Text = "設定";
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "データベース (*.mdb)|*.mdb|All Files (*.*)|*.*";
			// Starting from the current text box value opens the dialog on the file already
			// chosen.
			dlg.FileName = fields["DatabaseFile"].Text;
			if (dlg.ShowDialog(this) == DialogResult.OK){
				fields["DatabaseFile"].Text = dlg.FileName;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			foreach (KeyValuePair<string, Control> f in fields){
				PropertyInfo p = typeof(CAppSetting).GetProperty(f.Key);
				if (p.PropertyType == typeof(float) || p.PropertyType == typeof(int)){
					if (!CJalvizaLib.IsNumeric(f.Value.Text)){
						MessageBox.Show("数値を入力してください", this.Text);
						f.Value.Focus();
						// Properties already set on setting in this pass stay changed in memory,
						// but the file is not written.
						return;
					}
					// ChangeType to int rounds half to even: 7.5 becomes 8, 12.5 becomes 12.
					p.SetValue(setting, Convert.ChangeType(Convert.ToDouble(f.Value.Text), p.PropertyType));
				}else if (p.PropertyType == typeof(bool)){
					p.SetValue(setting, ((CheckBox)f.Value).Checked);
				}else{
					// Strings are stored as typed, so AdminPassword is saved through
					// EncryptedAdminPassword when the file is written.
					p.SetValue(setting, f.Value.Text);
				}
			}
			setting.SaveAppSetting();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
