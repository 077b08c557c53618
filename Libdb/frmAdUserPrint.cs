/*
 * Builds a print list of library users and prints barcode labels for them, previewed through
 * printDocument1. Load fills the user grid from 図書館利用者 and the grade and class combos, then starts
 * in grade/class mode. In that mode, changing either combo refills 印刷リスト through myAddList and
 * myAddListClassSel, which also set each row's バーコード. In one-by-one mode, rows are added from the
 * user grid and removed singly. PrintPage lays out a 3 by 8 label grid per page in millimetres,
 * and the shared printPos carries the next row from one page to the next.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace Libdb
{
	public class frmAdUserPrint : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each page holds 3 labels across and 8 down, so 24 labels; each cell is 60 by 30 in
		/// millimetres once PrintPage sets PageUnit to Millimeter.
		/// </summary>
		const int USER_BARCORD_COUNT_H = 3;
		const int USER_BARCORD_COUNT_V = 8;
		const float USER_BARCORD_HEIGHT = 30.0f;
		const float USER_BARCORD_WIDTH = 60.0f;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.DataGrid dataGrid2;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnPreviewwithClass;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rdoUserSel;
		private System.Windows.Forms.RadioButton rdoClassSel;
		private System.Windows.Forms.ComboBox cmbGrade;
		private System.Windows.Forms.ComboBox cmbClass;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtNameFind;
		private System.Windows.Forms.Button btnNameFind;
		private System.Windows.Forms.Button btnAddList;
		private System.Windows.Forms.Button btnClearList;
		private System.Data.OleDb.OleDbConnection myConn;
		private System.Data.OleDb.OleDbDataAdapter daAllUserSel;
		private System.Data.OleDb.OleDbDataAdapter daDirectSel;
		private System.Data.OleDb.OleDbCommand oleDbSelectCommand3;
		private dsUserPrint dsUserPrint1;
		private System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn5;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn6;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn7;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn8;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn9;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn10;
		private System.Windows.Forms.Button btnDelUser;
		private System.Windows.Forms.Button btnPDFwithClass;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Lookup tables bound to the two combos; their columns are only added in myInitCombobox.
		/// </summary>
		private System.Data.DataTable dtGrade = new DataTable("学年");
		private System.Data.DataTable dtClass = new DataTable("組");
		/// <summary>
		/// Gates myAddList; it is set true once in Load and never cleared in this form.
		/// </summary>
		private bool blCanListSel;
		/// <summary>
		/// Index of the next 印刷リスト row to draw; it persists across PrintPage calls so each page
		/// continues where the last stopped, and is reset to 0 before each preview and at EndPrint.
		/// </summary>
		private int printPos = 0;

		public frmAdUserPrint()
		{
		  InitializeComponent();
		  // Set after InitializeComponent because that is where myConn is created; every adapter
		  // in this form uses it.
		  myConn.ConnectionString = CCounterWork.GetConnString();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdUserPrint));
			this.label1 = new System.Windows.Forms.Label();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.dsUserPrint1 = new Libdb.dsUserPrint();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGrid2 = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn9 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn10 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnPreviewwithClass = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rdoUserSel = new System.Windows.Forms.RadioButton();
			this.rdoClassSel = new System.Windows.Forms.RadioButton();
			this.cmbGrade = new System.Windows.Forms.ComboBox();
			this.cmbClass = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtNameFind = new System.Windows.Forms.TextBox();
			this.btnNameFind = new System.Windows.Forms.Button();
			this.btnAddList = new System.Windows.Forms.Button();
			this.btnClearList = new System.Windows.Forms.Button();
			this.btnDelUser = new System.Windows.Forms.Button();
			this.btnPDFwithClass = new System.Windows.Forms.Button();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
			this.daAllUserSel = new System.Data.OleDb.OleDbDataAdapter();
			this.daDirectSel = new System.Data.OleDb.OleDbDataAdapter();
			this.oleDbSelectCommand3 = new System.Data.OleDb.OleDbCommand();
			this.myConn = new System.Data.OleDb.OleDbConnection();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsUserPrint1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();

			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(304, 36);
			this.label1.TabIndex = 0;
			this.label1.Text = "利用者バーコード印刷";

			this.dataGrid1.CaptionText = "利用者リスト";
			this.dataGrid1.DataMember = "図書館利用者";
			this.dataGrid1.DataSource = this.dsUserPrint1;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(12, 76);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(268, 424);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle1});

			this.dsUserPrint1.DataSetName = "dsUserPrint";
			this.dsUserPrint1.Locale = new System.Globalization.CultureInfo("ja-JP");
			this.dsUserPrint1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;

			this.dataGridTableStyle1.DataGrid = this.dataGrid1;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn1,
																												  this.dataGridTextBoxColumn2,
																												  this.dataGridTextBoxColumn3,
																												  this.dataGridTextBoxColumn4,
																												  this.dataGridTextBoxColumn5});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "図書館利用者";

			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.HeaderText = "番号";
			this.dataGridTextBoxColumn1.MappingName = "利用者番号";
			this.dataGridTextBoxColumn1.Width = 60;

			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "氏名";
			this.dataGridTextBoxColumn2.MappingName = "氏名";
			this.dataGridTextBoxColumn2.Width = 70;

			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.HeaderText = "年";
			this.dataGridTextBoxColumn3.MappingName = "学年";
			this.dataGridTextBoxColumn3.Width = 23;

			this.dataGridTextBoxColumn4.Format = "";
			this.dataGridTextBoxColumn4.FormatInfo = null;
			this.dataGridTextBoxColumn4.HeaderText = "組";
			this.dataGridTextBoxColumn4.MappingName = "組";
			this.dataGridTextBoxColumn4.Width = 23;

			this.dataGridTextBoxColumn5.Format = "";
			this.dataGridTextBoxColumn5.FormatInfo = null;
			this.dataGridTextBoxColumn5.HeaderText = "番";
			this.dataGridTextBoxColumn5.MappingName = "番号";
			this.dataGridTextBoxColumn5.Width = 23;

			this.dataGrid2.CaptionText = "印刷リスト";
			this.dataGrid2.DataMember = "印刷リスト";
			this.dataGrid2.DataSource = this.dsUserPrint1;
			this.dataGrid2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid2.Location = new System.Drawing.Point(516, 72);
			this.dataGrid2.Name = "dataGrid2";
			this.dataGrid2.Size = new System.Drawing.Size(264, 332);
			this.dataGrid2.TabIndex = 2;
			this.dataGrid2.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle2});

			this.dataGridTableStyle2.DataGrid = this.dataGrid2;
			this.dataGridTableStyle2.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn6,
																												  this.dataGridTextBoxColumn7,
																												  this.dataGridTextBoxColumn8,
																												  this.dataGridTextBoxColumn9,
																												  this.dataGridTextBoxColumn10});
			this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle2.MappingName = "印刷リスト";

			this.dataGridTextBoxColumn6.Format = "";
			this.dataGridTextBoxColumn6.FormatInfo = null;
			this.dataGridTextBoxColumn6.HeaderText = "番号";
			this.dataGridTextBoxColumn6.MappingName = "利用者番号";
			this.dataGridTextBoxColumn6.Width = 55;

			this.dataGridTextBoxColumn7.Format = "";
			this.dataGridTextBoxColumn7.FormatInfo = null;
			this.dataGridTextBoxColumn7.HeaderText = "氏名";
			this.dataGridTextBoxColumn7.MappingName = "氏名";
			this.dataGridTextBoxColumn7.Width = 75;

			this.dataGridTextBoxColumn8.Format = "";
			this.dataGridTextBoxColumn8.FormatInfo = null;
			this.dataGridTextBoxColumn8.HeaderText = "年";
			this.dataGridTextBoxColumn8.MappingName = "学年";
			this.dataGridTextBoxColumn8.Width = 23;

			this.dataGridTextBoxColumn9.Format = "";
			this.dataGridTextBoxColumn9.FormatInfo = null;
			this.dataGridTextBoxColumn9.HeaderText = "組";
			this.dataGridTextBoxColumn9.MappingName = "組";
			this.dataGridTextBoxColumn9.Width = 23;

			this.dataGridTextBoxColumn10.Format = "";
			this.dataGridTextBoxColumn10.FormatInfo = null;
			this.dataGridTextBoxColumn10.HeaderText = "番";
			this.dataGridTextBoxColumn10.MappingName = "番号";
			this.dataGridTextBoxColumn10.Width = 23;

			this.btnExit.Location = new System.Drawing.Point(700, 488);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 23);
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "終了";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);

			this.btnPreviewwithClass.Location = new System.Drawing.Point(508, 448);
			this.btnPreviewwithClass.Name = "btnPreviewwithClass";
			this.btnPreviewwithClass.Size = new System.Drawing.Size(116, 32);
			this.btnPreviewwithClass.TabIndex = 4;
			this.btnPreviewwithClass.Text = "印刷プレビュー";
			this.btnPreviewwithClass.Click += new System.EventHandler(this.btnPreviewwithClass_Click);

			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdoUserSel,
																					this.rdoClassSel});
			this.groupBox1.Location = new System.Drawing.Point(300, 84);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(196, 84);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "印刷リストへの追加方法";

			this.rdoUserSel.Location = new System.Drawing.Point(12, 52);
			this.rdoUserSel.Name = "rdoUserSel";
			this.rdoUserSel.Size = new System.Drawing.Size(176, 24);
			this.rdoUserSel.TabIndex = 1;
			this.rdoUserSel.Text = "利用者リストから一人ずつ追加";
			this.rdoUserSel.CheckedChanged += new System.EventHandler(this.myRadioChanged);

			this.rdoClassSel.Location = new System.Drawing.Point(12, 24);
			this.rdoClassSel.Name = "rdoClassSel";
			this.rdoClassSel.Size = new System.Drawing.Size(132, 24);
			this.rdoClassSel.TabIndex = 0;
			this.rdoClassSel.Text = "学年・組指定で追加";
			this.rdoClassSel.CheckedChanged += new System.EventHandler(this.myRadioChanged);

			this.cmbGrade.Location = new System.Drawing.Point(300, 196);
			this.cmbGrade.Name = "cmbGrade";
			this.cmbGrade.Size = new System.Drawing.Size(60, 20);
			this.cmbGrade.TabIndex = 6;
			this.cmbGrade.SelectedIndexChanged += new System.EventHandler(this.cmbGrade_SelectedIndexChanged);

			this.cmbClass.Location = new System.Drawing.Point(388, 196);
			this.cmbClass.Name = "cmbClass";
			this.cmbClass.Size = new System.Drawing.Size(60, 20);
			this.cmbClass.TabIndex = 7;
			this.cmbClass.SelectedIndexChanged += new System.EventHandler(this.cmbClass_SelectedIndexChanged);

			this.label2.Location = new System.Drawing.Point(364, 200);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(20, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "年";

			this.label3.Location = new System.Drawing.Point(452, 200);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(20, 16);
			this.label3.TabIndex = 9;
			this.label3.Text = "組";

			this.label4.Location = new System.Drawing.Point(308, 252);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "利用者名検索";
			this.label4.Visible = false;

			this.txtNameFind.Location = new System.Drawing.Point(308, 272);
			this.txtNameFind.Name = "txtNameFind";
			this.txtNameFind.Size = new System.Drawing.Size(100, 19);
			this.txtNameFind.TabIndex = 11;
			this.txtNameFind.Visible = false;

			this.btnNameFind.Location = new System.Drawing.Point(412, 272);
			this.btnNameFind.Name = "btnNameFind";
			this.btnNameFind.Size = new System.Drawing.Size(52, 20);
			this.btnNameFind.TabIndex = 12;
			this.btnNameFind.Text = "検索";
			this.btnNameFind.Visible = false;
			this.btnNameFind.Click += new System.EventHandler(this.btnNameFind_Click);

			this.btnAddList.Location = new System.Drawing.Point(308, 296);
			this.btnAddList.Name = "btnAddList";
			this.btnAddList.Size = new System.Drawing.Size(116, 23);
			this.btnAddList.TabIndex = 13;
			this.btnAddList.Text = "印刷リストに追加";
			this.btnAddList.Click += new System.EventHandler(this.btnAddList_Click);

			this.btnClearList.Location = new System.Drawing.Point(516, 408);
			this.btnClearList.Name = "btnClearList";
			this.btnClearList.Size = new System.Drawing.Size(108, 24);
			this.btnClearList.TabIndex = 14;
			this.btnClearList.Text = "印刷リスト　全削除";
			this.btnClearList.Click += new System.EventHandler(this.btnClearList_Click);

			this.daAllUserSel.SelectCommand = this.oleDbSelectCommand1;
			this.daAllUserSel.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																								   new System.Data.Common.DataTableMapping("Table", "図書館利用者", new System.Data.Common.DataColumnMapping[] {
																																																new System.Data.Common.DataColumnMapping("学年", "学年"),
																																																new System.Data.Common.DataColumnMapping("氏名", "氏名"),
																																																new System.Data.Common.DataColumnMapping("組", "組"),
																																																new System.Data.Common.DataColumnMapping("番号", "番号"),
																																																new System.Data.Common.DataColumnMapping("利用者番号", "利用者番号")})});
			this.oleDbSelectCommand1.CommandText = "SELECT 学年, 氏名, 組, 番号, 利用者番号 FROM 図書館利用者 ORDER BY 利用者番号";
			this.oleDbSelectCommand1.Connection = this.myConn;

			this.daDirectSel.SelectCommand = this.oleDbSelectCommand3;
			this.daDirectSel.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																								  new System.Data.Common.DataTableMapping("Table", "印刷リスト", new System.Data.Common.DataColumnMapping[] {
																																																	new System.Data.Common.DataColumnMapping("学年", "学年"),
																																																	new System.Data.Common.DataColumnMapping("氏名", "氏名"),
																																																	new System.Data.Common.DataColumnMapping("組", "組"),
																																																	new System.Data.Common.DataColumnMapping("番号", "番号"),
																																																	new System.Data.Common.DataColumnMapping("利用者番号", "利用者番号")})});
			this.oleDbSelectCommand3.CommandText = "SELECT 学年, 氏名, 組, 番号, 利用者番号 FROM 図書館利用者 WHERE (利用者番号 = ?)";
			this.oleDbSelectCommand3.Connection = this.myConn;
			this.oleDbSelectCommand3.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
																													  new System.Data.OleDb.OleDbParameter("利用者番号", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "利用者番号", System.Data.DataRowVersion.Current, null)});

			this.btnDelUser.Location = new System.Drawing.Point(632, 408);
			this.btnDelUser.Name = "btnDelUser";
			this.btnDelUser.Size = new System.Drawing.Size(88, 23);
			this.btnDelUser.TabIndex = 15;
			this.btnDelUser.Text = "1利用者削除";
			this.btnDelUser.Click += new System.EventHandler(this.btnDelUser_Click);

			this.btnPDFwithClass.Location = new System.Drawing.Point(628, 448);
			this.btnPDFwithClass.Name = "btnPDFwithClass";
			this.btnPDFwithClass.Size = new System.Drawing.Size(60, 32);
			this.btnPDFwithClass.TabIndex = 16;
			this.btnPDFwithClass.Text = "PDF";
			this.btnPDFwithClass.Visible = false;
			this.btnPDFwithClass.Click += new System.EventHandler(this.btnPDFwithClass_Click);

			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			this.printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_EndPrint);
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.Visible = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(792, 525);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnPDFwithClass,
																		  this.btnDelUser,
																		  this.btnClearList,
																		  this.btnAddList,
																		  this.btnNameFind,
																		  this.txtNameFind,
																		  this.label4,
																		  this.label3,
																		  this.label2,
																		  this.cmbClass,
																		  this.cmbGrade,
																		  this.groupBox1,
																		  this.btnPreviewwithClass,
																		  this.btnExit,
																		  this.dataGrid2,
																		  this.dataGrid1,
																		  this.label1});
			this.Name = "frmAdUserPrint";
			this.Text = "利用者バーコード印刷";
			this.Load += new System.EventHandler(this.frmAdUserPrint_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsUserPrint1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void frmAdUserPrint_Load(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Fills the left-hand grid with all users ordered by user number.
			daAllUserSel.Fill(this.dsUserPrint1, "図書館利用者");
			myInitCombobox();
			rdoClassSel.Checked = true;
			blCanListSel = true;
			// With class mode now checked, this clears the list and runs
			// cmbGrade_SelectedIndexChanged, which fills it for the default grade and class.
			myRadioChanged(sender, new System.EventArgs());
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void myInitCombobox()
		{
			OleDbDataAdapter daG = new OleDbDataAdapter("SELECT 学年コード, 学年 FROM 選択用（学年）", myConn);
			OleDbDataAdapter daC = new OleDbDataAdapter("SELECT クラスコード, クラス FROM 選択用（組）", myConn);

			// Columns are added without checking, so this relies on being called once; a second
			// call would fail on duplicate column names.
			dtGrade.Columns.Add("学年コード");
			dtGrade.Columns.Add("学年");
			dtClass.Columns.Add("クラスコード");
			dtClass.Columns.Add("クラス");

			daG.Fill(dtGrade);
			daC.Fill(dtClass);

			this.cmbGrade.DataSource = dtGrade;
			this.cmbGrade.DisplayMember = "学年";
			this.cmbGrade.ValueMember = "学年コード";
			this.cmbClass.DataSource = dtClass;
			this.cmbClass.DisplayMember = "クラス";
			this.cmbClass.ValueMember = "クラスコード";
			// The grade code is a string and the class code a number;
			// cmbGrade_SelectedIndexChanged then decides, from whether the grade code is numeric,
			// if the class combo is shown.
			this.cmbGrade.SelectedValue = "T";
			this.cmbClass.SelectedValue = 0;
			
		}

		private void cmbGrade_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ComboBox cmb = this.cmbGrade;
			// A numeric grade code shows the class combo and its label; any other code hides them
			// and resets the class to 0, and myAddListClassSel then filters by grade alone.
			this.cmbClass.Visible = this.label3.Visible = CJalvizaLib.IsNumeric(cmb.SelectedValue.ToString());
			if(!this.cmbClass.Visible)
			{
				this.cmbClass.SelectedValue = 0;
			}

			myAddList();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void myRadioChanged(object sender, System.EventArgs e)
		{
			bool blTemp;

			blTemp = rdoClassSel.Checked;
			//印刷リストクリア
			this.dsUserPrint1.印刷リスト.Clear();

			// Switching mode always empties the print list; class mode shows the combos,
			// one-by-one mode shows the add and delete buttons instead.
			this.cmbGrade.Visible = this.cmbClass.Visible = this.label2.Visible = this.label3.Visible = blTemp;
			this.btnAddList.Visible = this.btnDelUser.Visible = !blTemp;

			if(blTemp)
			{
				// In one-by-one mode the list stays empty until users are added from the grid.
				cmbGrade_SelectedIndexChanged(sender, new EventArgs());
			}
		}

		private void myAddListClassSel()
		{
			OleDbDataAdapter da = null;

			Cursor.Current = Cursors.WaitCursor;

			// The '?' placeholders are positional, so the parameters must be added in the same
			// order as they appear in the SQL: grade first, then class.
			if(CJalvizaLib.IsNumeric((string)cmbGrade.SelectedValue))		//学年の数値
			{
				da = new OleDbDataAdapter("SELECT 学年, 氏名, 組, 番号, 利用者番号 FROM 図書館利用者 WHERE (学年 Like ? AND 組 = ?) ORDER BY 番号", myConn);
				da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("学年", OleDbType.VarWChar, (string)cmbGrade.SelectedValue));
				da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("組", OleDbType.Integer, Convert.ToInt32(cmbClass.SelectedValue)));
			}
			else
			{
				da = new OleDbDataAdapter("SELECT 学年, 氏名, 組, 番号, 利用者番号 FROM 図書館利用者 WHERE (学年 Like ?) ORDER BY 番号", myConn);
				da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("学年", OleDbType.VarWChar, (string)cmbGrade.SelectedValue));
			}
			// Fill appends to 印刷リスト, which is why myAddList clears it first; the rows come out
			// ordered by 番号.
			da.Fill(this.dsUserPrint1, "印刷リスト");
			Cursor.Current = Cursors.Default;
		}

		private void myAddList()
		{
			// This stays false until Load has checked the radio, so combo and radio events raised
			// while binding and checking it do not fill the list; Load's own call then fills it.
			if(blCanListSel)
			{
				//印刷リストクリア
				this.dsUserPrint1.印刷リスト.Clear();
				myAddListClassSel();
				//バーコード印字内容
				foreach(DataRow dr in this.dsUserPrint1.印刷リスト.Rows)
				{
					// The text is drawn in the NW-7 font by printUserOne; for user number 123 the
					// field becomes "a123a".
					dr["バーコード"] = "a" + dr["利用者番号"].ToString() + "a";
				}
			}
		}

		private void cmbClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			myAddList();
		}

		private void btnAddList_Click(object sender, System.EventArgs e)
		{
			// Column 0 of the user grid is 利用者番号 per dataGridTableStyle1, so nKey is the selected
			// user's number.
			OleDbDataAdapter da = new OleDbDataAdapter("SELECT 学年, 氏名, 組, 番号, 利用者番号 FROM 図書館利用者 WHERE (利用者番号 Like ?)", myConn);
			Int64 nKey;
			nKey = Convert.ToInt64(dataGrid1[dataGrid1.CurrentRowIndex, 0]);

			da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("利用者番号", OleDbType.Integer, nKey));
			// Since Rows.Find works on 利用者番号 as the table key, filling the same user twice updates
			// the existing row rather than adding a second one.
			da.Fill(this.dsUserPrint1, "印刷リスト");
			//バーコード印字内容
			DataRow dr = this.dsUserPrint1.印刷リスト.Rows.Find(nKey);
			dr["バーコード"] = "a" + nKey + "a";
		}

		private void btnClearList_Click(object sender, System.EventArgs e)
		{
			this.dsUserPrint1.印刷リスト.Clear();
		}

		///1利用者削除
		private void btnDelUser_Click(object sender, System.EventArgs e)
		{
			Int64 nKey;
			// Column 0 of the print grid is 利用者番号 per dataGridTableStyle2.
			nKey = Convert.ToInt64(dataGrid2[dataGrid2.CurrentCell.RowNumber, 0]);
			DataRow dr = this.dsUserPrint1.印刷リスト.Rows.Find(nKey);
			dr.Delete();
			// The list is not saved, so the row leaves the list at once and is not printed.
			dr.AcceptChanges();
		}

		private void btnPreviewwithClass_Click(object sender, System.EventArgs e)
		{
			initPrintPreviewDialog();
		}

		private void btnPDFwithClass_Click(object sender, System.EventArgs e)
		{
			frmWait fw = new frmWait("しばらくお待ちください", true);
			CJalvizaLib.PDFSaveDialog("PDF作成", "");
			fw.Label.Text = "PDF生成中";
			fw.Show();
			fw.Close();
		}

		private void btnNameFind_Click(object sender, System.EventArgs e)
		{
		}

		private void initPrintPreviewDialog()
		{
			// An empty list shows a message and opens no preview.
			if(dsUserPrint1.印刷リスト.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show("印刷する情報がありません"
					, "", System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}

			// A dialog opened with Show is disposed when closed, so a new one is created for each
			// later preview.
			if(printPreviewDialog1.IsDisposed)
			{
				this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			}

			// Starts the preview from the first row of the list.
			printPos = 0;
			printPreviewDialog1.Document = this.printDocument1;
			// プレビューのたびに印刷の仕方を戻す（Monoでは前のプレビューのものが残り、２回目のプレビューが空になる）。
			printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
			// Opens the preview as a non-modal child of the same MDI parent as this form.
			printPreviewDialog1.MdiParent = this.MdiParent;
			CJalvizaLib.addMouseWheel2PrintPreviewDialog(printPreviewDialog1);
			printPreviewDialog1.Show();
		}

		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// Settings are reloaded for every page, so the margins come from the saved values at
			// the time each page is drawn.
			CAppSetting app = new CAppSetting();
			app.LoadAppSetting();
			float fx, fy;
			float ostrY;
			fx = app.UserBarcordPrintMarginX;
			fy = app.UserBarcordPrintMarginY;
			// The title box is 100 by 9 at the margin; the date box starts 100 to its right and 5
			// lower, and is right-aligned.
			RectangleF rfTitle = new RectangleF(fx, fy, 100, 9);
			RectangleF rfDate = new RectangleF(fx + 100, fy + 5, USER_BARCORD_WIDTH, 5);

			e.Graphics.PageUnit = GraphicsUnit.Millimeter;

			// The title appears only in class mode, for example the grade text, a space, then the
			// class text.
			if (rdoClassSel.Checked)
			{
				//タイトル文字列
				string sTitle = cmbGrade.Text +" "+ cmbClass.Text;
				Font ftTitle = new Font("ＭＳ Ｐゴシック", 24);
				CJalvizaLib.DrawString(e.Graphics, sTitle, ftTitle, Brushes.Black, rfTitle);
				ftTitle.Dispose();
			}

			//日付
			Font ftDate = new Font("ＭＳ Ｐゴシック", 9);
			string sDate = "印刷日　　" + System.DateTime.Today.ToString("d");
			StringFormat sfDate = new StringFormat();
			sfDate.Alignment = StringAlignment.Far;
			CJalvizaLib.DrawString(e.Graphics, sDate, ftDate, Brushes.Black, rfDate, sfDate);
			ftDate.Dispose();
			sfDate.Dispose();

			// Labels start 12 below the title box, so at fy + 9 + 12 = fy + 21.
			ostrY = fy + rfTitle.Height + 12;

			// Worked example with 50 rows: page 1 draws rows 0 to 23 and page 2 rows 24 to 47,
			// both with HasMorePages true. Page 3 draws 48 and 49, breaks, and every remaining
			// grid row breaks at once, leaving HasMorePages false.
			for (int vcnt = 0; vcnt < (USER_BARCORD_COUNT_V); vcnt++)
			{
				for (int hcnt = 0; hcnt < USER_BARCORD_COUNT_H; hcnt++)
				{
					if (dsUserPrint1.印刷リスト.Count == printPos)
					{
						e.HasMorePages = false;
						break;
					}
					// Columns sit at the margin, margin + 60 and margin + 120.
					printUserOne(e.Graphics, printPos++, fx, ostrY);
					fx += USER_BARCORD_WIDTH;
				}
				// Moves back to the left margin and 30 down for the next grid row.
				fx = app.UserBarcordPrintMarginX;
				ostrY += USER_BARCORD_HEIGHT;

				if (dsUserPrint1.印刷リスト.Count == printPos)
				{
					e.HasMorePages = false;
				}
				else
				{
					e.HasMorePages = true;
				}
			}
		}

		private void printUserOne(System.Drawing.Graphics g, int pos, float x, float y)
		{
			// Within a cell: a 14 by 4 number box at top left with a 30 wide name box beside it.
			// The same barcode text is drawn twice, 44 wide, at y + 5 (10 high) and at y + 8 (5
			// high). The readable text goes at y + 14, 4 high.
			RectangleF rfNum = new RectangleF(x, y, 14, 4);
			RectangleF rfName = rfNum;
			rfName.X = x + rfNum.Width;
			rfName.Width = USER_BARCORD_HEIGHT;//フォントによってこのサイズは変動するので注意
			RectangleF rfBarCord1 = new RectangleF(x, y + rfNum.Height + 1, rfNum.Width + rfName.Width, 10);
			RectangleF rfBarCord2 = rfBarCord1;
			rfBarCord2.Y += 3;
			rfBarCord2.Height = 5;
			RectangleF rfBarCord = new RectangleF(x, rfBarCord2.Y + rfBarCord2.Height + 1, rfBarCord1.Width, 4);

			Font ftNum = new Font("ＭＳ Ｐゴシック", 12);
			Font ftName = new Font("ＭＳ Ｐゴシック", 12);		//もしフォントのサイズを変更すると、長い氏名が見切れます。その為、rfNameの高さも調べて修正してください。
			Font ftBarCord = new Font("NW-7", 16);
			Font ftBarCord2 = new Font("ＭＳ Ｐゴシック", 9);
			StringFormat sfBarCord = new StringFormat();
			sfBarCord.Alignment = StringAlignment.Center;
			if (rdoClassSel.Checked)
			{
				// The per-class number is drawn only in class mode; the name and barcodes are
				// drawn in both modes.
				CJalvizaLib.DrawString(g, this.dsUserPrint1.印刷リスト[pos].番号.ToString(), ftNum, Brushes.Black, rfNum);
			}
			CJalvizaLib.DrawString(g, this.dsUserPrint1.印刷リスト[pos].氏名, ftName, Brushes.Black, rfName);
			CJalvizaLib.DrawString(g, this.dsUserPrint1.印刷リスト[pos].バーコード, ftBarCord, Brushes.Black, rfBarCord1, sfBarCord);
			CJalvizaLib.DrawString(g, this.dsUserPrint1.印刷リスト[pos].バーコード, ftBarCord, Brushes.Black, rfBarCord2, sfBarCord);
			CJalvizaLib.DrawString(g, this.dsUserPrint1.印刷リスト[pos].バーコード, ftBarCord2, Brushes.Black, rfBarCord, sfBarCord);
			ftNum.Dispose();
			ftName.Dispose();
			ftBarCord.Dispose();
			ftBarCord2.Dispose();
			sfBarCord.Dispose();
		}

		private void printDocument1_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Printing from the preview runs the document again, so the index must be back at 0
			// for that run to start at the first row.
			printPos = 0;
		}
	}
}
