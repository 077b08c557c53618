/*
 * Adds library users either one at a time from ten text boxes or in bulk from a Shift_JIS CSV
 * file, handing each case to the worker through frmAdTable.Work and reporting the outcome in a
 * message box. The single-user path validates the number and name, converts the numeric fields,
 * fills a myLibUser and calls AddSingleUser; the file path passes an open reader to AddUser.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 利用者追加。一人分を入力するか、CSVファイル（利用者番号,氏名,学年,組,番号,性別,郵便番号,住所１,住所２,電話番号）から追加する。
	/// </summary>
	public class frmAdUserAdd : System.Windows.Forms.Form
	{
		/// <summary>
		/// The order of LABELS fixes the field index that btnAdd_Click reads, so entries cannot be
		/// reordered without changing those indexes.
		/// </summary>
		private static readonly string[] LABELS = { "利用者番号", "氏名", "学年", "組", "番号", "性別", "郵便番号", "住所１", "住所２", "電話番号" };
		private System.Windows.Forms.TextBox[] txtFields = new System.Windows.Forms.TextBox[LABELS.Length];
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnFile;

		public frmAdUserAdd()
		{
			for (int i = 0; i < LABELS.Length; i++){
				Label lbl = new Label();
				lbl.Text = LABELS[i];
				lbl.Bounds = new Rectangle(12, 15 + i * 26, 100, 20);
				txtFields[i] = new TextBox();
				// Row i sits 26 pixels below row i−1, and the first six boxes are 120 wide while
				// the address and phone boxes are 300. So i = 9 lands at y = 246, just above the
				// buttons at 280.
				txtFields[i].Bounds = new Rectangle(120, 12 + i * 26, i < 6 ? 120 : 300, 19);
				this.Controls.Add(lbl);
				this.Controls.Add(txtFields[i]);
			}
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnFile = new System.Windows.Forms.Button();
			this.btnAdd.Location = new System.Drawing.Point(264, 280);
			this.btnAdd.Text = "追加";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnFile.Location = new System.Drawing.Point(345, 280);
			this.btnFile.Width = 90;
			this.btnFile.Text = "CSVから追加";
			this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
			this.ClientSize = new System.Drawing.Size(448, 316);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnAdd, this.btnFile });
			this.Text = "利用者追加";
		}

		private static int ToInt(string text)
		{
			// Blank text maps to 0; anything non-numeric throws from Convert.ToInt32, which
			// btnAdd_Click catches.
			return text.Trim().Length == 0 ? 0 : Convert.ToInt32(text);
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			long no;
			// The number must parse as long and the trimmed name must be non-empty before anything
			// is built.
			if (!long.TryParse(txtFields[0].Text, out no) || txtFields[1].Text.Trim().Length == 0){
				MessageBox.Show("利用者番号と氏名を入力してください");
				return;
			}
			myLibUser user = new myLibUser(no, txtFields[1].Text.Trim());
			// Any conversion failure among class, number and sex aborts the whole add with a
			// single message.
			try{
				user.Grade = txtFields[2].Text.Trim();
				user.UserClass = ToInt(txtFields[3].Text);
				user.UserClassNum = ToInt(txtFields[4].Text);
				user.Sex = ToInt(txtFields[5].Text);
			}catch{
				MessageBox.Show("組・番号・性別は数値で入力してください");
				return;
			}
			user.Zipcode = txtFields[6].Text;
			user.Address1 = txtFields[7].Text;
			user.Address2 = txtFields[8].Text;
			user.TelNo = txtFields[9].Text;
			bool added = false;
			// added stays false unless AddSingleUser returns true, and the failure message points
			// to a likely duplicate number.
			frmAdTable.Work(w => added = w.AddSingleUser(user));
			MessageBox.Show(added ? "追加しました" : "追加できませんでした（利用者番号が重複していないか確かめてください）");
		}

		private void btnFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK) return;
			int count = 0;
			frmAdTable.Work(w => {
				// The reader is disposed when the lambda ends, so AddUser must consume the file
				// within this call.
				using (StreamReader sr = new StreamReader(dlg.FileName, Encoding.GetEncoding("shift_jis"))){
					count = w.AddUser(sr);
				}
			});
			// A negative count shows no message.
			if (count >= 0){
				MessageBox.Show(count.ToString() + "人追加しました");
			}
		}
	}
}
