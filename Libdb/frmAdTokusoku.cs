/*
 * Builds and prints reminders for library loans. On load the form fills a typed DataSet with loans
 * whose due date is checked against today, the books currently lent out and user addresses, then
 * adds each loan's book title and grade text. The radio buttons rebuild the 印刷用 table from those
 * loans by grade, user kind, days overdue or hand picking, and dataGrid2 shows that table. The two
 * preview buttons set printtype and open a non-modal preview; each PrintPage call then draws
 * either A4 letters, two users per sheet, or postcards, two columns of up to five per sheet.
 * nextUserPos carries the index of the next user to draw from one page to the next and is reset to
 * 0 when the last user is drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Libdb
{
    /// <summary>
    /// frmAdTokusoku の概要の説明です。
    /// </summary>
    public class frmAdTokusoku : Form
    {
        /// <summary>
        /// Chooses the layout in printDocument1_PrintPage; NO_PRINT is the starting value, so a
        /// page printed before either preview button is pressed draws nothing.
        /// </summary>
        private enum PrintType
        {
            Tokusoku       = 0, // 督促状印刷
            TokusokuHagaki = 1, // 督促はがき印刷
            NO_PRINT       = 2
        }

        /// <summary>
        /// Width in millimetres of the dashed separator on each postcard, since pages are drawn
        /// with GraphicsUnit.Millimeter.
        /// </summary>
        private const float HAGAKI_WIDTH = 80.0f; // はがきの横幅の上限

        private OleDbConnection   myConn;
        /// <summary>
        /// Set by the two preview buttons before the preview is shown, because the PrintPage
        /// handler reads it on every page.
        /// </summary>
        private PrintType         printtype = PrintType.NO_PRINT;
        /// <summary>
        /// Added to the detail height in drawTokusokuOneUser's return value as the gap after one
        /// letter, in millimetres.
        /// </summary>
        private const float       INTERVAL = 20.0f; // 督促状印刷時の行間隔

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdoPrintAll;
        private System.Windows.Forms.RadioButton rdoStudentAll;
        private System.Windows.Forms.RadioButton rdoStudentSel;
        private System.Windows.Forms.RadioButton rdoGraduator;
        private System.Windows.Forms.RadioButton rdoTeacher;
        private System.Windows.Forms.RadioButton rdoNissu;
        private System.Windows.Forms.RadioButton rdoSelect;
        private System.Windows.Forms.TextBox txtGrade;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNissu;
        private System.Data.OleDb.OleDbDataAdapter daUser;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
        private System.Data.OleDb.OleDbDataAdapter daBook;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommand2;
        private dsTokusoku dsTokusoku1;
        private System.Windows.Forms.DataGrid dataGrid1;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn5;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn6;
        private System.Windows.Forms.DataGrid dataGrid2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn7;
        private System.Windows.Forms.Button btnAddList;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnTokusokujoPrint;
        private System.Windows.Forms.Button btnHagakiPrint;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn8;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn9;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn10;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn11;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn12;
        private System.Data.OleDb.OleDbDataAdapter daAdress;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommand3;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        // 郵便番号印刷の際、印刷の終了判定に必要だった
        private int               nextUserPos;

        /// <summary>
        /// frmAdTokusoku クラスのインスタンスを初期化します
        /// </summary>
        public frmAdTokusoku()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            // データベースに接続
            myConn.ConnectionString = CCounterWork.GetConnString();
        }
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed components are released on the disposing path; base.Dispose runs in
            // both cases.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdTokusoku));
            this.myConn = new System.Data.OleDb.OleDbConnection();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGrade = new System.Windows.Forms.TextBox();
            this.rdoPrintAll = new System.Windows.Forms.RadioButton();
            this.rdoStudentAll = new System.Windows.Forms.RadioButton();
            this.rdoStudentSel = new System.Windows.Forms.RadioButton();
            this.rdoGraduator = new System.Windows.Forms.RadioButton();
            this.rdoTeacher = new System.Windows.Forms.RadioButton();
            this.rdoNissu = new System.Windows.Forms.RadioButton();
            this.rdoSelect = new System.Windows.Forms.RadioButton();
            this.txtNissu = new System.Windows.Forms.TextBox();
            this.daUser = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
            this.daBook = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommand2 = new System.Data.OleDb.OleDbCommand();
            this.dsTokusoku1 = new dsTokusoku();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGrid2 = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn9 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn10 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn11 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn12 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.btnAddList = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnTokusokujoPrint = new System.Windows.Forms.Button();
            this.btnHagakiPrint = new System.Windows.Forms.Button();
            this.daAdress = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommand3 = new System.Data.OleDb.OleDbCommand();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsTokusoku1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 36);
            this.label1.TabIndex = 0;
            this.label1.Text = "督促状印刷";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtGrade);
            this.groupBox1.Controls.Add(this.rdoPrintAll);
            this.groupBox1.Controls.Add(this.rdoStudentAll);
            this.groupBox1.Controls.Add(this.rdoStudentSel);
            this.groupBox1.Controls.Add(this.rdoGraduator);
            this.groupBox1.Controls.Add(this.rdoTeacher);
            this.groupBox1.Controls.Add(this.rdoNissu);
            this.groupBox1.Controls.Add(this.rdoSelect);
            this.groupBox1.Controls.Add(this.txtNissu);
            this.groupBox1.Location = new System.Drawing.Point(496, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(276, 212);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "印刷の方法";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(156, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "年";
            // 
            // label2
            // 
            this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.Location = new System.Drawing.Point(216, 160);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "日";
            // 
            // txtGrade
            // 
            this.txtGrade.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtGrade.Location = new System.Drawing.Point(116, 84);
            this.txtGrade.Name = "txtGrade";
            this.txtGrade.Size = new System.Drawing.Size(36, 19);
            this.txtGrade.TabIndex = 1;
            // 
            // rdoPrintAll
            // 
            this.rdoPrintAll.Location = new System.Drawing.Point(20, 24);
            this.rdoPrintAll.Name = "rdoPrintAll";
            this.rdoPrintAll.Size = new System.Drawing.Size(80, 24);
            this.rdoPrintAll.TabIndex = 0;
            this.rdoPrintAll.Text = "すべて印刷";
            this.rdoPrintAll.CheckedChanged += new System.EventHandler(this.rdoPrintAll_CheckedChanged);
            // 
            // rdoStudentAll
            // 
            this.rdoStudentAll.Location = new System.Drawing.Point(20, 56);
            this.rdoStudentAll.Name = "rdoStudentAll";
            this.rdoStudentAll.Size = new System.Drawing.Size(60, 24);
            this.rdoStudentAll.TabIndex = 0;
            this.rdoStudentAll.Text = "在校生";
            this.rdoStudentAll.CheckedChanged += new System.EventHandler(this.rdoStudentAll_CheckedChanged);
            // 
            // rdoStudentSel
            // 
            this.rdoStudentSel.Location = new System.Drawing.Point(20, 80);
            this.rdoStudentSel.Name = "rdoStudentSel";
            this.rdoStudentSel.Size = new System.Drawing.Size(92, 24);
            this.rdoStudentSel.TabIndex = 0;
            this.rdoStudentSel.Text = "指定した学年";
            this.rdoStudentSel.CheckedChanged += new System.EventHandler(this.rdoStudentSel_CheckedChanged);
            // 
            // rdoGraduator
            // 
            this.rdoGraduator.Location = new System.Drawing.Point(20, 104);
            this.rdoGraduator.Name = "rdoGraduator";
            this.rdoGraduator.Size = new System.Drawing.Size(60, 24);
            this.rdoGraduator.TabIndex = 0;
            this.rdoGraduator.Text = "卒業生";
            this.rdoGraduator.CheckedChanged += new System.EventHandler(this.rdoGraduator_CheckedChanged);
            // 
            // rdoTeacher
            // 
            this.rdoTeacher.Location = new System.Drawing.Point(20, 128);
            this.rdoTeacher.Name = "rdoTeacher";
            this.rdoTeacher.Size = new System.Drawing.Size(60, 24);
            this.rdoTeacher.TabIndex = 0;
            this.rdoTeacher.Text = "教職員";
            this.rdoTeacher.CheckedChanged += new System.EventHandler(this.rdoTeacher_CheckedChanged);
            // 
            // rdoNissu
            // 
            this.rdoNissu.Location = new System.Drawing.Point(20, 152);
            this.rdoNissu.Name = "rdoNissu";
            this.rdoNissu.Size = new System.Drawing.Size(136, 24);
            this.rdoNissu.TabIndex = 0;
            this.rdoNissu.Text = "指定日数以上の延滞";
            this.rdoNissu.CheckedChanged += new System.EventHandler(this.rdoNissu_CheckedChanged);
            // 
            // rdoSelect
            // 
            this.rdoSelect.Location = new System.Drawing.Point(20, 176);
            this.rdoSelect.Name = "rdoSelect";
            this.rdoSelect.Size = new System.Drawing.Size(120, 24);
            this.rdoSelect.TabIndex = 0;
            this.rdoSelect.Text = "リストから直接選択";
            this.rdoSelect.CheckedChanged += new System.EventHandler(this.rdoSelect_CheckedChanged);
            // 
            // txtNissu
            // 
            this.txtNissu.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtNissu.Location = new System.Drawing.Point(160, 156);
            this.txtNissu.Name = "txtNissu";
            this.txtNissu.Size = new System.Drawing.Size(52, 19);
            this.txtNissu.TabIndex = 1;
            // 
            // daUser
            // 
            this.daUser.SelectCommand = this.oleDbSelectCommand1;
            this.daUser.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "図書館利用者", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("貸出コード", "貸出コード"),
                    new System.Data.Common.DataColumnMapping("利用者番号", "利用者番号"),
                    new System.Data.Common.DataColumnMapping("氏名", "氏名"),
                    new System.Data.Common.DataColumnMapping("学年", "学年"),
                    new System.Data.Common.DataColumnMapping("組", "組"),
                    new System.Data.Common.DataColumnMapping("番号", "番号"),
                    new System.Data.Common.DataColumnMapping("貸出図書番号", "貸出図書番号"),
                    new System.Data.Common.DataColumnMapping("返却日", "返却日")})});
            // 
            // oleDbSelectCommand1
            // 
            this.oleDbSelectCommand1.CommandText = resources.GetString("oleDbSelectCommand1.CommandText");
            this.oleDbSelectCommand1.Connection = this.myConn;
            this.oleDbSelectCommand1.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
                new System.Data.OleDb.OleDbParameter("返却日", System.Data.OleDb.OleDbType.DBDate, 0, "返却日")});
            // 
            // daBook
            // 
            this.daBook.SelectCommand = this.oleDbSelectCommand2;
            this.daBook.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "蔵書", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("図書名", "図書名"),
                    new System.Data.Common.DataColumnMapping("内部図書番号", "内部図書番号")})});
            // 
            // oleDbSelectCommand2
            // 
            this.oleDbSelectCommand2.CommandText = "SELECT 図書名, 内部図書番号 FROM 蔵書 WHERE (貸出中 = true)";
            this.oleDbSelectCommand2.Connection = this.myConn;
            // 
            // dsTokusoku1
            // 
            this.dsTokusoku1.DataSetName = "6";
            this.dsTokusoku1.Locale = new System.Globalization.CultureInfo("ja-JP");
            this.dsTokusoku1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dataGrid1
            // 
            this.dataGrid1.CaptionText = "貸出延滞リスト";
            this.dataGrid1.DataMember = "図書館利用者";
            this.dataGrid1.DataSource = this.dsTokusoku1;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(12, 60);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.Size = new System.Drawing.Size(468, 292);
            this.dataGrid1.TabIndex = 2;
            this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
                this.dataGridTableStyle1});
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.dataGrid1;
            this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                this.dataGridTextBoxColumn7,
                this.dataGridTextBoxColumn1,
                this.dataGridTextBoxColumn2,
                this.dataGridTextBoxColumn3,
                this.dataGridTextBoxColumn5,
                this.dataGridTextBoxColumn4,
                this.dataGridTextBoxColumn6});
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "図書館利用者";
            // 
            // dataGridTextBoxColumn7
            // 
            this.dataGridTextBoxColumn7.Format = "";
            this.dataGridTextBoxColumn7.FormatInfo = null;
            this.dataGridTextBoxColumn7.HeaderText = "貸出コード";
            this.dataGridTextBoxColumn7.MappingName = "貸出コード";
            this.dataGridTextBoxColumn7.Width = 0;
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.HeaderText = "利用者番号";
            this.dataGridTextBoxColumn1.MappingName = "利用者番号";
            this.dataGridTextBoxColumn1.Width = 68;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            this.dataGridTextBoxColumn2.HeaderText = "氏名";
            this.dataGridTextBoxColumn2.MappingName = "氏名";
            this.dataGridTextBoxColumn2.Width = 70;
            // 
            // dataGridTextBoxColumn3
            // 
            this.dataGridTextBoxColumn3.Format = "";
            this.dataGridTextBoxColumn3.FormatInfo = null;
            this.dataGridTextBoxColumn3.HeaderText = "学年";
            this.dataGridTextBoxColumn3.MappingName = "学年文字列";
            this.dataGridTextBoxColumn3.Width = 30;
            // 
            // dataGridTextBoxColumn5
            // 
            this.dataGridTextBoxColumn5.Format = "";
            this.dataGridTextBoxColumn5.FormatInfo = null;
            this.dataGridTextBoxColumn5.HeaderText = "組";
            this.dataGridTextBoxColumn5.MappingName = "組";
            this.dataGridTextBoxColumn5.NullText = "--";
            this.dataGridTextBoxColumn5.Width = 30;
            // 
            // dataGridTextBoxColumn4
            // 
            this.dataGridTextBoxColumn4.Format = "";
            this.dataGridTextBoxColumn4.FormatInfo = null;
            this.dataGridTextBoxColumn4.HeaderText = "図書名";
            this.dataGridTextBoxColumn4.MappingName = "図書名";
            this.dataGridTextBoxColumn4.Width = 120;
            // 
            // dataGridTextBoxColumn6
            // 
            this.dataGridTextBoxColumn6.Format = "yyyy/MM/dd";
            this.dataGridTextBoxColumn6.FormatInfo = null;
            this.dataGridTextBoxColumn6.HeaderText = "返却日";
            this.dataGridTextBoxColumn6.MappingName = "返却日";
            this.dataGridTextBoxColumn6.Width = 75;
            // 
            // dataGrid2
            // 
            this.dataGrid2.CaptionText = "督促状印刷リスト　　(このリストにある貸出が印刷されます)";
            this.dataGrid2.DataMember = "印刷用";
            this.dataGrid2.DataSource = this.dsTokusoku1;
            this.dataGrid2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid2.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.dataGrid2.Location = new System.Drawing.Point(12, 376);
            this.dataGrid2.Name = "dataGrid2";
            this.dataGrid2.ReadOnly = true;
            this.dataGrid2.Size = new System.Drawing.Size(468, 156);
            this.dataGrid2.TabIndex = 3;
            this.dataGrid2.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
                this.dataGridTableStyle2});
            // 
            // dataGridTableStyle2
            // 
            this.dataGridTableStyle2.DataGrid = this.dataGrid2;
            this.dataGridTableStyle2.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                this.dataGridTextBoxColumn8,
                this.dataGridTextBoxColumn9,
                this.dataGridTextBoxColumn10,
                this.dataGridTextBoxColumn11,
                this.dataGridTextBoxColumn12});
            this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle2.MappingName = "印刷用";
            // 
            // dataGridTextBoxColumn8
            // 
            this.dataGridTextBoxColumn8.Format = "";
            this.dataGridTextBoxColumn8.FormatInfo = null;
            this.dataGridTextBoxColumn8.HeaderText = "利用者番号";
            this.dataGridTextBoxColumn8.MappingName = "利用者番号";
            this.dataGridTextBoxColumn8.Width = 70;
            // 
            // dataGridTextBoxColumn9
            // 
            this.dataGridTextBoxColumn9.Format = "";
            this.dataGridTextBoxColumn9.FormatInfo = null;
            this.dataGridTextBoxColumn9.HeaderText = "氏名";
            this.dataGridTextBoxColumn9.MappingName = "氏名";
            this.dataGridTextBoxColumn9.Width = 75;
            // 
            // dataGridTextBoxColumn10
            // 
            this.dataGridTextBoxColumn10.Format = "";
            this.dataGridTextBoxColumn10.FormatInfo = null;
            this.dataGridTextBoxColumn10.HeaderText = "学年";
            this.dataGridTextBoxColumn10.MappingName = "学年文字列";
            this.dataGridTextBoxColumn10.Width = 75;
            // 
            // dataGridTextBoxColumn11
            // 
            this.dataGridTextBoxColumn11.Format = "";
            this.dataGridTextBoxColumn11.FormatInfo = null;
            this.dataGridTextBoxColumn11.HeaderText = "図書名";
            this.dataGridTextBoxColumn11.MappingName = "図書名";
            this.dataGridTextBoxColumn11.Width = 75;
            // 
            // dataGridTextBoxColumn12
            // 
            this.dataGridTextBoxColumn12.Format = "yyyy/MM/dd";
            this.dataGridTextBoxColumn12.FormatInfo = null;
            this.dataGridTextBoxColumn12.HeaderText = "返却日";
            this.dataGridTextBoxColumn12.MappingName = "返却日";
            this.dataGridTextBoxColumn12.Width = 75;
            // 
            // btnAddList
            // 
            this.btnAddList.Location = new System.Drawing.Point(496, 280);
            this.btnAddList.Name = "btnAddList";
            this.btnAddList.Size = new System.Drawing.Size(128, 40);
            this.btnAddList.TabIndex = 4;
            this.btnAddList.Text = "<< 選択している貸出をリストに追加";
            this.btnAddList.Click += new System.EventHandler(this.btnAddList_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(688, 520);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "終了";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnTokusokujoPrint
            // 
            this.btnTokusokujoPrint.Location = new System.Drawing.Point(492, 404);
            this.btnTokusokujoPrint.Name = "btnTokusokujoPrint";
            this.btnTokusokujoPrint.Size = new System.Drawing.Size(144, 23);
            this.btnTokusokujoPrint.TabIndex = 6;
            this.btnTokusokujoPrint.Text = "督促状印刷プレビュー";
            this.btnTokusokujoPrint.Click += new System.EventHandler(this.btnTokusokujoPrint_Click);
            // 
            // btnHagakiPrint
            // 
            this.btnHagakiPrint.Location = new System.Drawing.Point(492, 432);
            this.btnHagakiPrint.Name = "btnHagakiPrint";
            this.btnHagakiPrint.Size = new System.Drawing.Size(144, 23);
            this.btnHagakiPrint.TabIndex = 7;
            this.btnHagakiPrint.Text = "督促はがき印刷プレビュー";
            this.btnHagakiPrint.Click += new System.EventHandler(this.btnHagakiPrint_Click);
            // 
            // daAdress
            // 
            this.daAdress.SelectCommand = this.oleDbSelectCommand3;
            this.daAdress.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                new System.Data.Common.DataTableMapping("Table", "利用者住所", new System.Data.Common.DataColumnMapping[] {
                    new System.Data.Common.DataColumnMapping("住所１", "住所１"),
                    new System.Data.Common.DataColumnMapping("住所２", "住所２"),
                    new System.Data.Common.DataColumnMapping("郵便番号", "郵便番号"),
                    new System.Data.Common.DataColumnMapping("利用者番号", "利用者番号")})});
            // 
            // oleDbSelectCommand3
            // 
            this.oleDbSelectCommand3.CommandText = "SELECT 住所１, 住所２, 郵便番号, 利用者番号 FROM 利用者住所";
            this.oleDbSelectCommand3.Connection = this.myConn;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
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
            // frmAdTokusoku
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(784, 553);
            this.Controls.Add(this.btnHagakiPrint);
            this.Controls.Add(this.btnTokusokujoPrint);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnAddList);
            this.Controls.Add(this.dataGrid2);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Name = "frmAdTokusoku";
            this.Text = "督促状印刷";
            this.Load += new System.EventHandler(this.frmAdTokusoku_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsTokusoku1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Fills all three source tables, completes the loan rows, then binds the loan grid; the
        /// bindings are attached only after the data is in place.
        /// </summary>
        private void frmAdTokusoku_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // load the DataSet
            // 貸出予定が今日までの図書を検索
            // Monoの一覧は、表示する表が読み込まれてから渡す。
            dataGrid1.DataSource = null;
            // The loan query's single date parameter is set to today's date before Fill, so the
            // loan list is fixed to the day the form opens.
            this.daUser.SelectCommand.Parameters[0].Value = DateTime.Today;
            // 蔵書 must be filled before myFillUserTableBook looks titles up in it, and 利用者住所 before
            // any print row copies an address.
            this.daBook.Fill(dsTokusoku1, "蔵書");
            this.daUser.Fill(dsTokusoku1, "図書館利用者");
            daAdress.Fill(dsTokusoku1, "利用者住所");
            // Adds 図書名 and 学年文字列 to every loan row; later steps read both columns and do not
            // compute them.
            myFillUserTableBook();
            dataGrid1.SetDataBinding(dsTokusoku1, "図書館利用者");
            // 読むだけの一覧には追加行を持たせない（Monoの一覧は、追加できる空の表に入ると無い行を編集しようとして落ちる）。
            foreach (string member in new string[] { "図書館利用者", "印刷用" })
                ((DataView)((CurrencyManager)BindingContext[dsTokusoku1, member]).List).AllowNew = false;
            // The add button stays hidden until rdoSelect is checked, which makes it visible.
            btnAddList.Visible = false;
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// For each loan row, looks up the lent book by its primary key to copy the title and
        /// converts the grade code with CTrans. Each loan's book number must have a row among the
        /// 蔵書 rows being lent; otherwise drTosho is null and reading its title fails.
        /// </summary>
        private void myFillUserTableBook()
        {
            // 利用者リストに図書名と学年文字列を補う。
            // 図書名は図書一覧から、学年文字列は学年から求める

            // 学年文字列コンバータ
            CTrans tr = new CTrans(myConn);
            long   longBookNo;
            DataRow drTosho;
            string strTemp;

            // 利用者リストだけをループすることで、すべての要素をみることができる
            foreach(DataRow drUser in dsTokusoku1.Tables["図書館利用者"].Rows)
            {
                // 主キーは型に注意が必要
                // 図書のデータ行をはじめに検索しておく
                longBookNo = System.Convert.ToInt64(drUser["貸出図書番号"]);
                // Rows.Find matches against the primary key column, so the value is converted to
                // Int64 first, as the comment above warns about the key type.
                drTosho = dsTokusoku1.Tables["蔵書"].Rows.Find(longBookNo);
                // The cast requires 学年 to hold a string; a DBNull there would make the cast throw.
                strTemp = (string)drUser["学年"];
                // 図書名を求める
                drUser["図書名"] = drTosho["図書名"];
                // 学年文字列を求める
                drUser["学年文字列"] = tr.GradeCodetostrGrade(strTemp);
            }
        }
        /// <summary>
        /// Copies one loan into a print row. The address is looked up by user number in 利用者住所 and
        /// left unset when no address row exists; Grade is the display string the caller has
        /// already built.
        /// </summary>
        private void myDataRowTransport(DataRow Dest, DataRow Source, string Grade)
        {
            // Destに必要な値を転送する
            DataRow drFind;
            long    id;

            id = System.Convert.ToInt64(Source["利用者番号"]);
            // 利用者住所テーブルから目的の行を見つける
            drFind = dsTokusoku1.Tables["利用者住所"].Rows.Find(id);
            // A user with no address still gets a print row; only the three address columns stay
            // empty.
            if (drFind != null)
            {
                Dest["住所１"] = drFind["住所１"];
                Dest["住所２"] = drFind["住所２"];
                Dest["郵便番号"] = drFind["郵便番号"];
            }
            Dest["貸出コード"] = Source["貸出コード"];
            // id is the Int64 already converted for the address lookup, so this column gets the
            // same value used in Find.
            Dest["利用者番号"] = id;
            Dest["氏名"] = Source["氏名"];
            Dest["返却日"] = Source["返却日"];
            Dest["貸出図書番号"] = Source["貸出図書番号"];
            Dest["図書名"] = Source["図書名"];
            Dest["学年文字列"] = Grade;
        }
        /// <summary>
        /// Appends to 印刷用 every loan whose raw 学年 code equals strFilter exactly, without clearing
        /// the table first, so several calls build one combined list. isStudent adds class and seat
        /// number to the grade text.
        /// </summary>
        private void myFillPrintTable(string strFilter, bool isStudent)
        {
            DataRow drDest;
            string strGrade;
            foreach(DataRow drSource in dsTokusoku1.Tables["図書館利用者"].Rows)
            {
                // A new row is made for every loan, but only matching ones are added; the rest are
                // never attached to the table.
                drDest = dsTokusoku1.Tables["印刷用"].NewRow();
                // Comparison is an exact string match, so a half-width "G" and a full-width "Ｇ"
                // count as different codes; callers pass both forms.
                if (drSource["学年"].ToString() == strFilter)
                {
                    if (isStudent)
                    {
                        // 学年、組、番号を表示
                        strGrade = drSource["学年文字列"].ToString() + " " + drSource["組"].ToString() + "組 " + drSource["番号"].ToString() + "番";
                    }
                    else
                    { // 在校生以外
                        strGrade = drSource["学年文字列"].ToString();
                    }
                    myDataRowTransport(drDest, drSource, strGrade);
                    dsTokusoku1.Tables["印刷用"].Rows.Add(drDest);
                }
            }

        }
        /// <summary>
        /// Builds the grade label without knowing the user's kind. If the first character of 学年文字列
        /// converts to an integer, class and number are appended; otherwise, including for an empty
        /// string where Substring throws, the text is returned unchanged.
        /// </summary>
        private string myMakeGradeString(DataRow drSource)
        {
            string ret;
            ret = drSource["学年文字列"].ToString();
            // 文字列の先頭が数字の場合（学年情報が入っているとき）
            // 文字列の後ろに組と番号を付け加える
            try
            {
                // 変換できれば、在校生である
                System.Convert.ToInt32(ret.Substring(0,1));
                // 変換できたらそのまま
                ret = ret + drSource["組"].ToString() + "組 " + drSource["番号"].ToString() + "番";
            }
            catch // エラーは無視
            {
            }
            return ret;
        }
        /// <summary>
        /// Each mode handler returns when its button is being unchecked, so only the newly checked
        /// mode rebuilds the list. This one copies every loan.
        /// </summary>
        private void rdoPrintAll_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (!rdo.Checked) return;
            Cursor.Current = Cursors.WaitCursor;
            // とりあえずすべて印刷
            dataGrid2.DataSource = null;
            dsTokusoku1.Tables["印刷用"].Clear();
            foreach(DataRow dr in dsTokusoku1.Tables["図書館利用者"].Rows)
            {
                DataRow drDest = dsTokusoku1.Tables["印刷用"].NewRow();
                myDataRowTransport(drDest, dr, myMakeGradeString(dr));
                dsTokusoku1.Tables["印刷用"].Rows.Add(drDest);
            }
            Cursor.Current = Cursors.Default;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Gathers loans whose grade code is "1", "2" or "3"; other codes, such as graduates and
        /// staff, are skipped.
        /// </summary>
        private void rdoStudentAll_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (!rdo.Checked) return;
            dataGrid2.DataSource = null;
            Cursor.Current = Cursors.WaitCursor;
            dsTokusoku1.Tables["印刷用"].Clear();
            // とりあえず在校生の校内は使っていないので'1'学年から
            myFillPrintTable("1", true);
            myFillPrintTable("2", true);
            myFillPrintTable("3", true);
            Cursor.Current = Cursors.Default;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Filters by the typed grade code, matched exactly against 学年 as text, so the input must
        /// use the same form as the stored code.
        /// </summary>
        private void rdoStudentSel_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton btn = (RadioButton)sender;
            if (!btn.Checked) return;
            // 学年テキストが空の場合は何もせずに返る
            if (txtGrade.Text.Length == 0)
            {
                // With no grade entered the button is unchecked again; that raises CheckedChanged
                // a second time, which the !Checked guard above ends at once.
                MessageBox.Show("学年を先に入力してください");
                txtGrade.Focus();
                btn.Checked = false;
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            dataGrid2.DataSource = null;
            dsTokusoku1.Tables["印刷用"].Clear();
            myFillPrintTable(txtGrade.Text, true);
            Cursor.Current = Cursors.Default;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Graduates are stored under the code G in either half-width or full-width form, so both
        /// are collected.
        /// </summary>
        private void rdoGraduator_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (!rdo.Checked) return;
            Cursor.Current = Cursors.WaitCursor;
            dataGrid2.DataSource = null;
            dsTokusoku1.Tables["印刷用"].Clear();
            // 学年がGのものを探して転送
            myFillPrintTable("G", false);
            myFillPrintTable("Ｇ", false);
            Cursor.Current = Cursors.Default;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Staff codes are T in either width; both passes add to the same list, since
        /// myFillPrintTable never clears it.
        /// </summary>
        private void rdoTeacher_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (!rdo.Checked) return;
            Cursor.Current = Cursors.WaitCursor;
            dataGrid2.DataSource = null;
            dsTokusoku1.Tables["印刷用"].Clear();
            myFillPrintTable("T", false);
            myFillPrintTable("Ｔ", false);
            Cursor.Current = Cursors.Default;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Keeps loans whose due date plus the entered number of days is on or before today.
        /// Example: due on the 1st with 7 days entered gives the 8th, so the loan is listed from
        /// the 8th onward. The text is parsed once per row.
        /// </summary>
        private void rdoNissu_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (!rdo.Checked) return;
            Cursor.Current = Cursors.WaitCursor;
            dataGrid2.DataSource = null;
            dsTokusoku1.Tables["印刷用"].Clear();
            foreach(DataRow dr in dsTokusoku1.Tables["図書館利用者"].Rows)
            {
                DataRow drDest = dsTokusoku1.Tables["印刷用"].NewRow();
                DateTime dtReturn = (DateTime)dr["返却日"];
                try
                {
                    // AddDaysに渡すとき、doubleかintかで問題が発生しうることに注意
                    dtReturn = dtReturn.AddDays(System.Convert.ToDouble(txtNissu.Text));
                } catch // データが不正だとこのすぐに来る
                {
                    // On bad input the loop ends at its first row, so nothing has been added; the
                    // grid is rebound to the emptied table before returning. With no loans at all
                    // the text is never checked.
                    MessageBox.Show("日数は数値で指定してください");
                    rdo.Checked = false;
                    txtNissu.SelectAll();
                    txtNissu.Focus();
                    dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
                    return;
                }
                if (dtReturn <= DateTime.Today) // returnは予約語
                {
                    myDataRowTransport(drDest, dr, myMakeGradeString(dr));
                    dsTokusoku1.Tables["印刷用"].Rows.Add(drDest);
                }
            }
            Cursor.Current = Cursors.Default;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Unlike the other modes this one has no guard: both checking and unchecking clear the
        /// list, and the add button is shown only while the button is checked.
        /// </summary>
        private void rdoSelect_CheckedChanged(object sender, System.EventArgs e)
        {
            // 直接通常の貸出をリストに加えることを可能にする
            RadioButton rdo = (RadioButton)sender;
            dataGrid2.DataSource = null;
            dsTokusoku1.Tables["印刷用"].Clear();
            btnAddList.Visible = rdo.Checked;
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Adds the loan selected in dataGrid1 to the print list. Cell 0 is the zero-width 貸出コード
        /// column, which is used as the key for Find in 図書館利用者.
        /// </summary>
        private void btnAddList_Click(object sender, System.EventArgs e)
        {
            long id = Convert.ToInt64(dataGrid1[dataGrid1.CurrentRowIndex,0]);
            DataRow drSource, drDest;
            // 印刷対象になっている貸出コードは印刷用テーブルに転送する
            drSource = dsTokusoku1.Tables["図書館利用者"].Rows.Find(id);
            drDest = dsTokusoku1.Tables["印刷用"].NewRow();
            // The grade text is built the same way as in the all-loans mode, so students get class
            // and number appended.
            myDataRowTransport(drDest, drSource, myMakeGradeString(drSource));
            dataGrid2.DataSource = null;
            // Adding a loan already in 印刷用 breaks that table's key; the catch reports any failure
            // from Add as a duplicate, and the grid is rebound either way.
            try
            {
                dsTokusoku1.Tables["印刷用"].Rows.Add(drDest);
            }
            catch // 重複エラー
            {
                MessageBox.Show("この図書は既に選択されています");
            }
            dataGrid2.SetDataBinding(dsTokusoku1, "印刷用");
        }

        /// <summary>
        /// Resets the page position, refuses to open when 印刷用 is empty, and shows the preview as a
        /// non-modal MDI child. printtype must already be set, since the preview renders pages at
        /// once.
        /// </summary>
        private void initPrintPreviewDialog()
        {
            // 印刷プレビューダイアログを表示する前に、
            // 初期化処理をまとめる

            // 郵便番号印刷のための初期化
            this.nextUserPos = 0;

            // 対象がない場合
            if (this.dsTokusoku1.Tables["印刷用"].Rows.Count == 0)
            {
                MessageBox.Show("印刷する図書がありません", "",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A form shown with Show is disposed when closed, so the dialog is recreated for each
            // later preview. The new one has none of the designer settings. An open preview is
            // closed first, as it would print with this one's kind.
            this.printPreviewDialog1.Close();
            if (printPreviewDialog1.IsDisposed)
                this.printPreviewDialog1 = new PrintPreviewDialog();
            // A freshly made dialog has no document, so the document is attached every time.
            this.printPreviewDialog1.Document = printDocument1;
            // プレビューのたびに印刷の仕方を戻す（Monoでは前のプレビューのものが残り、２回目のプレビューが空になる）。
            printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
            // 親ウィンドウを設定
            this.printPreviewDialog1.MdiParent = this.MdiParent;
            CJalvizaLib.addMouseWheel2PrintPreviewDialog(printPreviewDialog1);
            // Show does not block, so the caller returns while pages are still being drawn in the
            // preview.
            this.printPreviewDialog1.Show();
        }

        private void btnTokusokujoPrint_Click(object sender, System.EventArgs e)
        {
            // 督促状印刷
            this.printtype = PrintType.Tokusoku;
            this.initPrintPreviewDialog(); // 初期化処理をどっかにまとめた

        }

        /// <summary>
        /// Same flow as the letter button, but with the postcard layout.
        /// </summary>
        private void btnHagakiPrint_Click(object sender, System.EventArgs e)
        {
            // 督促はがき印刷プレビュー
            this.printtype = PrintType.TokusokuHagaki;
            this.initPrintPreviewDialog();
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Draws one sheet of letters, up to two users, each separated by a dash-dot line. The
        /// distinct user list is rebuilt on every page from the same sorted view, so nextUserPos
        /// points into an identical list each time. Example: three users give page 1 with users 0
        /// and 1, then page 2 with user 2, where the position reaches 3 and printing stops.
        /// </summary>
        private void printTokusokuJo(PrintPageEventArgs e, DataView dv)
        {
            CAppSetting ap = new CAppSetting();
            ap.LoadAppSetting();
            // When the setting asks for one user per sheet, the loop stops after its first pass
            // and each page has one letter.
            bool oneUserPerPaper = ap.TokusokujoOneUserperPaper;
            List<int> idlist = listOriginalUser(dv);

            // 初期値
            float x=10, y=10;

            // 一用紙に２人分を印刷できる
            for(int loop=0; loop<2; loop++)
            {
                // １ページ１人指定のとき2回目を印刷しない
                if (oneUserPerPaper && loop == 1) break;
                // データを２回目以降印刷する場合には点線を引く
                if (loop == 1)
                {
                    Pen pen;
                    pen = new Pen(Brushes.Black, 0.1f);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                    e.Graphics.DrawLine(pen, x, y, x+CJalvizaLib.A4_PRINT_WIDTH, y);
                }
                // 目的の番号のものだけ表示させたい
                dv.RowFilter = "利用者番号='" + idlist[nextUserPos].ToString() + "'";
                // With the filter applied, the view holds only this user's loans, still sorted, so
                // dv[0] supplies the name and grade.
                drawTokusokuOneUser(e.Graphics, dv, x, y);
                // The second letter starts a fixed 130 mm lower; the height returned by
                // drawTokusokuOneUser is not used for this.
                y += 130; // １ユーザー分印刷後
                dv.RowFilter = "";
                // Resetting the position when the last user is drawn lets the preview or a later
                // print start again from the first user.
                if (++nextUserPos == idlist.Count) // 最終ユーザーを印刷したとき
                {
                    e.HasMorePages = false;
                    nextUserPos = 0;
                    return;
                }
            }
            // Reached only when two letters fit and users remain.
            e.HasMorePages = true;
            return;
        }
        /// <summary>
        /// Draws one letter in millimetres from (x, y): grade, name with さん, three fixed lines,
        /// underlined headers, one line per loan 5 mm apart, then today's date with the library
        /// name. Returns the height from the first text line to the last detail line plus INTERVAL.
        /// Example: y=10 gives rect1.Y 14 and details from 66; three loans end at 81, so it returns
        /// 81 + 20 - 14 = 87.
        /// </summary>
        private float drawTokusokuOneUser(Graphics g, DataView dv, float x, float y)
        {
            CAppSetting ap = new CAppSetting();
            ap.LoadAppSetting();
            Font myFont = new Font("ＭＳ Ｐゴシック", 14);
            Font italicFont = new Font("ＭＳ Ｐゴシック", 14, FontStyle.Italic);
            Pen pen = new Pen(Brushes.Black, 0.5f);
            RectangleF rect1 = new RectangleF(x,   y+4,  100, 6);
            RectangleF rect2 = new RectangleF(x+11, y+14, 100, 6);
            RectangleF rect3 = new RectangleF(x+23, y+25, 150, 5);
            // RectangleF is a struct, so rect4 and rect5 are copies moved down one line height
            // each, and rect5 is also indented another 23 mm.
            RectangleF rect4 = rect3; rect4.Y += rect3.Height;
            RectangleF rect5 = rect4; rect5.Y += rect4.Height; rect5.X += 23;
            RectangleF rect6 = new RectangleF(x+2,   y+47, 50, 5.5f);
            RectangleF rect7 = new RectangleF(x+118, y+47, 50, 5.5f);

            CJalvizaLib.DrawString(g, dv[0]["学年文字列"].ToString(), myFont, Brushes.Black, rect1);
            CJalvizaLib.DrawString(g, dv[0]["氏名"].ToString()+"　さん", myFont, Brushes.Black, rect2);
            CJalvizaLib.DrawString(g, "下記の図書の返却期限が過ぎています", myFont, Brushes.Black, rect3);
            CJalvizaLib.DrawString(g, "すぐに返却するか、図書館で貸出延長の", myFont, Brushes.Black, rect4);
            CJalvizaLib.DrawString(g, "手続きを行ってください", myFont, Brushes.Black, rect5);
            CJalvizaLib.DrawString(g, "図書名", italicFont, Brushes.Black, rect6);
            CJalvizaLib.DrawString(g, "返却日", italicFont, Brushes.Black, rect7);
            // 下線
            g.DrawLine(pen, offsetPointF(rect2.Location, 0, rect2.Height), offsetPointF(rect2.Location, 40, rect2.Height));
            g.DrawLine(pen, offsetPointF(rect6.Location, 0, rect6.Height), offsetPointF(rect6.Location, 18, rect6.Height));
            // Uses rect6's height for both underlines so the two headers are underlined at the
            // same depth.
            g.DrawLine(pen, offsetPointF(rect7.Location, 0, rect6.Height), offsetPointF(rect7.Location, 18, rect6.Height));

            // Detail lines start 9 mm below the header row.
            y=rect6.Y+9;
            RectangleF rect8 = new RectangleF(x+2, y, 116, 5);
            RectangleF rect9=rect8; rect9.X = 118; rect9.Width = 400;
            // 貸出図書名および返却日の明細
            for(int i=0; i<dv.Count; i++)
            {
                // Convert.ToDateTime is used because rows reach here through a DataView as object
                // values.
                DateTime dd = Convert.ToDateTime(dv[i]["返却日"]);
                CJalvizaLib.DrawString(g, dv[i]["図書名"].ToString(), myFont, Brushes.Black, rect8);
                CJalvizaLib.DrawString(g, dd.ToLongDateString(), myFont, Brushes.Black, rect9);
                rect8.Y += 5;
                rect9.Y += 5;
            }
            // 本日日付
            RectangleF rect10 = new RectangleF(x+87, rect8.Y+rect8.Height, 105, 6);
            // Placed just under the last detail line, so its position depends on how many loans
            // the user has.
            CJalvizaLib.DrawString(g, DateTime.Today.ToLongDateString() + "  " + ap.LibraryName, myFont, Brushes.Black, rect10);
            myFont.Dispose();
            italicFont.Dispose();
            pen.Dispose();

            return rect8.Y + INTERVAL - rect1.Y;
        }
        /// <summary>
        /// PointF is a value type, so the offset applies to a copy and the caller's point is
        /// unchanged.
        /// </summary>
        private PointF offsetPointF(PointF point, float offsetX, float offsetY)
        {
            point.X += offsetX;
            point.Y += offsetY;
            return point;
        }
        // 督促はがきの印刷イベントハンドラ
        private void printTokusokuHagaki(PrintPageEventArgs e, DataView dv)
        {
            Font fontNormal = new Font("ＭＳ Ｐゴシック", 9);
            // 初期値
            float x, y;
            x = 10;
            y = 10;
            // Lays postcards in two columns 100 mm apart, stacking each column downward by
            // measured height. Here x holds the vertical position and y the horizontal one; they
            // are passed swapped into drawTokusokuHagaki.
            List<int> idlist = listOriginalUser(dv);
            // はがきを2列、1列に最大5枚印刷する
            for(int j=0; j<2; j++)
            {
                x = 10;
                // At most five cards per column; a column may hold fewer when the next card would
                // pass the A4 print height.
                for(int i=0; i<5; i++) // 1列に5枚
                {
                    dv.RowFilter = "利用者番号='" + idlist[nextUserPos].ToString() + "'";
                    float height = measureHagakiHeight(e.Graphics, dv, fontNormal, 50);
                    // When the card does not fit, nextUserPos is left unchanged, so the same user
                    // is tried again at the top of the next column or page.
                    if (x + height > CJalvizaLib.A4_PRINT_HEIGHT) break;
                    drawTokusokuHagaki(e.Graphics, y, x, dv, 50, fontNormal);
                    // The next card starts right below this one; its height depends on how many
                    // title lines the user's loans take.
                    x += height;
                    dv.RowFilter = "";
                    // As with letters, the position goes back to 0 after the last user so printing
                    // again starts from the first.
                    if (++nextUserPos == idlist.Count)
                    {
                        e.HasMorePages = false;
                        nextUserPos = 0;
                        return;
                    }
                 }
                y+=100;
            }
            // Reached when both columns are full and users remain.
            e.HasMorePages = true;
        }
        /// <summary>
        /// Draws one postcard with its top-left corner at (x, y) in millimetres: postal code, two
        /// address lines, name with 様, a dashed divider, headers, then each title wrapped to
        /// bookWidth with its due date beside it, and finally the print date.
        /// </summary>
        private void drawTokusokuHagaki(Graphics g, float x, float y, DataView dv,
                                        float bookWidth, Font fontBook)
        {
            Font myFont = new Font("ＭＳ Ｐゴシック", 12);
            Font myFont2 = new Font("ＭＳ Ｐゴシック", 14);
            Pen pen = new Pen(Brushes.Black, 0.5f);
            Pen dashPen = new Pen(Brushes.Black, 0.1f);
            PointF pt1 = new PointF(x+2.5f, y+3.5f);
            PointF pt2 = new PointF(x+6, y+11);
            PointF pt3 = new PointF(x+6, y+17);
            PointF pt4 = new PointF(x+32, y+25);
            PointF pt6 = new PointF(x+4.5f, y+36);
            PointF pt7 = new PointF(pt6.X + bookWidth + 2, pt6.Y);
            PointF pt8 = new PointF(pt7.X, y+40);
            // Only the X of pt9 is fixed here; its Y is set after the detail loop, below the last
            // title.
            PointF pt9 = new PointF(x+47,0);
            // A tall rectangle lets a long title wrap onto several lines; its Y is moved down
            // after each loan.
            RectangleF rect101 = new RectangleF(pt6.X, y+40, bookWidth, 200);
            // DashStyle
            dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            /* 一行書くごとに＋1mm (mmはページ座標で指定しているため) */
            // 線
            g.DrawLine(pen, x,    y, x+80, y);
            // メイン内容
            CJalvizaLib.DrawString(g, dv[0]["郵便番号"].ToString(), myFont, Brushes.Black, pt1);
            CJalvizaLib.DrawString(g, dv[0]["住所1"].ToString(),    myFont2, Brushes.Black, pt2);
            CJalvizaLib.DrawString(g, dv[0]["住所2"].ToString(),    myFont2, Brushes.Black, pt3);
            CJalvizaLib.DrawString(g, dv[0]["氏名"].ToString() + "　様",         myFont2, Brushes.Black, pt4);

            // 点線
            g.DrawLine(dashPen, x,  y+34, x+HAGAKI_WIDTH, y+34);
            // 項目名
            CJalvizaLib.DrawString(g, "図書名", fontBook, Brushes.Black, pt6);
            CJalvizaLib.DrawString(g, "返却日", fontBook, Brushes.Black, pt7);

            // 明細
            for(int i=0; i<dv.Count; i++)
            {
                // The title is measured before drawing so the next row starts below all of this
                // title's wrapped lines.
                float height = CJalvizaLib.MeasureString(g, dv[i]["図書名"].ToString(), fontBook, rect101.Size).Height;
                DateTime returnday = Convert.ToDateTime(dv[i]["返却日"]);
                CJalvizaLib.DrawString(g, dv[i]["図書名"].ToString(), fontBook, Brushes.Black, rect101);
                CJalvizaLib.DrawString(g, returnday.ToLongDateString(), fontBook, Brushes.Black, pt8);
                // Row step is the measured title height plus 1.5 mm, the same amount
                // measureHagakiHeight adds, and the date point moves with the title rectangle.
                rect101.Y = pt8.Y = rect101.Y + height + 1.5f;
            }
            pt9.Y = rect101.Y = rect101.Y + 1;
            CJalvizaLib.DrawString(g, DateTime.Today.ToLongDateString() + "印刷", fontBook, Brushes.Black, pt9);
            myFont.Dispose();
            myFont2.Dispose();
            pen.Dispose();
            dashPen.Dispose();
        }

        /// <summary>
        /// Estimates a postcard's height for the layout loop: 47 mm for the fixed part (details
        /// start 40 mm down) and the closing date line, plus each title's wrapped height and 1.5
        /// mm. Example: two titles of 4 mm each give 47 + 5.5 + 5.5 = 58 mm.
        /// </summary>
        private float measureHagakiHeight(Graphics g, DataView dv, Font font, float width)
        {
            float ret = 0;
            for(int i=0; i<dv.Count; i++)
            {
                // The measuring width is passed as an integer, width + 1, so a width of 50 is
                // measured at 51.
                ret += CJalvizaLib.MeasureString(g, dv[i]["図書名"].ToString(), font, (int)(width+1)).Height;
                ret += 1.5f; // 1.5 mmほど高さを足す 
            }
            return 47f + ret;
        }
        /// <summary>
        /// Runs once per page, both in the preview and when printing, and sends the page to the
        /// layout chosen by printtype.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            DataView dv;
            // A fresh view per page means RowFilter changes made while drawing do not carry over
            // into the next page.
            dv = new DataView(dsTokusoku1.Tables["印刷用"]);
            // Sorting by grade text and then user number keeps each user's loans together, which
            // listOriginalUser needs to find distinct users.
            dv.Sort = "学年文字列,利用者番号";
            // HasMorePages keeps its default false here, so the job ends after this empty page.
            if (dv.Count == 0)
            {
                MessageBox.Show("印刷する対象のデータがありません");
                return;
            }
            // Every coordinate and size in the drawing methods is in millimetres because of this
            // setting.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            switch (printtype)
            {
                case PrintType.Tokusoku:
                    printTokusokuJo(e, dv);
                    break;
                case PrintType.TokusokuHagaki:
                    printTokusokuHagaki(e, dv);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns user numbers in view order with consecutive repeats dropped, one entry per user
        /// when each user's rows are adjacent. Example: 5, 5, 8, 8, 12 gives [5, 8, 12]. An empty
        /// view gives an empty list.
        /// </summary>
        private List<int> listOriginalUser(DataView dv)
        {
            List<int> alist = new List<int>();
            int lastid=0, id=0;

            alist.Clear();
            if (dv.Count == 0) return alist;
            for(int i=0; i<dv.Count; i++)
            {
                id = Convert.ToInt32(dv[i]["利用者番号"]);
                // The first row is always added, so a user number of 0 is not mistaken for the
                // starting value of lastid.
                if (i == 0)
                {
                    lastid = id;
                    alist.Add(id);
                }
                else
                {
                    if (lastid == id) continue;
                    lastid = id;
                    alist.Add(id);
                }
            }
            return alist;
        }
    }
}
