/*
 * Compares the holdings with stocktaking records. Kind and location choices are loaded into two
 * list boxes. The statistics button queries 蔵書 for each selected location and kind pair under a
 * classification prefix, reads which books were checked in a date range, and splits the rows into
 * a checked and an unchecked dataset. Those two datasets feed the counts, the CSV export and the
 * print preview. Printing runs in two passes over shared fields: the preview pass counts pages,
 * and EndPrint switches to print mode so a later print from the preview shows the real total.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Libdb
{
	public class frmAdTenkenKekkaSyori : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MonthCalendar mcalBegin;
		private System.Windows.Forms.DateTimePicker dtpBegin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtDuration;
		private System.Windows.Forms.TextBox txtBunrui;
		private System.Windows.Forms.ListBox lstSyubetsu;
		private System.Windows.Forms.ListBox lstSyozai;
		private System.Windows.Forms.Button btnDispChecked;
		private System.Windows.Forms.Button btnDispNoChecked;
		private System.Windows.Forms.Button btnPreviewChecked;
		private System.Windows.Forms.Button btnPreviewNoChecked;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Label label10;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Shared by every adapter in the form; DataAdapter.Fill opens a closed connection and
		/// closes it again, so it is never opened explicitly here.
		/// </summary>
		private System.Data.OleDb.OleDbConnection myConn = new System.Data.OleDb.OleDbConnection();
		private System.Windows.Forms.TextBox txtCheckedNum;
		private System.Windows.Forms.TextBox txtNoCheckedNum;
		private System.Windows.Forms.Button btnExecute2;
		private System.Windows.Forms.Button btnPDFNoChecked;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button btnCSVNoChecked;
		private System.Windows.Forms.Button btnCSVChecked;

		/// <summary>
		/// Bound to the two list boxes in myInitListBox; their rows become the DataRowView items
		/// read back from SelectedItems.
		/// </summary>
		private DataTable dtSyozai = new DataTable("所在");
		private DataTable dtSyubetsu = new DataTable("種別");

		/// <summary>
		/// Results of the last statistics run, cleared and refilled by SplitCheckedBooks; until a
		/// run they are empty, so preview reports no books and CSV writes only the header.
		/// </summary>
		private dsZosyo dsChecked = new dsZosyo();
		private dsZosyo dsNoChecked = new dsZosyo();

		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private enum PrintType{NO_PRINT, NO_CHECKED, CHECKED};
		/// <summary>
		/// Grows only while isPreview is true, so after the preview pass it holds the page count
		/// that a real print shows.
		/// </summary>
		private int totalPageCount;
		private int currentPage;
		/// <summary>
		/// True from initPrintPreviewDialog until EndPrint; selects placeholder versus real page
		/// total in the header and whether pages are counted.
		/// </summary>
		private bool isPreview = true;
		/// <summary>
		/// Sorted view of whichever result table is being previewed; printing reads rows from it by
		/// printPos.
		/// </summary>
		private System.Data.DataView dvZosyo = new DataView();
		/// <summary>
		/// Index in dvZosyo of the next row to print; it carries over between pages and is reset at
		/// the start of each print pass.
		/// </summary>
		private int printPos;

		/// <summary>
		/// Chosen by the preview buttons and read in PrintPage; NO_PRINT draws nothing.
		/// </summary>
		private frmAdTenkenKekkaSyori.PrintType printType;

		public frmAdTenkenKekkaSyori()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Set before Load runs, since myInitListBox queries through this connection.
			myConn.ConnectionString = CCounterWork.GetConnString();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdTenkenKekkaSyori));
			this.label1 = new System.Windows.Forms.Label();
			this.mcalBegin = new System.Windows.Forms.MonthCalendar();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpBegin = new System.Windows.Forms.DateTimePicker();
			this.txtDuration = new System.Windows.Forms.TextBox();
			this.txtBunrui = new System.Windows.Forms.TextBox();
			this.lstSyubetsu = new System.Windows.Forms.ListBox();
			this.lstSyozai = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.btnDispChecked = new System.Windows.Forms.Button();
			this.btnDispNoChecked = new System.Windows.Forms.Button();
			this.txtCheckedNum = new System.Windows.Forms.TextBox();
			this.txtNoCheckedNum = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.btnPreviewChecked = new System.Windows.Forms.Button();
			this.btnPreviewNoChecked = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.btnExecute2 = new System.Windows.Forms.Button();
			this.btnPDFNoChecked = new System.Windows.Forms.Button();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.btnCSVNoChecked = new System.Windows.Forms.Button();
			this.btnCSVChecked = new System.Windows.Forms.Button();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(236, 36);
			this.label1.TabIndex = 0;
			this.label1.Text = "点検結果の処理";
			// 
			// mcalBegin
			// 
			this.mcalBegin.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.mcalBegin.Location = new System.Drawing.Point(16, 68);
			this.mcalBegin.Name = "mcalBegin";
			this.mcalBegin.ShowToday = false;
			this.mcalBegin.ShowTodayCircle = false;
			this.mcalBegin.TabIndex = 1;
			this.mcalBegin.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.mcalBegin_DateChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(248, 67);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(212, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "指定された期間の点検された図書について処理を行います";
			// 
			// dtpBegin
			// 
			this.dtpBegin.Location = new System.Drawing.Point(248, 95);
			this.dtpBegin.Name = "dtpBegin";
			this.dtpBegin.Size = new System.Drawing.Size(128, 19);
			this.dtpBegin.TabIndex = 3;
			this.dtpBegin.ValueChanged += new System.EventHandler(this.dtpBegin_ValueChanged);
			// 
			// txtDuration
			// 
			this.txtDuration.Location = new System.Drawing.Point(412, 95);
			this.txtDuration.Name = "txtDuration";
			this.txtDuration.Size = new System.Drawing.Size(100, 19);
			this.txtDuration.TabIndex = 4;
			this.txtDuration.Text = "1";
			// 
			// txtBunrui
			// 
			this.txtBunrui.Location = new System.Drawing.Point(252, 147);
			this.txtBunrui.Name = "txtBunrui";
			this.txtBunrui.Size = new System.Drawing.Size(100, 19);
			this.txtBunrui.TabIndex = 5;
			// 
			// lstSyubetsu
			// 
			this.lstSyubetsu.ItemHeight = 12;
			this.lstSyubetsu.Location = new System.Drawing.Point(248, 199);
			this.lstSyubetsu.Name = "lstSyubetsu";
			this.lstSyubetsu.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.lstSyubetsu.Size = new System.Drawing.Size(160, 88);
			this.lstSyubetsu.TabIndex = 6;
			// 
			// lstSyozai
			// 
			this.lstSyozai.ItemHeight = 12;
			this.lstSyozai.Location = new System.Drawing.Point(424, 199);
			this.lstSyozai.Name = "lstSyozai";
			this.lstSyozai.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.lstSyozai.Size = new System.Drawing.Size(176, 88);
			this.lstSyozai.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(380, 99);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(28, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "から";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(516, 99);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(36, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "日間";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(247, 131);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "分類番号";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(360, 147);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(212, 28);
			this.label6.TabIndex = 7;
			this.label6.Text = "分類番号を空白にすれば、すべての分類についての統計を計算します。";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(316, 356);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(20, 16);
			this.label7.TabIndex = 7;
			this.label7.Text = "冊";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(428, 183);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(32, 16);
			this.label8.TabIndex = 7;
			this.label8.Text = "所在";
			// 
			// btnDispChecked
			// 
			this.btnDispChecked.Location = new System.Drawing.Point(564, 340);
			this.btnDispChecked.Name = "btnDispChecked";
			this.btnDispChecked.Size = new System.Drawing.Size(104, 36);
			this.btnDispChecked.TabIndex = 8;
			this.btnDispChecked.Text = "点検された図書の表示";
			this.btnDispChecked.Visible = false;
			this.btnDispChecked.Click += new System.EventHandler(this.btnDispChecked_Click);
			// 
			// btnDispNoChecked
			// 
			this.btnDispNoChecked.Location = new System.Drawing.Point(564, 384);
			this.btnDispNoChecked.Name = "btnDispNoChecked";
			this.btnDispNoChecked.Size = new System.Drawing.Size(104, 36);
			this.btnDispNoChecked.TabIndex = 8;
			this.btnDispNoChecked.Text = "点検されていない図書の表示";
			this.btnDispNoChecked.Visible = false;
			this.btnDispNoChecked.Click += new System.EventHandler(this.btnDispNoChecked_Click);
			// 
			// txtCheckedNum
			// 
			this.txtCheckedNum.Location = new System.Drawing.Point(256, 352);
			this.txtCheckedNum.Name = "txtCheckedNum";
			this.txtCheckedNum.ReadOnly = true;
			this.txtCheckedNum.Size = new System.Drawing.Size(56, 19);
			this.txtCheckedNum.TabIndex = 5;
			// 
			// txtNoCheckedNum
			// 
			this.txtNoCheckedNum.Location = new System.Drawing.Point(256, 392);
			this.txtNoCheckedNum.Name = "txtNoCheckedNum";
			this.txtNoCheckedNum.ReadOnly = true;
			this.txtNoCheckedNum.Size = new System.Drawing.Size(56, 19);
			this.txtNoCheckedNum.TabIndex = 5;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(316, 396);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(20, 16);
			this.label9.TabIndex = 7;
			this.label9.Text = "冊";
			// 
			// btnPreviewChecked
			// 
			this.btnPreviewChecked.Location = new System.Drawing.Point(348, 352);
			this.btnPreviewChecked.Name = "btnPreviewChecked";
			this.btnPreviewChecked.Size = new System.Drawing.Size(96, 24);
			this.btnPreviewChecked.TabIndex = 9;
			this.btnPreviewChecked.Text = "印刷プレビュー";
			this.btnPreviewChecked.Click += new System.EventHandler(this.btnPreviewChecked_Click);
			// 
			// btnPreviewNoChecked
			// 
			this.btnPreviewNoChecked.Location = new System.Drawing.Point(348, 392);
			this.btnPreviewNoChecked.Name = "btnPreviewNoChecked";
			this.btnPreviewNoChecked.Size = new System.Drawing.Size(96, 24);
			this.btnPreviewNoChecked.TabIndex = 9;
			this.btnPreviewNoChecked.Text = "印刷プレビュー";
			this.btnPreviewNoChecked.Click += new System.EventHandler(this.btnPreviewNoChecked_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(604, 436);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 23);
			this.btnExit.TabIndex = 10;
			this.btnExit.Text = "終了";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(243, 183);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(32, 16);
			this.label10.TabIndex = 7;
			this.label10.Text = "種別";
			// 
			// btnExecute2
			// 
			this.btnExecute2.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnExecute2.Location = new System.Drawing.Point(248, 295);
			this.btnExecute2.Name = "btnExecute2";
			this.btnExecute2.Size = new System.Drawing.Size(104, 40);
			this.btnExecute2.TabIndex = 11;
			this.btnExecute2.Text = "統計計算";
			this.btnExecute2.Click += new System.EventHandler(this.btnExecute2_Click);
			// 
			// btnPDFNoChecked
			// 
			this.btnPDFNoChecked.Location = new System.Drawing.Point(492, 392);
			this.btnPDFNoChecked.Name = "btnPDFNoChecked";
			this.btnPDFNoChecked.Size = new System.Drawing.Size(40, 24);
			this.btnPDFNoChecked.TabIndex = 12;
			this.btnPDFNoChecked.Text = "PDF";
			this.btnPDFNoChecked.Visible = false;
			this.btnPDFNoChecked.Click += new System.EventHandler(this.btnPDFNoChecked_Click);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(160, 356);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(84, 16);
			this.label11.TabIndex = 13;
			this.label11.Text = "点検された図書";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(128, 396);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(116, 16);
			this.label12.TabIndex = 14;
			this.label12.Text = "点検されていない図書";
			// 
			// btnCSVNoChecked
			// 
			this.btnCSVNoChecked.Location = new System.Drawing.Point(448, 392);
			this.btnCSVNoChecked.Name = "btnCSVNoChecked";
			this.btnCSVNoChecked.Size = new System.Drawing.Size(40, 24);
			this.btnCSVNoChecked.TabIndex = 15;
			this.btnCSVNoChecked.Text = "CSV";
			this.btnCSVNoChecked.Click += new System.EventHandler(this.btnCSVNoChecked_Click);
			// 
			// btnCSVChecked
			// 
			this.btnCSVChecked.Location = new System.Drawing.Point(448, 352);
			this.btnCSVChecked.Name = "btnCSVChecked";
			this.btnCSVChecked.Size = new System.Drawing.Size(40, 24);
			this.btnCSVChecked.TabIndex = 15;
			this.btnCSVChecked.Text = "CSV";
			this.btnCSVChecked.Click += new System.EventHandler(this.btnCSVChecked_Click);
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			this.printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_EndPrint);
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.Visible = false;
			// 
			// frmAdTenkenKekkaSyori
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(692, 469);
			this.Controls.Add(this.btnCSVNoChecked);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.btnPDFNoChecked);
			this.Controls.Add(this.btnExecute2);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnPreviewChecked);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lstSyubetsu);
			this.Controls.Add(this.txtBunrui);
			this.Controls.Add(this.txtDuration);
			this.Controls.Add(this.txtCheckedNum);
			this.Controls.Add(this.txtNoCheckedNum);
			this.Controls.Add(this.dtpBegin);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mcalBegin);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lstSyozai);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.btnDispChecked);
			this.Controls.Add(this.btnDispNoChecked);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.btnPreviewNoChecked);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.btnCSVChecked);
			this.Name = "frmAdTenkenKekkaSyori";
			this.Text = "点検結果の処理";
			this.Load += new System.EventHandler(this.frmAdTenkenKekkaSyori_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void mcalBegin_DateChanged(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			// The statistics read mcalBegin.SelectionStart, so the picker only feeds the calendar
			// and mirrors it.
			dtpBegin.Value = mcalBegin.SelectionStart;
		}
		private void dtpBegin_ValueChanged(object sender, System.EventArgs e)
		{
			// Start and end are set to the same day so the calendar always holds a single date.
			mcalBegin.SelectionStart = mcalBegin.SelectionEnd = dtpBegin.Value;
		}
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		private void frmAdTenkenKekkaSyori_Load(object sender, System.EventArgs e)
		{
			myInitListBox();
		}

		private void myInitListBox()
		{
			// Kind rows carry the code used as the query parameter; location rows carry only the
			// text, used as both display and value.
			System.Data.OleDb.OleDbDataAdapter myAdapter1 = 
				new System.Data.OleDb.OleDbDataAdapter("SELECT 種別, 種別コード FROM 選択用（蔵書種別）", myConn); 
			System.Data.OleDb.OleDbDataAdapter myAdapter2 =
				new System.Data.OleDb.OleDbDataAdapter("SELECT 所在 FROM 選択用（所在）", myConn);
			myAdapter1.Fill(dtSyubetsu);
			myAdapter2.Fill(dtSyozai);

			lstSyozai.DataSource = dtSyozai;
			lstSyozai.DisplayMember = lstSyozai.ValueMember = "所在";
			lstSyubetsu.DataSource = dtSyubetsu;
			lstSyubetsu.DisplayMember = "種別";
			lstSyubetsu.ValueMember = "種別コード";

		}

		private void btnDispChecked_Click(object sender, System.EventArgs e)
		{
			// Opens the checked table as a child of this form's MDI parent; the button starts
			// hidden.
			frmAdTable myChild = new frmAdTable(dsChecked.Tables["蔵書"], "蔵書");
			myChild.MdiParent = this.MdiParent;
			myChild.Show();
		}

		private void btnDispNoChecked_Click(object sender, System.EventArgs e)
		{
			frmAdTable myChild = new frmAdTable(dsNoChecked.Tables["蔵書"], "蔵書");
			myChild.MdiParent = this.MdiParent;
			myChild.Show();
		}

		private void btnPreviewNoChecked_Click(object sender, System.EventArgs e)
		{
			dvZosyo = new System.Data.DataView(dsNoChecked.蔵書);
			// Rows print grouped by classification, then by kind code.
			dvZosyo.Sort = dsNoChecked.蔵書._分類_Column.ToString() + "," + dsNoChecked.蔵書.種別コードColumn.ToString(); 
			printType = frmAdTenkenKekkaSyori.PrintType.NO_CHECKED;
			initPrintPreviewDialog();
			
		}

		private void btnPreviewChecked_Click(object sender, System.EventArgs e)
		{
			dvZosyo = new System.Data.DataView(dsChecked.蔵書);
			// Column names come from dsNoChecked's typed table; both datasets are dsZosyo, so the
			// names match dsChecked.
			dvZosyo.Sort = dsNoChecked.蔵書._分類_Column.ToString() + "," + dsNoChecked.蔵書.種別コードColumn.ToString();
			printType = frmAdTenkenKekkaSyori.PrintType.CHECKED;
			initPrintPreviewDialog();
		}

		private void btnExecute2_Click(object sender, System.EventArgs e)
		{
			// initialization
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			// Both lists need at least one selection, and a duration that is not an integer ends
			// the run without a message.
			if(lstSyozai.SelectedItems.Count == 0 || lstSyubetsu.SelectedItems.Count == 0)
				return;
			int duration;
			// The period ends duration - 1 days after the start, e.g. a start on the 1st with
			// duration 7 covers the 1st to the 7th.
			try{ duration = System.Convert.ToInt32(txtDuration.Text); }catch{ return; }
			
			dsZosyo dsSource = CreateSourceZousyoTable();

			// ここで、始まりの日付をmcalBegin.SelectionStartに、終りの日付を 
			System.Data.DataTable dtChecked = CreateCheckedList(mcalBegin.SelectionStart, mcalBegin.SelectionStart.AddDays(duration - 1));

			// ここで統計を計算
			SplitCheckedBooks(dsSource, dsChecked, dsNoChecked, dtChecked);
			// Counts come from the freshly split tables, replacing those of any earlier run.
			txtCheckedNum.Text = dsChecked.Tables["蔵書"].Rows.Count.ToString();
			txtNoCheckedNum.Text = dsNoChecked.Tables["蔵書"].Rows.Count.ToString();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		private dsZosyo CreateSourceZousyoTable()
		{
			StringBuilder builder = new StringBuilder("");
			// OleDb binds ? markers by position, so the three parameters must be added in the
			// order the markers appear.
			System.Data.OleDb.OleDbDataAdapter myAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM 蔵書 WHERE ( (種別コード = ?) AND (所在 LIKE ?) AND ([分類№] LIKE ?));", myConn);
			dsZosyo ds = new dsZosyo();

			myAdapter.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("種別コード", System.Data.OleDb.OleDbType.Integer, 0));
			myAdapter.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("所在", System.Data.OleDb.OleDbType.VarWChar, ""));
			myAdapter.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("分類№", System.Data.OleDb.OleDbType.VarWChar, ""));

			// Blank gives "%", matching every classification; "9" gives "9%", matching every
			// classification that starts with 9.
			if(txtBunrui.Text == "")
				builder.Append("%");
			else
				builder = builder.Append(txtBunrui.Text).Append("%");
			myAdapter.SelectCommand.Parameters[2].Value = builder.ToString();

			ds.Clear();
			// One query per location and kind pair, e.g. 2 locations and 3 kinds run 6 queries,
			// each appending to the same 蔵書 table; a failing query is written to the console and
			// skipped, so partial results are returned.
			foreach(DataRowView drv1 in lstSyozai.SelectedItems)
			{
				myAdapter.SelectCommand.Parameters[1].Value = drv1["所在"].ToString();
				foreach(DataRowView drv2 in lstSyubetsu.SelectedItems)
				{
					myAdapter.SelectCommand.Parameters[0].Value = System.Convert.ToInt32(drv2["種別コード"]);
					try
					{
						myAdapter.Fill(ds,"蔵書");
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				}
			}
			return ds;
		}

		private System.Data.DataTable CreateCheckedList(DateTime dtBegin, DateTime dtEnd)
		{
			System.Data.DataTable dt = new DataTable("Checked");
			// BETWEEN includes both ends, so the end is the last day of the period: a duration of
			// 1 covers the start date alone.
			System.Data.OleDb.OleDbDataAdapter myAdapter = new System.Data.OleDb.OleDbDataAdapter("SELECT DISTINCT 図書登録番号 FROM [T_蔵書点検] WHERE (点検日 BETWEEN ? AND ?)", myConn);
			myAdapter.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("点検日1", System.Data.OleDb.OleDbType.DBDate, dtBegin));
			myAdapter.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("点検日2", System.Data.OleDb.OleDbType.DBDate, dtEnd));
			myAdapter.Fill(dt);
			// The key lets SplitCheckedBooks look rows up with Find; DISTINCT keeps the values
			// unique so the key can be set.
			dt.PrimaryKey = new DataColumn[]{dt.Columns[0]};
			return dt;
		}

		private void SplitCheckedBooks(dsZosyo dsSource, dsZosyo dsChk, dsZosyo dsNoChk, System.Data.DataTable dtList)
		{
			dsChk.Clear();
			dsNoChk.Clear();
			foreach(System.Data.DataRow dr in dsSource.Tables["蔵書"].Rows)
			{
				// A source book counts as checked when its 内部図書番号 equals a 図書登録番号 recorded in the
				// period.
				System.Data.DataRow drChk = dtList.Rows.Find(System.Convert.ToInt64(dr["内部図書番号"]));
				if(drChk != null)
				{
					// Rows are copied, not moved, because a DataRow belongs to a single table.
					System.Data.DataRow newRow = dsChk.Tables["蔵書"].NewRow();
					CopyRow(dr, newRow);
					dsChk.Tables["蔵書"].Rows.Add(newRow);
				}
				else
				{
					System.Data.DataRow newRow = dsNoChk.Tables["蔵書"].NewRow();
					CopyRow(dr, newRow);
					dsNoChk.Tables["蔵書"].Rows.Add(newRow);
				}
			}
		}

		private void CopyRow(System.Data.DataRow Source, System.Data.DataRow Dest)
		{
			// Copies by column position, which relies on source and destination sharing the
			// dsZosyo column order.
			for(int i = 0; i < Source.Table.Columns.Count; i++)
				Dest[i] = Source[i];
		}

		private void btnPDFNoChecked_Click(object sender, System.EventArgs e)
		{
		
		}

		private void btnCSVNoChecked_Click(object sender, System.EventArgs e)
		{
			exportCSV(dsNoChecked);
		}

		private bool exportCSV(dsZosyo ds)
		{
//			内部図書番号,種別コード,登録番号,図書名,図書名フリガナ,著者名,著者名フリガナ,
//			出版社,出版年,叢書注記,ISBN,区別,金額,分類№,所在,購入年度,
//			配架位置,貸出中,予約中,不明,テーマ,備考
			int nCol = ds.Tables[0].Columns.Count;
			System.Windows.Forms.SaveFileDialog sfDlg = new System.Windows.Forms.SaveFileDialog();
			System.Text.StringBuilder builder = new System.Text.StringBuilder(1024);
			string strHeader = "内部図書番号,種別コード,登録番号,図書名,図書名フリガナ,著者名,著者名フリガナ,出版社,出版年,叢書注記,ISBN,区別,金額,分類№,所在,購入年度,配架位置,貸出中,予約中,不明,テーマ,備考";
				
			sfDlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.* " ;
			sfDlg.ShowDialog();
			string strFile = sfDlg.FileName;
			// An empty name means the dialog was cancelled; nothing is written and false is
			// returned.
			if(strFile == "")
				return false;

			// Opens the file with Shift_JIS encoding. Choosing an existing file replaces its
			// content.
			System.IO.StreamWriter sw = new System.IO.StreamWriter(strFile, false, System.Text.Encoding.GetEncoding("shift_jis"));
			sw.WriteLine(strHeader);
			foreach(System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				for(int i = 0 ; i < nCol ; i++)
				{
					// Every field is wrapped in quotes, with its own quotes doubled, and followed by a
					// comma, so each line ends with a comma.
					builder.Append("\"").Append(dr[i].ToString().Replace("\"", "\"\"")).Append("\"").Append(",");
				}
				sw.WriteLine(builder.ToString());
				// Clearing the builder keeps each row's fields from piling onto the next line.
				builder.Length = 0;
			}
			sw.Close();
			return true;
		}

		private void btnCSVChecked_Click(object sender, System.EventArgs e)
		{
			exportCSV(dsChecked);
		}
		private void initPrintPreviewDialog()
		{
			// With no rows the preview is not opened at all.
			if(dvZosyo.Count == 0)
			{
				MessageBox.Show("印刷する図書がありません", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			// The preview dialog is disposed when the user closes it, so a new one is created
			// before it is shown again. An open preview is closed first, as it would print with
			// this one's kind and rows.
			printPreviewDialog1.Close();
			if(printPreviewDialog1.IsDisposed)
				printPreviewDialog1 = new PrintPreviewDialog();
			// Each preview restarts from the first row and page one and counts the total again.
			printPos = 0;
			currentPage = totalPageCount = 1;
			isPreview = true;
			printPreviewDialog1.Document = printDocument1;
			// プレビューのたびに印刷の仕方を戻す（Monoでは前のプレビューのものが残り、２回目のプレビューが空になる）。
			printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
			printPreviewDialog1.MdiParent = this.MdiParent;
			CJalvizaLib.addMouseWheel2PrintPreviewDialog(printPreviewDialog1);
			printPreviewDialog1.Show();
		}

		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// All coordinates and widths below are in millimetres.
			e.Graphics.PageUnit = GraphicsUnit.Millimeter; 
			switch(printType)
			{
				case PrintType.NO_CHECKED:
					printNoChecked(e, true);
					break;
				case PrintType.CHECKED :
					printNoChecked(e, false);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Draws the title, date and page label, then the column header row, then up to 50 book
		/// rows; a row that does not fit ends the page without advancing printPos, so it starts the
		/// next page.
		/// </summary>
		private void printNoChecked(System.Drawing.Printing.PrintPageEventArgs e, bool isNoChecked)
		{
			Font f1 = new Font("ＭＳ Ｐゴシック", 26);
			Font f2 = new Font("ＭＳ Ｐゴシック", 9);
			StringFormat sf = new StringFormat();
			CAppSetting appSetting = new CAppSetting();
			Pen pen = new Pen(Brushes.Black, 1);

			appSetting.LoadAppSetting();
			// Margins are read from the application settings on every page.
			float m = appSetting.TenkenKekkaPrintMarginX;
			float y = appSetting.TenkenKekkaPrintMarginY;
			RectangleF rfTitle = new RectangleF(m, y, 100, 9);
			RectangleF rfDate = new RectangleF(m+150, y+5, 30, 5);
			RectangleF rfPage = new RectangleF(m+150, y+10, 30, 5);

			if(isNoChecked)
				CJalvizaLib.DrawString(e.Graphics, "未点検図書一覧", f1, Brushes.Black, rfTitle);               
			else
				CJalvizaLib.DrawString(e.Graphics, "点検済み図書一覧", f1, Brushes.Black, rfTitle);
			
			CJalvizaLib.DrawString(e.Graphics,  System.DateTime.Today.ToString("d"), f2, Brushes.Black, rfDate);
			// During preview the total is unknown, so a placeholder text is shown instead of it.
			if(isPreview)
				CJalvizaLib.DrawString(e.Graphics, currentPage.ToString() + "/[総ページ数]", f2, Brushes.Black, rfPage);
			else
				CJalvizaLib.DrawString(e.Graphics,  currentPage.ToString() + "/" + totalPageCount.ToString() , f2, Brushes.Black, rfPage);
			y += 15;
			// The header row always returns 10.5, so body rows start 25.5 mm below the top margin.
			y += printBookOne(e.Graphics, dvZosyo, printPos, m, y, true);
			for(int i = 0; i < 50; i++)
			{
				// All rows printed: this is the last page.
				if(dvZosyo.Count == printPos)
				{
					e.HasMorePages = false;
					return;
				}
				// Leaves a 1 mm gap above each row.
				y++;
				float z = printBookOne(e.Graphics, dvZosyo, printPos, m, y, false);
				// No room left on the page: another page is requested, and during preview it is
				// counted.
				if(z == 0)
				{
					if(isPreview)
						totalPageCount++;
					currentPage++;
					e.HasMorePages = true;
					return;
				}
				y += z;
				printPos++;
			}
			// After 50 rows, another page is needed only if rows remain.
			if(printPos == dvZosyo.Count)
			{
				e.HasMorePages = false;
			}
			else
			{
				if(isPreview)
					totalPageCount++;
				currentPage++;
				e.HasMorePages = true;
			}
		}

		private float printBookOne(System.Drawing.Graphics g, DataView dv, int pos, float x, float y, bool isTitle)
		{
			// this function prints one book 
			// if there is no space remaining on this page, return 0
			// else return number of printed line 
			RectangleF[] rfs = new RectangleF[10];
			// Column widths in millimetres; the last entry starts as the full printable width.
			float[] widths = new float[]{ 20f, 45f, 26.2f, 16f, 25f, 11.5f, 6f, 6f, 16f, CJalvizaLib.A4_PRINT_WIDTH};

			Pen pen = new Pen(Brushes.Black, 0.1f);

			// The first nine sum to 171.7, so the last column gets A4_PRINT_WIDTH - 171.7.
			for(int i = 0; i < 9; i++)
				widths[9] -= widths[i]; 

			for(int i = 0; i < 10; i++)
			{
				if(i == 0)
					rfs[i] = new RectangleF(x, y, widths[i], 100f);
				else
					rfs[i] = new RectangleF(rfs[i-1].X + rfs[i-1].Width, y, widths[i], 100f);
			}

			// Trims each cell by 0.5 mm so neighbouring columns do not touch.
			for(int i = 0; i < 10; i++)
				rfs[i].Width -= 0.5f;

			if(isTitle)
			{
				// Leading line breaks push each label down so all headings end on the third line,
				// just above the rule at 10.5.
				string [] strs = new string[]
				{"\n\nバーコード", "\n\n図書名", "\n\n著者名", "\n\n分類№", "\n\n叢書注記", "\n購入\n年度", "貸\n出\n中", "\n不\n明", "\n\n所在", "\n配架\n位置"};
				Font f = new Font("ＭＳ Ｐゴシック", 9, FontStyle.Italic);

				for(int i = 0 ; i < 10 ; )
					CJalvizaLib.DrawString(g, strs[i], f, Brushes.Black, rfs[i++]);
				g.DrawLine(pen, x, y+10+0.5f, x+CJalvizaLib.A4_PRINT_WIDTH, y+10+0.5f);
				return 10.5f;
			} // if(isTitle)
			else
			{
				Font f = new Font("ＭＳ Ｐゴシック", 9);
				float maxHeight = 0;
				string [] strs = new string[]{ "", "", "", "", "", "", "", "", "", ""};

				// The barcode column joins the registration number and kind code with a hyphen.
				strs[0] = dv[pos].Row[dsNoChecked.蔵書.登録番号Column.ToString()].ToString() + "-" + dv[pos].Row[dsNoChecked.蔵書.種別コードColumn.ToString()].ToString();
				strs[1] = dv[pos].Row[dsNoChecked.蔵書.図書名Column.ToString()].ToString();
				strs[2] = dv[pos].Row[dsNoChecked.蔵書.著者名Column.ToString()].ToString();
				strs[3] = dv[pos].Row[dsNoChecked.蔵書._分類_Column.ToString()].ToString();
				strs[4] = dv[pos].Row[dsNoChecked.蔵書.叢書注記Column.ToString()].ToString();
				strs[5] = dv[pos].Row[dsNoChecked.蔵書.購入年度Column.ToString()].ToString();
				// On-loan and missing flags print as a circle mark when true and stay blank
				// otherwise.
				if(Convert.ToBoolean(dv[pos].Row[dsNoChecked.蔵書.貸出中Column.ToString()]))
					strs[6] = "○";
				if(Convert.ToBoolean(dv[pos].Row[dsNoChecked.蔵書.不明Column.ToString()]))
					strs[7] = "○";
				strs[8] = dv[pos].Row[dsNoChecked.蔵書.所在Column.ToString()].ToString();
				strs[9] = dv[pos].Row[dsNoChecked.蔵書.配架位置Column.ToString()].ToString();

				for(int i = 0; i < 10 ; i++)
				{
					// Row height is the tallest of the ten cells after wrapping to their widths.
					float h = CJalvizaLib.MeasureString(g, strs[i], f, rfs[i].Size).Height;
					if(h > maxHeight)
						maxHeight = h;
				}
				// Returns 0 without drawing, which printNoChecked takes as the signal to start a
				// new page.
				if(y + maxHeight > CJalvizaLib.A4_PRINT_HEIGHT)
					return 0;

				for(int i = 0 ; i < 10 ; )
					CJalvizaLib.DrawString(g, strs[i], f, Brushes.Black, rfs[i++]);
				
				g.DrawLine(pen, x, y+maxHeight+1, x+CJalvizaLib.A4_PRINT_WIDTH, y+maxHeight+1);
				return maxHeight+1;
			}
		}

		private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Each pass, preview or print, starts from the first row of dvZosyo.
			printPos = 0;
		}

		private void printDocument1_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// After the preview pass, a print started from the preview dialog shows the counted
			// total and restarts at page one.
			isPreview = false;
			currentPage = 1;
		}

	}
}
