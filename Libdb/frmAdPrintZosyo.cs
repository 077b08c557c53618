/*
 * Builds a print list of books from the 蔵書 table and prints it in four layouts: barcode labels,
 * classification labels, a book list and a ledger. Rows are added to dsPrintReady1.蔵書 in one of
 * two ways: by a range of registration number with a kind code, of purchase year or of internal
 * number, with the other parameters defaulting to ranges read at Load; or by a WHERE phrase built
 * in frmAdMakewhere. The grid and the page estimates refresh after each change. Each print button
 * sets printType and opens a non-modal preview on printDocument1, whose PrintPage handler picks
 * the layout by printType. All layouts share printPos as the next row to print across pages, and
 * the ledger carries its page count from the preview into a later real print through
 * isPreviewGenbo.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Text;


namespace Libdb
{
	/// <summary>
	/// 図書情報の印刷に使用する。
	/// </summary>
	public class frmAdPrintZosyo : System.Windows.Forms.Form
	{
		#region フィールド・定数

        /// <summary>
        /// Shared by both data adapters, the Load queries and the kind lookup; the constructor sets
        /// its connection string.
        /// </summary>
        private OleDbConnection myConn;
        private dsPrintReady dsPrintReady1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox grpAddType;
		private System.Windows.Forms.RadioButton rdoSyubetsu;
		private System.Windows.Forms.RadioButton rdoNendo;
		private System.Windows.Forms.RadioButton rdoNaibu;
		private System.Windows.Forms.Label lblExplain;
		private System.Windows.Forms.TextBox txtBegin;
		private System.Windows.Forms.TextBox txtEnd;
		private System.Windows.Forms.ComboBox cmbSyubetsu;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnAddList;
		private System.Windows.Forms.Button btnClearList;
		private System.Data.OleDb.OleDbDataAdapter daZosyoSel;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components;

        /// <summary>
        /// Lowest and highest value of each criterion, read from 蔵書 at Load; myInitParam copies
        /// them into the query parameters so that every pair not chosen spans the stored range.
        /// </summary>
        private long lSyubetsuMax;
        private long lSyubetsuMin;
        private long lNendoMax;
        private long lNendoMin;
        private long lTorokuNoMax;
        private long lTorokuNoMin;
        private long lNaibuMax;
        private DataGrid dataGrid1;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn dataGridTextBoxColumn1;
        private DataGridTextBoxColumn dataGridTextBoxColumn3;
        private DataGridTextBoxColumn dataGridTextBoxColumn4;
        private DataGridTextBoxColumn dataGridTextBoxColumn5;
        private DataGridTextBoxColumn dataGridTextBoxColumn6;
        private DataGridTextBoxColumn dataGridTextBoxColumn7;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnBunruiLabel;
        private System.Windows.Forms.Button btnBarCordLabel;
        private System.Windows.Forms.Button btnList;
        private System.Windows.Forms.TextBox txtSassu;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnGenbo;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
        private RadioButton rdoAdvance;
        private Button btnAddList_Advance;
        private OleDbDataAdapter daZosyoSel_Advance;
        private OleDbCommand oleDbSelectCommand4;
        /// <summary>
        /// Base query for advanced adds; btnAddList_Advance_Click appends " WHERE " and the phrase
        /// from the condition form. BARCORD and 分類3文字 are computed here, so they exist only in
        /// fetched rows, not in the stored table.
        /// </summary>
        private const string STR_DASELECT_ADVANCE_SQL = "SELECT ISBN, [テーマ], 金額, 区別, 購入年度, [種別コード], 出版社, 出版年, 所在, 図書名, 図書名フリガナ, 叢書注記, 貸出中, 著者名, 著者名フリガナ, 登録番号, 内部図書番号, 配架位置, 備考, 不明, [分類№], 予約中, 'a' + CStr(登録番号) + '-' + CStr([種別コード]) + 'a' AS BARCORD, LEFT ([分類№], 3) AS 分類3文字 FROM 蔵書";

        // バーコードラベル 1ページの横、縦のラベル数
        private const int BARCORD_LABEL_COUNT_H = 3;
        /// <summary>
        /// 33 labels per page (3 × 11). DispSassu and printBarcord use this product, and
        /// printZosyoGenboOne also sizes its eleven ledger columns by BARCORD_LABEL_COUNT_V, so
        /// changing it changes the ledger layout too.
        /// </summary>
        private const int BARCORD_LABEL_COUNT_V = 11;

        // バーコードラベル、1ページのラベルの印刷領域
        private const float BARCORD_LABEL_WIDTH = 64.0f;
        /// <summary>
        /// Millimetres, because PrintPage switches the page unit to millimetres; each label origin
        /// moves right by the width and down by the height, so a label row spans 192 mm.
        /// </summary>
        private const float BARCORD_LABEL_HEIGHT = 25.2f;

        // 分類番号ラベル、1ページの横、縦のラベル数
        private const int BUNRUI_LABEL_COUNT_H = 5;
        /// <summary>
        /// 30 labels per page (5 × 6); QueryPageSettings picks B5 paper for this layout.
        /// </summary>
        private const int BUNRUI_LABEL_COUNT_V = 6;

        // 分類番号ラベル、1ページのラベルの印刷領域
        private const float BUNRUI_LABEL_WIDTH = 29.9f;
        /// <summary>
        /// Pitch between label origins in millimetres, not the label's drawn size.
        /// </summary>
        private const float BUNRUI_LABEL_HEIGHT = 35.0f;

        // 図書一覧、1page での図書数
        private const int ZOSYO_LIST_COUNT = 46;
        /// <summary>
        /// Row pitch in millimetres; a full page of 46 rows takes 230 mm below the list header.
        /// </summary>
        private const float ZOSYO_LIST_LINE_HEIGHT = 5.0f;

        private Button btnListPDF;
        private TextBox txtPgBarcord;
        private Button btnBarCordPDF;
        private Button btnBunruiLabelPDF;
        private Button btnGenboPDF;
        private PrintDocument printDocument1;
        private PrintPreviewDialog printPreviewDialog1;
        private TextBox txtPgBunrui;
        private TextBox txtPgList;
        private TextBox txtPgGenbo;
        /// <summary>
        /// Kind lookup bound to cmbSyubetsu, keyed on 種別コード so that SelectedValue is the integer
        /// code.
        /// </summary>
        private DataTable dtSyubetsu;
        /// <summary>
        /// Partner of lNaibuMax, set at Load together with the other minimums.
        /// </summary>
        private long lNaibuMin;

        // 図書原簿を印刷する際、プレビュー表示中であるか(=true)、印刷を開始しているか(=false)
        // falseのとき、[総ページ数]は正しい値

        private bool isPreviewGenbo;

        // 印刷される総ページ数
        private int genboPageCount;
        // 現在印刷しているページ番号
        private int genboPage;

        #endregion

        #region PrintPage の印刷の種類を決める列挙型
        /// <summary>
        /// 印刷の種類を決める列挙型。
        /// </summary>
        private enum PrintType
        {
            /// <summary>
            /// Default value; PrintPage draws nothing for it.
            /// </summary>
            NO_PRINT    = 0,
            BARCORD_LABEL,
            BUNRUI_RABEL,
            ZOSYO_LIST,
            ZOSYO_GENBO,
        }
        #endregion
        #region printDocument1 の印刷のときに使用する変数
        /// <summary>
        /// 現在、何件印刷したかを保持する、printDocument1専用の変数。
        /// </summary>
        private int printPos;
        /// <summary>
        /// Set by each print button before the preview opens; PrintPage and QueryPageSettings read
        /// it for every page.
        /// </summary>
        private PrintType printType;
        #endregion


        /// <summary>
        /// The designer creates myConn in InitializeComponent, so the connection string can only be
        /// assigned after that call.
        /// </summary>
        public frmAdPrintZosyo()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

            myConn.ConnectionString = CCounterWork.GetConnString();

            // The list is still empty here, so the count and every page estimate show 0.
            DispSassu();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdPrintZosyo));
            this.myConn = new System.Data.OleDb.OleDbConnection();
            this.daZosyoSel = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
            this.grpAddType = new System.Windows.Forms.GroupBox();
            this.rdoNaibu = new System.Windows.Forms.RadioButton();
            this.rdoAdvance = new System.Windows.Forms.RadioButton();
            this.rdoSyubetsu = new System.Windows.Forms.RadioButton();
            this.rdoNendo = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lblExplain = new System.Windows.Forms.Label();
            this.txtBegin = new System.Windows.Forms.TextBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.cmbSyubetsu = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnAddList = new System.Windows.Forms.Button();
            this.btnClearList = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnBunruiLabel = new System.Windows.Forms.Button();
            this.btnBarCordLabel = new System.Windows.Forms.Button();
            this.btnList = new System.Windows.Forms.Button();
            this.txtSassu = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnGenbo = new System.Windows.Forms.Button();
            this.btnAddList_Advance = new System.Windows.Forms.Button();
            this.daZosyoSel_Advance = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommand4 = new System.Data.OleDb.OleDbCommand();
            this.txtPgBarcord = new System.Windows.Forms.TextBox();
            this.txtPgBunrui = new System.Windows.Forms.TextBox();
            this.txtPgList = new System.Windows.Forms.TextBox();
            this.txtPgGenbo = new System.Windows.Forms.TextBox();
            this.btnBarCordPDF = new System.Windows.Forms.Button();
            this.btnListPDF = new System.Windows.Forms.Button();
            this.btnGenboPDF = new System.Windows.Forms.Button();
            this.btnBunruiLabelPDF = new System.Windows.Forms.Button();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.dsPrintReady1 = new Libdb.dsPrintReady();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.grpAddType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsPrintReady1)).BeginInit();
            this.SuspendLayout();
            // 
            // daZosyoSel
            // 
            this.daZosyoSel.SelectCommand = this.oleDbSelectCommand1;
            this.daZosyoSel.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "蔵書", new System.Data.Common.DataColumnMapping[] {
                        new System.Data.Common.DataColumnMapping("ISBN", "ISBN"),
                        new System.Data.Common.DataColumnMapping("テーマ", "テーマ"),
                        new System.Data.Common.DataColumnMapping("金額", "金額"),
                        new System.Data.Common.DataColumnMapping("区別", "区別"),
                        new System.Data.Common.DataColumnMapping("購入年度", "購入年度"),
                        new System.Data.Common.DataColumnMapping("種別コード", "種別コード"),
                        new System.Data.Common.DataColumnMapping("出版社", "出版社"),
                        new System.Data.Common.DataColumnMapping("出版年", "出版年"),
                        new System.Data.Common.DataColumnMapping("所在", "所在"),
                        new System.Data.Common.DataColumnMapping("図書名", "図書名"),
                        new System.Data.Common.DataColumnMapping("図書名フリガナ", "図書名フリガナ"),
                        new System.Data.Common.DataColumnMapping("叢書注記", "叢書注記"),
                        new System.Data.Common.DataColumnMapping("貸出中", "貸出中"),
                        new System.Data.Common.DataColumnMapping("著者名", "著者名"),
                        new System.Data.Common.DataColumnMapping("著者名フリガナ", "著者名フリガナ"),
                        new System.Data.Common.DataColumnMapping("登録番号", "登録番号"),
                        new System.Data.Common.DataColumnMapping("内部図書番号", "内部図書番号"),
                        new System.Data.Common.DataColumnMapping("配架位置", "配架位置"),
                        new System.Data.Common.DataColumnMapping("備考", "備考"),
                        new System.Data.Common.DataColumnMapping("不明", "不明"),
                        new System.Data.Common.DataColumnMapping("分類№", "分類№"),
                        new System.Data.Common.DataColumnMapping("予約中", "予約中"),
                        new System.Data.Common.DataColumnMapping("BARCORD", "BARCORD"),
                        new System.Data.Common.DataColumnMapping("分類3文字", "分類3文字")})});
            // 
            // oleDbSelectCommand1
            // 
            this.oleDbSelectCommand1.CommandText = resources.GetString("oleDbSelectCommand1.CommandText");
            this.oleDbSelectCommand1.Connection = this.myConn;
            this.oleDbSelectCommand1.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("内部図書番号", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "内部図書番号", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("内部図書番号1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "内部図書番号", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("購入年度", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "購入年度", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("購入年度1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "購入年度", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("種別コード", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "種別コード", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("種別コード1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "種別コード", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("登録番号", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "登録番号", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("登録番号1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "登録番号", System.Data.DataRowVersion.Current, null)});
            // 
            // grpAddType
            // 
            this.grpAddType.Controls.Add(this.rdoNaibu);
            this.grpAddType.Controls.Add(this.rdoAdvance);
            this.grpAddType.Controls.Add(this.rdoSyubetsu);
            this.grpAddType.Controls.Add(this.rdoNendo);
            this.grpAddType.Location = new System.Drawing.Point(48, 64);
            this.grpAddType.Name = "grpAddType";
            this.grpAddType.Size = new System.Drawing.Size(128, 120);
            this.grpAddType.TabIndex = 0;
            this.grpAddType.TabStop = false;
            this.grpAddType.Text = "追加の種別";
            // 
            // rdoNaibu
            // 
            this.rdoNaibu.Location = new System.Drawing.Point(12, 68);
            this.rdoNaibu.Name = "rdoNaibu";
            this.rdoNaibu.Size = new System.Drawing.Size(72, 24);
            this.rdoNaibu.TabIndex = 0;
            this.rdoNaibu.Text = "内部番号";
            this.rdoNaibu.CheckedChanged += new System.EventHandler(this.myRdoChangeChecked);
            // 
            // rdoAdvance
            // 
            this.rdoAdvance.Location = new System.Drawing.Point(12, 92);
            this.rdoAdvance.Name = "rdoAdvance";
            this.rdoAdvance.Size = new System.Drawing.Size(88, 24);
            this.rdoAdvance.TabIndex = 0;
            this.rdoAdvance.Text = "高度な追加";
            this.rdoAdvance.CheckedChanged += new System.EventHandler(this.myRdoChangeChecked);
            // 
            // rdoSyubetsu
            // 
            this.rdoSyubetsu.Checked = true;
            this.rdoSyubetsu.Location = new System.Drawing.Point(12, 20);
            this.rdoSyubetsu.Name = "rdoSyubetsu";
            this.rdoSyubetsu.Size = new System.Drawing.Size(104, 24);
            this.rdoSyubetsu.TabIndex = 0;
            this.rdoSyubetsu.TabStop = true;
            this.rdoSyubetsu.Text = "登録・種別番号";
            this.rdoSyubetsu.CheckedChanged += new System.EventHandler(this.myRdoChangeChecked);
            // 
            // rdoNendo
            // 
            this.rdoNendo.Location = new System.Drawing.Point(12, 44);
            this.rdoNendo.Name = "rdoNendo";
            this.rdoNendo.Size = new System.Drawing.Size(72, 24);
            this.rdoNendo.TabIndex = 0;
            this.rdoNendo.Text = "購入年度";
            this.rdoNendo.CheckedChanged += new System.EventHandler(this.myRdoChangeChecked);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(20, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(304, 40);
            this.label1.TabIndex = 1;
            this.label1.Text = "図書情報印刷　準備";
            // 
            // lblExplain
            // 
            this.lblExplain.Location = new System.Drawing.Point(184, 92);
            this.lblExplain.Name = "lblExplain";
            this.lblExplain.Size = new System.Drawing.Size(88, 72);
            this.lblExplain.TabIndex = 2;
            this.lblExplain.Text = "リストに追加する図書の登録番号と種別を選択してください";
            // 
            // txtBegin
            // 
            this.txtBegin.Location = new System.Drawing.Point(288, 100);
            this.txtBegin.Name = "txtBegin";
            this.txtBegin.Size = new System.Drawing.Size(100, 19);
            this.txtBegin.TabIndex = 3;
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(288, 132);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(100, 19);
            this.txtEnd.TabIndex = 4;
            // 
            // cmbSyubetsu
            // 
            this.cmbSyubetsu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSyubetsu.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.cmbSyubetsu.Location = new System.Drawing.Point(472, 132);
            this.cmbSyubetsu.Name = "cmbSyubetsu";
            this.cmbSyubetsu.Size = new System.Drawing.Size(121, 20);
            this.cmbSyubetsu.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(392, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 24);
            this.label2.TabIndex = 6;
            this.label2.Text = "から";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(392, 132);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 24);
            this.label3.TabIndex = 7;
            this.label3.Text = "まで(空白可)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(472, 116);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.TabIndex = 8;
            this.label4.Text = "蔵書種別";
            // 
            // btnAddList
            // 
            this.btnAddList.Location = new System.Drawing.Point(624, 116);
            this.btnAddList.Name = "btnAddList";
            this.btnAddList.Size = new System.Drawing.Size(96, 40);
            this.btnAddList.TabIndex = 9;
            this.btnAddList.Text = "リストに追加";
            this.btnAddList.Click += new System.EventHandler(this.btnAddList_Click);
            // 
            // btnClearList
            // 
            this.btnClearList.Location = new System.Drawing.Point(640, 164);
            this.btnClearList.Name = "btnClearList";
            this.btnClearList.Size = new System.Drawing.Size(80, 24);
            this.btnClearList.TabIndex = 10;
            this.btnClearList.Text = "リスト全削除";
            this.btnClearList.Click += new System.EventHandler(this.btnClearList_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(664, 560);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 12;
            this.btnExit.Text = "終了";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnBunruiLabel
            // 
            this.btnBunruiLabel.Location = new System.Drawing.Point(496, 496);
            this.btnBunruiLabel.Name = "btnBunruiLabel";
            this.btnBunruiLabel.Size = new System.Drawing.Size(104, 23);
            this.btnBunruiLabel.TabIndex = 13;
            this.btnBunruiLabel.Text = "分類番号ラベル";
            this.btnBunruiLabel.Click += new System.EventHandler(this.btnBunruiLabel_Click);
            // 
            // btnBarCordLabel
            // 
            this.btnBarCordLabel.Location = new System.Drawing.Point(496, 464);
            this.btnBarCordLabel.Name = "btnBarCordLabel";
            this.btnBarCordLabel.Size = new System.Drawing.Size(104, 23);
            this.btnBarCordLabel.TabIndex = 14;
            this.btnBarCordLabel.Text = "バーコードラベル";
            this.btnBarCordLabel.Click += new System.EventHandler(this.btnBarCordLabel_Click);
            // 
            // btnList
            // 
            this.btnList.Location = new System.Drawing.Point(496, 528);
            this.btnList.Name = "btnList";
            this.btnList.Size = new System.Drawing.Size(104, 23);
            this.btnList.TabIndex = 15;
            this.btnList.Text = "図書リスト";
            this.btnList.Click += new System.EventHandler(this.btnList_Click);
            // 
            // txtSassu
            // 
            this.txtSassu.Location = new System.Drawing.Point(60, 464);
            this.txtSassu.Name = "txtSassu";
            this.txtSassu.ReadOnly = true;
            this.txtSassu.Size = new System.Drawing.Size(64, 19);
            this.txtSassu.TabIndex = 16;
            this.txtSassu.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(24, 464);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 16);
            this.label5.TabIndex = 17;
            this.label5.Text = "冊数";
            // 
            // btnGenbo
            // 
            this.btnGenbo.Location = new System.Drawing.Point(496, 560);
            this.btnGenbo.Name = "btnGenbo";
            this.btnGenbo.Size = new System.Drawing.Size(104, 23);
            this.btnGenbo.TabIndex = 18;
            this.btnGenbo.Text = "図書原簿";
            this.btnGenbo.Click += new System.EventHandler(this.btnGenbo_Click);
            // 
            // btnAddList_Advance
            // 
            this.btnAddList_Advance.Location = new System.Drawing.Point(624, 68);
            this.btnAddList_Advance.Name = "btnAddList_Advance";
            this.btnAddList_Advance.Size = new System.Drawing.Size(96, 40);
            this.btnAddList_Advance.TabIndex = 19;
            this.btnAddList_Advance.Text = "リストに追加";
            this.btnAddList_Advance.Visible = false;
            this.btnAddList_Advance.Click += new System.EventHandler(this.btnAddList_Advance_Click);
            // 
            // daZosyoSel_Advance
            // 
            this.daZosyoSel_Advance.SelectCommand = this.oleDbSelectCommand4;
            this.daZosyoSel_Advance.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "蔵書", new System.Data.Common.DataColumnMapping[] {
                        new System.Data.Common.DataColumnMapping("ISBN", "ISBN"),
                        new System.Data.Common.DataColumnMapping("テーマ", "テーマ"),
                        new System.Data.Common.DataColumnMapping("金額", "金額"),
                        new System.Data.Common.DataColumnMapping("区別", "区別"),
                        new System.Data.Common.DataColumnMapping("購入年度", "購入年度"),
                        new System.Data.Common.DataColumnMapping("種別コード", "種別コード"),
                        new System.Data.Common.DataColumnMapping("出版社", "出版社"),
                        new System.Data.Common.DataColumnMapping("出版年", "出版年"),
                        new System.Data.Common.DataColumnMapping("所在", "所在"),
                        new System.Data.Common.DataColumnMapping("図書名", "図書名"),
                        new System.Data.Common.DataColumnMapping("図書名フリガナ", "図書名フリガナ"),
                        new System.Data.Common.DataColumnMapping("叢書注記", "叢書注記"),
                        new System.Data.Common.DataColumnMapping("貸出中", "貸出中"),
                        new System.Data.Common.DataColumnMapping("著者名", "著者名"),
                        new System.Data.Common.DataColumnMapping("著者名フリガナ", "著者名フリガナ"),
                        new System.Data.Common.DataColumnMapping("登録番号", "登録番号"),
                        new System.Data.Common.DataColumnMapping("内部図書番号", "内部図書番号"),
                        new System.Data.Common.DataColumnMapping("配架位置", "配架位置"),
                        new System.Data.Common.DataColumnMapping("備考", "備考"),
                        new System.Data.Common.DataColumnMapping("不明", "不明"),
                        new System.Data.Common.DataColumnMapping("分類№", "分類№"),
                        new System.Data.Common.DataColumnMapping("予約中", "予約中"),
                        new System.Data.Common.DataColumnMapping("BARCORD", "BARCORD"),
                        new System.Data.Common.DataColumnMapping("分類3文字", "分類3文字")})});
            // 
            // oleDbSelectCommand4
            // 
            this.oleDbSelectCommand4.CommandText = resources.GetString("oleDbSelectCommand4.CommandText");
            this.oleDbSelectCommand4.Connection = this.myConn;
            // 
            // txtPgBarcord
            // 
            this.txtPgBarcord.Location = new System.Drawing.Point(384, 468);
            this.txtPgBarcord.Name = "txtPgBarcord";
            this.txtPgBarcord.ReadOnly = true;
            this.txtPgBarcord.Size = new System.Drawing.Size(100, 19);
            this.txtPgBarcord.TabIndex = 20;
            this.txtPgBarcord.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPgBunrui
            // 
            this.txtPgBunrui.Location = new System.Drawing.Point(384, 500);
            this.txtPgBunrui.Name = "txtPgBunrui";
            this.txtPgBunrui.ReadOnly = true;
            this.txtPgBunrui.Size = new System.Drawing.Size(100, 19);
            this.txtPgBunrui.TabIndex = 20;
            this.txtPgBunrui.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPgList
            // 
            this.txtPgList.Location = new System.Drawing.Point(384, 532);
            this.txtPgList.Name = "txtPgList";
            this.txtPgList.ReadOnly = true;
            this.txtPgList.Size = new System.Drawing.Size(100, 19);
            this.txtPgList.TabIndex = 20;
            this.txtPgList.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPgGenbo
            // 
            this.txtPgGenbo.Location = new System.Drawing.Point(384, 560);
            this.txtPgGenbo.Name = "txtPgGenbo";
            this.txtPgGenbo.ReadOnly = true;
            this.txtPgGenbo.Size = new System.Drawing.Size(100, 19);
            this.txtPgGenbo.TabIndex = 20;
            this.txtPgGenbo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnBarCordPDF
            // 
            this.btnBarCordPDF.Location = new System.Drawing.Point(604, 464);
            this.btnBarCordPDF.Name = "btnBarCordPDF";
            this.btnBarCordPDF.Size = new System.Drawing.Size(40, 23);
            this.btnBarCordPDF.TabIndex = 21;
            this.btnBarCordPDF.Text = "PDF";
            this.btnBarCordPDF.Visible = false;
            // 
            // btnListPDF
            // 
            this.btnListPDF.Location = new System.Drawing.Point(604, 528);
            this.btnListPDF.Name = "btnListPDF";
            this.btnListPDF.Size = new System.Drawing.Size(40, 23);
            this.btnListPDF.TabIndex = 22;
            this.btnListPDF.Text = "PDF";
            this.btnListPDF.Visible = false;
            // 
            // btnGenboPDF
            // 
            this.btnGenboPDF.Location = new System.Drawing.Point(604, 560);
            this.btnGenboPDF.Name = "btnGenboPDF";
            this.btnGenboPDF.Size = new System.Drawing.Size(40, 23);
            this.btnGenboPDF.TabIndex = 22;
            this.btnGenboPDF.Text = "PDF";
            this.btnGenboPDF.Visible = false;
            // 
            // btnBunruiLabelPDF
            // 
            this.btnBunruiLabelPDF.Location = new System.Drawing.Point(604, 496);
            this.btnBunruiLabelPDF.Name = "btnBunruiLabelPDF";
            this.btnBunruiLabelPDF.Size = new System.Drawing.Size(40, 23);
            this.btnBunruiLabelPDF.TabIndex = 21;
            this.btnBunruiLabelPDF.Text = "PDF";
            this.btnBunruiLabelPDF.Visible = false;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            this.printDocument1.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this.printDocument1_QueryPageSettings);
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
            // dataGrid1
            // 
            this.dataGrid1.CaptionText = "図書　印刷リスト";
            this.dataGrid1.DataMember = "";
            this.dataGrid1.DataSource = this.dsPrintReady1.蔵書;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(28, 204);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Size = new System.Drawing.Size(712, 248);
            this.dataGrid1.TabIndex = 11;
            this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle1});
            // 
            // dsPrintReady1
            // 
            this.dsPrintReady1.DataSetName = "dsPrintReady";
            this.dsPrintReady1.Locale = new System.Globalization.CultureInfo("ja-JP");
            this.dsPrintReady1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.dataGrid1;
            this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dataGridTextBoxColumn1,
            this.dataGridTextBoxColumn3,
            this.dataGridTextBoxColumn4,
            this.dataGridTextBoxColumn5,
            this.dataGridTextBoxColumn6,
            this.dataGridTextBoxColumn7});
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "蔵書";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.HeaderText = "内部No";
            this.dataGridTextBoxColumn1.MappingName = "内部図書番号";
            this.dataGridTextBoxColumn1.Width = 55;
            // 
            // dataGridTextBoxColumn3
            // 
            this.dataGridTextBoxColumn3.Format = "";
            this.dataGridTextBoxColumn3.FormatInfo = null;
            this.dataGridTextBoxColumn3.HeaderText = "バーコード出力";
            this.dataGridTextBoxColumn3.MappingName = "BARCORD";
            this.dataGridTextBoxColumn3.Width = 80;
            // 
            // dataGridTextBoxColumn4
            // 
            this.dataGridTextBoxColumn4.Format = "";
            this.dataGridTextBoxColumn4.FormatInfo = null;
            this.dataGridTextBoxColumn4.HeaderText = "図書名";
            this.dataGridTextBoxColumn4.MappingName = "図書名";
            this.dataGridTextBoxColumn4.Width = 230;
            // 
            // dataGridTextBoxColumn5
            // 
            this.dataGridTextBoxColumn5.Format = "";
            this.dataGridTextBoxColumn5.FormatInfo = null;
            this.dataGridTextBoxColumn5.HeaderText = "著者名";
            this.dataGridTextBoxColumn5.MappingName = "著者名";
            this.dataGridTextBoxColumn5.Width = 130;
            // 
            // dataGridTextBoxColumn6
            // 
            this.dataGridTextBoxColumn6.Format = "";
            this.dataGridTextBoxColumn6.FormatInfo = null;
            this.dataGridTextBoxColumn6.HeaderText = "分類No";
            this.dataGridTextBoxColumn6.MappingName = "分類№";
            this.dataGridTextBoxColumn6.Width = 55;
            // 
            // dataGridTextBoxColumn7
            // 
            this.dataGridTextBoxColumn7.Format = "";
            this.dataGridTextBoxColumn7.FormatInfo = null;
            this.dataGridTextBoxColumn7.HeaderText = "購入年度";
            this.dataGridTextBoxColumn7.MappingName = "購入年度";
            this.dataGridTextBoxColumn7.Width = 55;
            // 
            // frmAdPrintZosyo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(772, 601);
            this.Controls.Add(this.btnListPDF);
            this.Controls.Add(this.btnBarCordPDF);
            this.Controls.Add(this.txtPgBarcord);
            this.Controls.Add(this.btnAddList_Advance);
            this.Controls.Add(this.btnGenbo);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtSassu);
            this.Controls.Add(this.btnList);
            this.Controls.Add(this.btnBarCordLabel);
            this.Controls.Add(this.btnBunruiLabel);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.btnClearList);
            this.Controls.Add(this.btnAddList);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbSyubetsu);
            this.Controls.Add(this.txtBegin);
            this.Controls.Add(this.txtEnd);
            this.Controls.Add(this.txtPgBunrui);
            this.Controls.Add(this.txtPgGenbo);
            this.Controls.Add(this.txtPgList);
            this.Controls.Add(this.lblExplain);
            this.Controls.Add(this.grpAddType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGenboPDF);
            this.Controls.Add(this.btnBunruiLabelPDF);
            this.Name = "frmAdPrintZosyo";
            this.Text = "蔵書印刷";
            this.Load += new System.EventHandler(this.frmAdPrintZosyo_Load);
            this.grpAddType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsPrintReady1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        ///	件数表　の初期化
        /// </summary>
        private void DispSassu()
        {
            // Counts rows through the form's binding manager for the same table dataGrid1 shows.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[dsPrintReady1, "蔵書"];
            int i = cm.Count;
            this.txtSassu.Text = i.ToString();
            // Page counts use ceiling division, (n + per page − 1) / per page. For 34 books with
            // 33 labels per page, (34 + 32) / 33 = 2 pages; for 0 books the result is 0.
            this.txtPgBarcord.Text = ((i + BARCORD_LABEL_COUNT_V * BARCORD_LABEL_COUNT_H - 1)/(BARCORD_LABEL_COUNT_V * BARCORD_LABEL_COUNT_H)).ToString() + "ページ";
            this.txtPgBunrui.Text = ((i + BUNRUI_LABEL_COUNT_H * BUNRUI_LABEL_COUNT_V - 1) / (BUNRUI_LABEL_COUNT_H * BUNRUI_LABEL_COUNT_V)).ToString() + "ページ";
            this.txtPgList.Text = ((i + ZOSYO_LIST_COUNT - 1)/ZOSYO_LIST_COUNT).ToString() + "ページ";
            // Ledger rows vary in height, so 26 rows per page is only an estimate; the real total
            // is counted by printZosyoGenbo during the preview.
            this.txtPgGenbo.Text = ((i + 26 - 1)/26).ToString() + "ページ(概算)";
        }
		#region franeAddType関連
        /// <summary>
        /// rd0ボタンのどれかがチェックされたときに発生。表示を変更している。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void myRdoChangeChecked(object sender, System.EventArgs e)
		{
			// CheckedChanged fires for the button losing its check as well as the one gaining it;
			// acting only on the checked one runs each layout change once.
			RadioButton rb = (RadioButton)sender;
			if(!rb.Checked){return;}

			// Matches on control Name strings, so renaming a radio button sends it to the default
			// case and leaves the layout unchanged.
			switch(rb.Name)
			{
				case "rdoSyubetsu":
					this.lblExplain.Text = "リストに追加する図書の登録番号と種別を選択してください";
					// Registration-number mode narrows by kind as well, so the kind label and
					// combo are shown.
					this.label4.Visible = this.cmbSyubetsu.Visible = true;
					this.txtBegin.Visible = this.txtEnd.Visible = this.label2.Visible = this.label3.Visible = this.btnAddList.Visible = true;
					this.btnAddList_Advance.Visible = false;
					break;
				case "rdoNendo":
					this.lblExplain.Text = "リストに追加する図書の購入年度を入力してください";
					// The kind combo stays visible in year mode, but btnAddList_Click applies the
					// chosen kind only in registration-number mode.
					this.label4.Visible = this.cmbSyubetsu.Visible = true;
					this.txtBegin.Visible = this.txtEnd.Visible = this.label2.Visible = this.label3.Visible = this.btnAddList.Visible = true;
					this.btnAddList_Advance.Visible = false;
					break;
				case "rdoNaibu":
					this.lblExplain.Text = "リストに追加する図書の内部番号を入力してください";
					// Internal numbers are searched without a kind, so the kind controls are
					// hidden.
					this.label4.Visible = this.cmbSyubetsu.Visible = false;
					this.txtBegin.Visible = this.txtEnd.Visible = this.label2.Visible = this.label3.Visible = this.btnAddList.Visible = true;
					this.btnAddList_Advance.Visible = false;
					break;
                case "rdoAdvance":
                    this.lblExplain.Text = "[リストに追加]ボタンを押して現れる画面で条件を設定してください";
                    this.label4.Visible = this.cmbSyubetsu.Visible = false;
                    // Advanced mode hides the range inputs and the normal add button; its own
                    // button opens the condition form.
                    this.txtBegin.Visible = this.txtEnd.Visible = this.label2.Visible = this.label3.Visible = this.btnAddList.Visible = false;
                    this.btnAddList_Advance.Visible = true;
                    break;
				default:
					break;
			}
		}
		#endregion
        /// <summary>
        /// 最初に呼び出される、Loadイベント用ハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmAdPrintZosyo_Load(object sender, System.EventArgs e)
        {
            //はじめに蔵書から、種別、年度、登録番号の最大値と最小値を取得しておく
            OleDbDataAdapter syubetsuCmd = new OleDbDataAdapter("SELECT 種別, [種別コード] FROM [選択用(蔵書種別)] ORDER BY [種別コード]", this.myConn);
            // These ranges become the default values for every criterion in myInitParam. Each
            // aggregate is cast to int, so the columns must be integer typed. With no books they are
            // Null, and the range is 0.
            OleDbCommand SelectMaxCommand = new OleDbCommand("SELECT MAX([種別コード]) AS 種別, MAX(購入年度) AS 年度, MAX(登録番号) AS 登録番号, MAX(内部図書番号) AS 内部番号 FROM 蔵書", this.myConn);
            OleDbCommand SelectMinCommand = new OleDbCommand("SELECT MIN([種別コード]) AS 種別, MIN(購入年度) AS 年度, MIN(登録番号) AS 登録番号, MIN(内部図書番号) AS 内部番号 FROM 蔵書",this.myConn);
            // One connection serves both readers; each reader is closed before the next command
            // runs on it.
            this.myConn.Open();
            OleDbDataReader myReader = SelectMaxCommand.ExecuteReader();
            // An aggregate with no GROUP BY returns exactly one row, so Read is called once
            // without checking its result.
            myReader.Read();
            // The as int? pattern yields null for DBNull and for any value not boxed as Int32, for
            // example a Double, and such values become 0.
            this.lSyubetsuMax = (myReader["種別"] as int?) ?? 0;
            this.lNendoMax = (myReader["年度"] as int?) ?? 0;
            this.lTorokuNoMax = (myReader["登録番号"] as int?) ?? 0;
            this.lNaibuMax = (myReader["内部番号"] as int?) ?? 0;
            myReader.Close();
            myReader = SelectMinCommand.ExecuteReader();
            myReader.Read();
            this.lSyubetsuMin = (myReader["種別"] as int?) ?? 0;
            this.lNendoMin = (myReader["年度"] as int?) ?? 0;
            this.lTorokuNoMin = (myReader["登録番号"] as int?) ?? 0;
            this.lNaibuMin = (myReader["内部番号"] as int?) ?? 0;
            myReader.Close();
            this.myConn.Close();
            // The connection was closed just above; the adapter inside InitDtSyubetsu opens and
            // closes it for its own Fill.
            InitDtSyubetsu();
            // Needs the DataSource bound first; selects the kind whose code is 1.
            this.cmbSyubetsu.SelectedValue = 1;
        }

        private void btnClearList_Click(object sender, System.EventArgs e)
        {
            // Emptying the table also empties the grid bound to it; DispSassu then shows 0 books
            // and 0 pages.
            this.dsPrintReady1.蔵書.Clear();
            DispSassu();
        }

        private void btnAddList_Click(object sender, System.EventArgs e)
        {
            // Fill can take a while on a large table, so the wait cursor is shown until every
            // return path restores it.
            Cursor.Current = Cursors.WaitCursor;

            // The cast needs SelectedValue to be the Int32 code, which the typed key column of
            // dtSyubetsu provides.
            int iSyubetsu = (int)this.cmbSyubetsu.SelectedValue;

            if(this.txtEnd.Text.Length == 0)
            {
                // An empty end copies the start, so one number gives a single-value range; the
                // copied text stays in the box.
                this.txtEnd.Text = this.txtBegin.Text;
            }

            int iBegin, iEnd;
            try
            {
                // Convert.ToInt32 throws FormatException for empty or non-numeric text and
                // OverflowException outside Int32, and both are caught below.
                iBegin = System.Convert.ToInt32(this.txtBegin.Text);
                iEnd = System.Convert.ToInt32(this.txtEnd.Text);
            }
            catch
            {
                MessageBox.Show("数値を入力してください");
                this.txtBegin.Focus();
                Cursor.Current = Cursors.Default;
                return;
            }

            // Resets every parameter pair to the stored range before the chosen pair is
            // overwritten, so values from an earlier add in another mode do not carry over.
            myInitParam();
            if(rdoSyubetsu.Checked)
            {
                this.daZosyoSel.SelectCommand.Parameters["登録番号"].Value = iBegin;
                this.daZosyoSel.SelectCommand.Parameters["登録番号1"].Value = iEnd;
                // Both kind parameters get the same code, which pins the kind pair to one value
                // while the registration pair carries the typed range.
                this.daZosyoSel.SelectCommand.Parameters["種別コード"].Value =   this.daZosyoSel.SelectCommand.Parameters["種別コード1"].Value = iSyubetsu;
            }
            else if(this.rdoNendo.Checked)
            {
                this.daZosyoSel.SelectCommand.Parameters["購入年度"].Value = iBegin;
                this.daZosyoSel.SelectCommand.Parameters["購入年度1"].Value = iEnd;
            }
            else if(this.rdoNaibu.Checked)
            {
                this.daZosyoSel.SelectCommand.Parameters["内部図書番号"].Value = iBegin;
                this.daZosyoSel.SelectCommand.Parameters["内部図書番号1"].Value = iEnd;
            }
            else
            {
                // Advanced mode hides this button, so this branch only restores the cursor.
                Cursor.Current = Cursors.Default;
                return;
            }
            // Fill adds the fetched rows to 蔵書 without clearing it, so repeated adds build up the
            // list until it is cleared.
            this.daZosyoSel.Fill(this.dsPrintReady1, "蔵書");
            this.DispSassu();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// 指定した値にする。
        /// </summary>
        private void myInitParam()
        {
            // Relies on Load having filled the fields; before Load every pair would be 0 to 0.
            this.daZosyoSel.SelectCommand.Parameters["内部図書番号"].Value = this.lNaibuMin;
            this.daZosyoSel.SelectCommand.Parameters["内部図書番号1"].Value = this.lNaibuMax;
            this.daZosyoSel.SelectCommand.Parameters["購入年度"].Value = this.lNendoMin;
            this.daZosyoSel.SelectCommand.Parameters["購入年度1"].Value = this.lNendoMax;
            this.daZosyoSel.SelectCommand.Parameters["種別コード"].Value = this.lSyubetsuMin;
            this.daZosyoSel.SelectCommand.Parameters["種別コード1"].Value = this.lSyubetsuMax;
            this.daZosyoSel.SelectCommand.Parameters["登録番号"].Value = this.lTorokuNoMin;
            this.daZosyoSel.SelectCommand.Parameters["登録番号1"].Value = this.lTorokuNoMax;
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnBunruiLabel_Click(object sender, System.EventArgs e)
        {
            // BUNRUI_RABEL also makes QueryPageSettings switch the paper to B5.
            this.printType = PrintType.BUNRUI_RABEL;
            this.initPrintPreviewDialog();
        }

        private void btnBarCordLabel_Click(object sender, System.EventArgs e)
        {
            this.printType = PrintType.BARCORD_LABEL;
            this.initPrintPreviewDialog();
        }

        private void btnList_Click(object sender, System.EventArgs e)
        {
            // Reloads the classification name table on each list print so printZosyoListOne can
            // look up the remark text from the first three characters of 分類№.
            OleDbDataAdapter da = new OleDbDataAdapter("SELECT ID, 分類, 項目 FROM [T_分類番号] ORDER BY 分類", this.myConn);
            this.dsPrintReady1.T_分類番号.Clear();
            da.Fill(this.dsPrintReady1, "T_分類番号");

            this.printType = PrintType.ZOSYO_LIST;
            this.initPrintPreviewDialog();
        }
        /// <summary>
        /// 図書原簿を印刷するときに呼ばれる。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGenbo_Click(object sender, System.EventArgs e)
        {
            this.printType = PrintType.ZOSYO_GENBO;
            this.initPrintPreviewDialog();
        }

        /// <summary>
        /// PrintPreviewDialog コンポーネントを初期化して表示する。
        /// </summary>
        private void initPrintPreviewDialog()
        {
            // An empty list shows a message and opens no preview, so the layout methods never run
            // on a table with no rows.
            if (this.dsPrintReady1.蔵書.Count == 0)
            {
                MessageBox.Show("印刷するデータがありません", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (this.printPreviewDialog1.IsDisposed)
            {
                this.printPreviewDialog1 = new PrintPreviewDialog();
            }
            // Reset before every preview: the row cursor goes back to 0, the ledger page and page
            // count start at 1, and isPreviewGenbo marks the ledger total as not yet known.
            this.printPos = 0;
            this.genboPageCount = this.genboPage = 1;
            this.isPreviewGenbo = true;

            // An earlier preview would print with this one's kind and rows, so it is closed.
            this.printPreviewDialog1.Close();
            this.printPreviewDialog1 = new PrintPreviewDialog();
            // All four layouts share this one document; printType decides what its pages contain.
            this.printPreviewDialog1.Document = printDocument1;
            // プレビューのたびに印刷の仕方を戻す（Monoでは前のプレビューのものが残り、２回目のプレビューが空になる）。
            printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
            // A new dialog is built on every call, so wheel scrolling has to be added to it each
            // time.
            CJalvizaLib.addMouseWheel2PrintPreviewDialog(this.printPreviewDialog1);
            // Shown non-modally in the same MDI parent as this form, so the list can still be
            // edited while the preview is open.
            this.printPreviewDialog1.MdiParent = this.MdiParent;

            this.printPreviewDialog1.Show();
        }

        private void btnAddList_Advance_Click(object sender, System.EventArgs e)
        {
            // ShowDialog blocks until the condition form closes; g_strWherePhrase is read before
            // the form is disposed.
            frmAdMakewhere fAM = new frmAdMakewhere();
            fAM.ShowDialog(this);
            String sWhere = fAM.g_strWherePhrase;
            fAM.Dispose();

            if (sWhere == null)
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            // もし g_strWherePhrase が null だとパースに失敗したことで中断した
            string strSQL = STR_DASELECT_ADVANCE_SQL + " WHERE " + sWhere;
            // The whole command text is replaced each time, so conditions from earlier advanced
            // adds are not combined.
            this.daZosyoSel_Advance.SelectCommand.CommandText = strSQL;
            // Like the range add, this Fill adds to the rows already listed.
            this.daZosyoSel_Advance.Fill(this.dsPrintReady1, "蔵書");
            this.DispSassu();     
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// dataset.蔵書テーブルの null行を削除する。
        /// </summary>
        private void DeleteNullRecord()
        {
            int max = this.dsPrintReady1.Tables["蔵書"].Rows.Count;
            for (int i = 0; i < max; i++)
            {
                if (this.dsPrintReady1.Tables["蔵書"].Rows[i] == null)
                {
                    this.dsPrintReady1.Tables["蔵書"].Rows[i].Delete();
                }
            }   
        }

        private void InitDtSyubetsu()
        {
            // Single-element key array that makes 種別コード the primary key of the lookup table.
            DataColumn[] pKey = new DataColumn[1];
            this.dtSyubetsu = new DataTable("選択用(蔵書種別)");
            OleDbDataAdapter da = new OleDbDataAdapter("SELECT 種別, [種別コード] FROM [選択用(蔵書種別)] ORDER BY [種別コード]", this.myConn);
            // Columns are created with fixed types before Fill, so 種別コード is Int32, which the int
            // cast in btnAddList_Click needs.
            this.dtSyubetsu.Columns.Add("種別コード", Type.GetType("System.Int32"));
            this.dtSyubetsu.Columns.Add("種別", Type.GetType("System.String"));
            pKey[0] = this.dtSyubetsu.Columns["種別コード"];
            this.dtSyubetsu.PrimaryKey = pKey;
            this.dtSyubetsu.Clear();
            da.Fill(this.dtSyubetsu);
            // DataSource is set before DisplayMember and ValueMember, and SelectedValue then
            // returns the code rather than the row.
            this.cmbSyubetsu.DataSource = this.dtSyubetsu;
            this.cmbSyubetsu.DisplayMember = "種別";
            this.cmbSyubetsu.ValueMember = "種別コード";
        }

        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // 図書館名・学校名をアプリ設定から読み込み、LibInfo テーブルに設定する
            Libdb.CAppSetting csAppSetting = new CAppSetting();
            // Settings are reloaded on every page, so the library and school names follow the
            // current settings.
            csAppSetting.LoadAppSetting();
            this.dsPrintReady1.Tables["LibInfo"].Clear();
            // printBookBarcord reads LibInfo[0], so this row has to exist before dispatching;
            // clearing first keeps exactly one row in the table.
            this.dsPrintReady1.Tables["LibInfo"].Rows.Add(new string[2] { csAppSetting.LibraryName, csAppSetting.SchoolName });

            // From here on, every coordinate and size in the layout methods is in millimetres.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;

            switch (this.printType)
            {
                case PrintType.BARCORD_LABEL:
                    this.printBarcord(e);
                    break;
                case PrintType.BUNRUI_RABEL:
                    this.printBunrui(e);
                    break;
                case PrintType.ZOSYO_LIST:
                    this.printZosyoList(e);
                    break;
                case PrintType.ZOSYO_GENBO:
                    this.printZosyoGenbo(e);
                    break;
                default:
                    // NO_PRINT leaves HasMorePages at its default of false, so the job ends after
                    // one blank page.
                    return;
            }
        }

        private void printBarcord(System.Drawing.Printing.PrintPageEventArgs e)
        {
            CAppSetting rCApp = new CAppSetting();
            rCApp.LoadAppSetting();
            // The margins place the top-left label; later labels are offset from them by the fixed
            // pitch.
            float x = rCApp.BarcordLabelPrintMarginX;
            float y = rCApp.BarcordLabelPrintMarginY;

            // オプション --------------------------------------------------
            // 裁ち板印刷
            if (rCApp.BarcordLabelTonbo)
            {
                // Crop marks are drawn once per page, around the full 3 × 11 grid whether or not
                // every cell gets a label.
                printBarcordTonbo(e, x, y);
            }
            // オプション --------------------------------------------------

            for(int i=0; i < BARCORD_LABEL_COUNT_V; i++)
            {
                for(int j=0; j < BARCORD_LABEL_COUNT_H; j++)
                {
                    // The break only leaves the column loop; each later row of the outer loop hits
                    // the same check at once, so nothing more is drawn.
                    if(this.printPos == this.dsPrintReady1.蔵書.Count)
                    {
                        e.HasMorePages = false;
                        break;
                    }
                    // printPos advances per label and keeps its value between PrintPage calls. For
                    // 34 rows, page 1 prints rows 0 to 32 and asks for another page; page 2 prints
                    // row 33 and stops.
                    this.printBookBarcord(e, this.dsPrintReady1, this.printPos++, x, y);
                    x += BARCORD_LABEL_WIDTH;
                }
                y += BARCORD_LABEL_HEIGHT;
                // Each label row starts again at the left margin.
                x = rCApp.BarcordLabelPrintMarginX;
            }
            // The final decision overrides anything set inside the loops: more pages only while
            // rows remain.
            if(this.printPos == this.dsPrintReady1.蔵書.Count)
            {
                e.HasMorePages = false;
            }else
            {
                e.HasMorePages = true;
            }
        }

        private void printBookBarcord(System.Drawing.Printing.PrintPageEventArgs e, string title, string bunrui, string bcdata, string libname, float x, float y)
        {
            Graphics g = e.Graphics;
            // A small Gothic font for the text and the NW-7 barcode font for the code; if NW-7 is
            // not installed, GDI+ draws the code in a substitute family.
            Font f1 = new Font("ＭＳ Ｐゴシック",8.5f);
            Font f2 = new Font("NW-7", 16);     // "NW-7"は使用するフォント名
            StringFormat sf = new StringFormat();
            // Offsets in millimetres inside a 64 × 25.2 mm label: title at 4 mm, barcode rows at 8
            // and 11 mm, classification and code text side by side at 15 mm, library name at 18.5
            // mm.
            RectangleF r1 = new RectangleF(x + 5, y +  4, 54,  4);
            RectangleF r2 = new RectangleF(x + 5, y +  8, 54,  5);
            RectangleF r3 = new RectangleF(x + 5, y + 11, 54,  4);
            RectangleF r4 = new RectangleF(x + 13, y + 15, 15,  4);
            RectangleF r5 = new RectangleF(x + 30, y + 15, 25,  4);
            RectangleF r6 = new RectangleF(x + 5, y + 18.5f, 54,  4);
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            // Long titles stay on one line and are cut at the rectangle edge instead of wrapping
            // into the barcode.
            sf.FormatFlags = StringFormatFlags.NoWrap;

            CJalvizaLib.DrawString(g, title, f1, Brushes.Black, r1, sf);         // 上段 図書名
            CJalvizaLib.DrawString(g, bcdata, f2, Brushes.Black, r2, sf);        // 上段 バーコード
            CJalvizaLib.DrawString(g, bcdata, f2, Brushes.Black, r3, sf);        // 下段 バーコード
            CJalvizaLib.DrawString(g, bunrui, f1, Brushes.Black, r4, sf);        // 下段 先頭3文字
            CJalvizaLib.DrawString(g, bcdata, f1, Brushes.Black, r5, sf);        // 下段 『9-0001』
            CJalvizaLib.DrawString(g, libname, f1, Brushes.Black, r6, sf);        // 下段 図書館名
        }

        private void printBookBarcord(PrintPageEventArgs e, dsPrintReady ds, int pos, float x, float y)
        {
            string bunrui = "";
            // DBNull is checked through the column indexer because the typed _分類_ property cannot
            // return a null; a missing classification prints blank.
            if (!ds.蔵書[pos][ds.蔵書._分類_Column].Equals(System.DBNull.Value))
            {
                bunrui = ds.蔵書[pos]._分類_;
            }

            // LibInfo[0] is the row that PrintPage writes before calling the layout.
            this.printBookBarcord(e, ds.蔵書[pos].図書名, bunrui, ds.蔵書[pos].BARCORD, ds.LibInfo[0].LibName, x, y);
        }


        private void printBarcordTonbo(System.Drawing.Printing.PrintPageEventArgs e, float x, float y)
        {
            Pen p = new Pen(Brushes.Black, 0.1f);
            // Kept so ticks can be placed from the grid origin while x and y are used as cursors
            // below.
            float xDefault = x;
            float yDefault = y;
            // Right edge of the label grid: margin + 3 × 64 = margin + 192 mm.
            float xLine1 = xDefault + BARCORD_LABEL_WIDTH * BARCORD_LABEL_COUNT_H;
            float yLine = yDefault;
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;        // 点線
            
            // yLines 上から下横線の数

            for (int yLines = 0; yLines < (BARCORD_LABEL_COUNT_V + 1); yLines++)
            {
                // Vertical ticks are drawn only at the top and bottom boundaries; they reach 5 mm
                // outward, up from the top edge and down from the bottom edge.
                if (yLines == 0 || yLines == BARCORD_LABEL_COUNT_V)
                {
                    float tmpYLen = yLine;  // 縦線の終点
                    float xLineStart = x;  // 縦線の起点

                    if (yLines == 0)
                    {
                        tmpYLen = tmpYLen - 5;
                    }
                    else
                    {
                        tmpYLen = tmpYLen + 5;
                    }

                    // 縦線描画 = 4回
                    for (int xLines = 0; xLines < (BARCORD_LABEL_COUNT_H + 1); xLines++)
                    {
                        // Four ticks, one on each column boundary including both outer edges.
                        e.Graphics.DrawLine(p, xLineStart, yLine, xLineStart, tmpYLen);     // 縦線
                        xLineStart += BARCORD_LABEL_WIDTH;
                    }                       
                }
                // 横線
                e.Graphics.DrawLine(p, x, yLine, x - 5, yLine);             // 横線左
                // At each of the 12 row boundaries, 5 mm ticks go outward from both the left and
                // the right edges of the grid.
                e.Graphics.DrawLine(p, xLine1, yLine, xLine1 + 5, yLine);     // 横線右
                yLine += BARCORD_LABEL_HEIGHT;
            }
        }

        private void printBunrui(System.Drawing.Printing.PrintPageEventArgs e)
        {
            Libdb.CAppSetting csAppSetting = new CAppSetting();
            csAppSetting.LoadAppSetting();
            // Bunrui labels use their own margins from settings, independent of the barcode
            // margins.
            float xDefault = csAppSetting.BunruiLabelPrintMarginX;
            float yDefault = csAppSetting.BunruiLabelPrintMarginY;
            float x = xDefault;
            float y = yDefault;

            Font f = new Font("ＭＳ Ｐゴシック", 11);

            for(int i=0; i < BUNRUI_LABEL_COUNT_V; i++)
            {
                for(int j=0; j<BUNRUI_LABEL_COUNT_H; j++)
                {
                    // As in printBarcord, this break only ends the current label row, and each
                    // later row stops at once.
                    if(this.printPos == this.dsPrintReady1.蔵書.Count)
                    {
                        e.HasMorePages = false;
                        break;
                    }
                    // A row with no classification still takes a cell, left blank.
                    if(!this.dsPrintReady1.蔵書[this.printPos][this.dsPrintReady1.蔵書._分類_Column].Equals(System.DBNull.Value))
                    {
                        // The classification goes at the label's top-left corner; the author
                        // reading initial goes 2 mm right of it and 9 mm below.
                        CJalvizaLib.DrawString(e.Graphics, this.dsPrintReady1.蔵書[this.printPos]._分類_, f, Brushes.Black, x, y);
                    }
                    // 著者名フリガナが記録されているか     And アプリ設定で 著者フリガナ使用か
                    if (!this.dsPrintReady1.蔵書[this.printPos][this.dsPrintReady1.蔵書.著者名フリガナColumn].Equals(System.DBNull.Value) && this.dsPrintReady1.蔵書[this.printPos].著者名フリガナ != "" && csAppSetting.BunruiLabelAuther)
                    {
                        // Only the first character is used.
                        CJalvizaLib.DrawString(e.Graphics, this.dsPrintReady1.蔵書[this.printPos].著者名フリガナ.Substring(0,1), f, Brushes.Black, x + 2, y + 9);
                    }
                    // printPos advances for every row, drawn or blank, so labels stay in list
                    // order.
                    this.printPos++;
                    x += BUNRUI_LABEL_WIDTH;
                }
                y += BUNRUI_LABEL_HEIGHT;
                x = xDefault;
            }
            // More pages only while rows remain; with exactly 30 rows, page 1 takes them all and
            // the job ends.
            if(this.printPos == this.dsPrintReady1.蔵書.Count)
            {
                e.HasMorePages = false;
            }else
            {
                e.HasMorePages = true;
            }
        }

        private void printZosyoList(System.Drawing.Printing.PrintPageEventArgs e)
        {
            Font f = new Font("ＭＳ Ｐゴシック", 20);
            Font f9 = new Font("ＭＳ Ｐゴシック", 9);
            StringFormat sf = new StringFormat();
	        Libdb.CAppSetting csAppSetting = new CAppSetting();

            // Rows print in 分類№ order through a DataView, so printPos indexes the sorted view, not
            // the order shown in the grid.
            DataView dv = new DataView(dsPrintReady1.蔵書);

            // Sort takes the column name, in ascending order.
            dv.Sort = dsPrintReady1.蔵書._分類_Column.ToString();

            csAppSetting.LoadAppSetting();
            float xDefault = csAppSetting.ZosyoListPrintMarginX;
            float yDefault = csAppSetting.ZosyoListPrintMarginY;
            // Date and page number go in right-aligned boxes at the upper right, page number 6 mm
            // below the date.
            RectangleF r = new RectangleF(xDefault + 130, yDefault, 45, 5);
            RectangleF rP = new RectangleF(xDefault + 160, yDefault + 6, 15, 5);
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Far;

            CJalvizaLib.DrawString(e.Graphics, "蔵書　リスト印刷", f, Brushes.Black, xDefault, yDefault);
            CJalvizaLib.DrawString(e.Graphics, DateTime.Now.ToString("G"), f9, Brushes.Black, r, sf);
            // Page number from printPos: on page 2 printPos is 46, so 46 / 46 + 1 = 2. The total
            // uses ceiling division, so 47 rows give 2 pages.
            CJalvizaLib.DrawString(e.Graphics, (printPos/ZOSYO_LIST_COUNT + 1).ToString() + " / " + ((dv.Count + ZOSYO_LIST_COUNT - 1)/ZOSYO_LIST_COUNT).ToString(), f9, Brushes.Black, rP, sf);

            // Rule 20 mm below the margin across the full print width, under the column titles.
            e.Graphics.DrawLine(new Pen(Brushes.Black, 1), xDefault, yDefault + 20, xDefault + CJalvizaLib.A4_PRINT_WIDTH, yDefault + 20);
            // Column title row at 15 mm; position 0 is ignored because the title branch returns
            // before reading any row.
            printZosyoListOne(e, this.dsPrintReady1, dv, 0, xDefault, yDefault + 15, true);
            // The first data row sits just below the rule.
            yDefault += 20.3f;

            // 1ページの行数分
            for(int i=0; i < ZOSYO_LIST_COUNT; i++)
            {
                // Post-increment: the current row is drawn, then printPos points at the next one
                // for this page or the next page.
                this.printZosyoListOne(e, this.dsPrintReady1, dv, this.printPos++, xDefault, yDefault, false);
                yDefault += ZOSYO_LIST_LINE_HEIGHT;
                // The end is checked after drawing, so the last row ends the loop with nothing
                // drawn after it.
                if(this.printPos == this.dsPrintReady1.蔵書.Count)
                {
                    e.HasMorePages = false;
                    break;
                }
            }

            if(this.printPos == this.dsPrintReady1.蔵書.Count)
            {
                e.HasMorePages = false;
            }else
            {
                e.HasMorePages = true;
            }
        }

        private void printZosyoListOne(System.Drawing.Printing.PrintPageEventArgs e, dsPrintReady ds, DataView dv, int pos, float x, float y, bool isColumnTitle)
        {
            Graphics g = e.Graphics;
            Pen p = new Pen(Brushes.Black, 0.1f);
            Font f = new Font("ＭＳ Ｐゴシック", 9);
            // sf1 aligns left and sf2 aligns right (set below); both keep text on one line.
            StringFormat sf1 = new StringFormat(StringFormatFlags.NoWrap);
            StringFormat sf2 = new StringFormat(StringFormatFlags.NoWrap);
            String strBunruiNo = "";
            RectangleF rNo = new RectangleF(x      , y, 9.6f, ZOSYO_LIST_LINE_HEIGHT);  // 9.6mm
            RectangleF rBarcord = new RectangleF(rNo.X + rNo.Width           , y, 24    , ZOSYO_LIST_LINE_HEIGHT);  // 24 
            RectangleF rTitle   = new RectangleF(rBarcord.X + rBarcord.Width , y, 60    , ZOSYO_LIST_LINE_HEIGHT);  // 60 
            RectangleF rAuther  = new RectangleF(rTitle.X + rTitle.Width     , y, 31.8f, ZOSYO_LIST_LINE_HEIGHT);  // 31.8f
            RectangleF rTana    = new RectangleF(rAuther.X  + rAuther.Width  , y, 14.5f, ZOSYO_LIST_LINE_HEIGHT);  // 14.5f
            RectangleF rBunrui  = new RectangleF(rTana.X + rTana.Width       , y, 16    , ZOSYO_LIST_LINE_HEIGHT);  // 16 
            // Fixed columns of 9.6, 24, 60, 31.8, 14.5 and 16 mm, 155.9 mm in total; the remark
            // column takes what is left up to A4_PRINT_WIDTH.
            RectangleF rRemark  = new RectangleF(rBunrui.X + rBunrui.Width   , y, x + CJalvizaLib.A4_PRINT_WIDTH - rBunrui.X - rBunrui.Width, ZOSYO_LIST_LINE_HEIGHT);

            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            sf1.LineAlignment = StringAlignment.Center;
            sf2.LineAlignment = StringAlignment.Center;
            sf2.Alignment = StringAlignment.Far;

            // The title row draws captions only; the early return skips the dashed boxes, so
            // titles have no borders.
            if(isColumnTitle)
            {
				CJalvizaLib.DrawString(g, "番号", f, Brushes.Black, rNo, sf1);                       // 番号
				CJalvizaLib.DrawString(g, "登録番号", f, Brushes.Black, rBarcord, sf1);               // 登録番号
				CJalvizaLib.DrawString(g, "図書名", f, Brushes.Black, rTitle, sf1);                // 図書名
				CJalvizaLib.DrawString(g, "著者名", f, Brushes.Black, rAuther, sf1);               // 著者名

				CJalvizaLib.DrawString(g, "所在", f, Brushes.Black, rTana, sf1);                   // 棚番号
				CJalvizaLib.DrawString(g, "分類番号", f, Brushes.Black, rBunrui, sf1);              // 分類No
                return;
            }else
            {
                // A DBNull classification becomes "" through ToString, so it falls here too.
                // Classifications shorter than three characters get no remark; otherwise the first
                // three characters are matched against T_分類番号.分類, the first match wins, and a null
                // 項目 leaves the remark blank.
                if(dv[pos].Row[ds.蔵書._分類_Column.ToString()].ToString().Length < 3)
                {
                    strBunruiNo = "";
                }else
                {
                    foreach(dsPrintReady.T_分類番号Row row in ds.T_分類番号)
                    {
                        if(row.分類 == dv[pos].Row[ds.蔵書._分類_Column.ToString()].ToString().Substring(0,3))
                        {
                            if(row.Is項目Null())
                            {
                                strBunruiNo = "";
                                break;
                            }
                            strBunruiNo = row.項目;
                            break;
                        }
                    }
                }
				// Running number is pos + 1 in the sorted view, so it continues across pages.
				CJalvizaLib.DrawString(g, (pos + 1).ToString(), f, Brushes.Black, rNo, sf2);       // 番号
				CJalvizaLib.DrawString(g, dv[pos].Row[ds.蔵書.BARCORDColumn.ToString()].ToString(), f, Brushes.Black, rBarcord, sf1);      // 登録番号
				CJalvizaLib.DrawString(g, dv[pos].Row[ds.蔵書.図書名Column.ToString()].ToString(), f, Brushes.Black, rTitle, sf1);       // 図書名
				CJalvizaLib.DrawString(g, dv[pos].Row[ds.蔵書.著者名Column.ToString()].ToString(), f, Brushes.Black, rAuther, sf1);      // 著者名

				CJalvizaLib.DrawString(g, dv[pos].Row[ds.蔵書.所在Column.ToString()].ToString(), f, Brushes.Black, rTana, sf1);          // 棚番号
				CJalvizaLib.DrawString(g, dv[pos].Row[ds.蔵書._分類_Column.ToString()].ToString(), f, Brushes.Black, rBunrui, sf2);     // 分類No
				CJalvizaLib.DrawString(g, strBunruiNo, f, Brushes.Black, rRemark, sf1);      // 備考
            }
            // Dashed boxes around every cell of a data row, the remark column included.
            CJalvizaLib.DrawRectangreF(g, p, rNo);
            CJalvizaLib.DrawRectangreF(g, p, rBarcord);
            CJalvizaLib.DrawRectangreF(g, p, rTitle);
            CJalvizaLib.DrawRectangreF(g, p, rAuther);
            CJalvizaLib.DrawRectangreF(g, p, rTana);
            CJalvizaLib.DrawRectangreF(g, p, rBunrui);
            CJalvizaLib.DrawRectangreF(g, p, rRemark);
        }

        private void printZosyoGenbo(System.Drawing.Printing.PrintPageEventArgs e)
        {
            Font f = new Font("ＭＳ Ｐゴシック", 26);
            Font f10 = new Font("ＭＳ Ｐゴシック", 9);
            StringFormat sf = new StringFormat();
	        Libdb.CAppSetting csAppSetting = new CAppSetting();
            // Thicker pen for the rule under the title; row rules use 0.1 mm pens.
            Pen p = new Pen(Brushes.Black, 0.8f);

            csAppSetting.LoadAppSetting();
            float xDefault = csAppSetting.ZosyoGenboPrintMarginX;
            float yDefault = csAppSetting.ZosyoGenboPrintMarginY;
            RectangleF rTitle = new RectangleF(xDefault, yDefault, 95, 11);
            RectangleF rToday = new RectangleF(xDefault + 160, yDefault, 25, 4);
            RectangleF rPage = new RectangleF(xDefault + 160, yDefault + 5, 25, 4);
            sf.LineAlignment = StringAlignment.Far;
            sf.Alignment = StringAlignment.Far;

            CJalvizaLib.DrawString(e.Graphics, "年度" + " 図書原簿", f, Brushes.Black, rTitle, sf);
            CJalvizaLib.DrawString(e.Graphics, DateTime.Today.ToString("d"), f10, Brushes.Black, rToday);
            // During the preview the total is not known yet, so a placeholder is printed; after
            // EndPrint the count measured during the preview is used instead.
            if(this.isPreviewGenbo)
            {
                CJalvizaLib.DrawString(e.Graphics, this.genboPage.ToString() + " / [総ページ数]", f10, Brushes.Black, rPage);
            }else
            {
                CJalvizaLib.DrawString(e.Graphics, this.genboPage.ToString() + " / ".ToString() + this.genboPageCount.ToString(), f10, Brushes.Black, rPage);
            }

            // The rule spans only the 95 mm title box.
            e.Graphics.DrawLine(p, xDefault, yDefault + rTitle.Height, xDefault + rTitle.Width , yDefault + rTitle.Height);

            // Column titles start 17 mm below the margin.
            yDefault += 17;

            // The title row always returns 7, so data rows begin 24 mm below the margin.
            yDefault += this.printZosyoGenboOne(e.Graphics, dsPrintReady1, this.printPos, xDefault, yDefault, true);

            // At most 50 rows per page; a row that would cross the page bottom stops the page
            // earlier.
            for(int i=0; i < 50; i++)
            {
                if (dsPrintReady1.蔵書.Count == this.printPos)
                {
                    e.HasMorePages = false;
                    break;
                }
                // 1 mm gap above each data row.
                yDefault += 1;
                float d = this.printZosyoGenboOne(e.Graphics, dsPrintReady1, this.printPos, xDefault, yDefault, false);
                // A height of 0 means the row did not fit; printPos is not advanced, so the same
                // row starts the next page.
                if(d == 0)
                {
                    if(this.isPreviewGenbo)
                    {
                        // Only the preview pass counts pages; in a later pass the total stays as
                        // measured.
                        this.genboPageCount++;
                    }
                    this.genboPage++;
                    e.HasMorePages = true;
                    break;
                }else
                {
                    yDefault += d;
                    // Advances only after a row was drawn.
                    this.printPos++;
                    if(this.printPos == this.dsPrintReady1.蔵書.Count)
                    {
                        e.HasMorePages = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 返値は 0 のとき、印刷がページからオーバーフローした。
        /// 返値は 0 以外のとき、印刷成功。そのときの行の高さ。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ds"></param>
        /// <param name="pos"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="isTitle"></param>
        /// <returns></returns>
        private float printZosyoGenboOne(Graphics g, dsPrintReady ds, int pos, float x, float y, bool isTitle)
        {
            // Eleven columns; the length comes from BARCORD_LABEL_COUNT_V, which is 11, matching
            // the eleven widths in w.
            RectangleF[] r = new RectangleF[BARCORD_LABEL_COUNT_V];
            // Column widths in millimetres; the last entry starts as the full print width and
            // becomes the remainder below.
            float[] w = new float[11] {14, 26.7f, 22.2f, 17.2f, 11, 15.5f, 14.8f, 17, 16, 14, CJalvizaLib.A4_PRINT_WIDTH};
            Pen p = new Pen(Brushes.Black, 0.1f);

            for(int i=0; i<10; i++)
            {
                // The first ten widths sum to 168.4 mm, so with a 180 mm print width the
                // purchase-year column gets 11.6 mm.
                w[10] = w[10] - w[i];   // 180 から他の列幅を引いた残り
            }

            for (int i = 0; i < BARCORD_LABEL_COUNT_V; i++)
            {
                if (i == 0)
                {
                    // A 100 mm height gives MeasureString room to report the wrapped height of
                    // long text.
                    r[i] = new RectangleF(x, y, w[i], 100);
                }
                else
                {
                    // Each column starts where the previous one ends, using the full width before
                    // the trim below.
                    r[i] = new RectangleF(r[i - 1].X + r[i - 1].Width, y, w[i], 100);
                }
            }
            for(int i=0; i < 11; i++)
            {
                // Trimming 0.5 mm leaves a gap so text in neighbouring columns does not touch.
                r[i].Width -= 0.5f;
            }

            if(isTitle)
            {
                // Two-word titles break onto two lines; one-word titles start with a newline so
                // they sit on the second line with the others.
                string[] strTitle = new string[BARCORD_LABEL_COUNT_V] 
                    {
                          "登録\n番号", "\n図書名", "\n著者名", "\n出版社", "出版\n年"
                        , "\n叢書注記", "\n区別", "\n金額", "分類\n番号", "\n所在", "購入\n年度" 
                    };
                Font f = new Font("ＭＳ Ｐゴシック", 9, FontStyle.Italic);
                for(int i=0; i < 11; i++)
                {
                    CJalvizaLib.DrawString(g, strTitle[i], f, Brushes.Black, r[i]);
                }

                g.DrawLine(p, x, y + 7, x + CJalvizaLib.A4_PRINT_WIDTH, y + 7);
                // The title row has a fixed height of 7 mm, matching the rule just drawn.
                return 7;
            }


            Font f2 = new Font("ＭＳ Ｐゴシック", 9);
            float max = 0;
            // Every field defaults to an empty string, so a null column prints blank instead of
            // throwing through the typed accessor.
            string[] str = new string[BARCORD_LABEL_COUNT_V] { "", "", "", "", "", "", "", "", "", "", "" };
            if(!ds.蔵書[pos].Is登録番号Null())
            {
                str[0] = ds.蔵書[pos].登録番号.ToString();
            }
            if (!ds.蔵書[pos].Is図書名Null())
            {
                str[1] = ds.蔵書[pos].図書名;
            }
            if (!ds.蔵書[pos].Is著者名Null())
            {
                str[2] = ds.蔵書[pos].著者名;
            }
            if (!ds.蔵書[pos].Is出版社Null())
            {
                str[3] = ds.蔵書[pos].出版社;
            }
            if (!ds.蔵書[pos].Is出版年Null())
            {
                str[4] = ds.蔵書[pos].出版年.ToString();
            }
            if (!ds.蔵書[pos].Is叢書注記Null())
            {
                str[5] = ds.蔵書[pos].叢書注記;
            }
            if (!ds.蔵書[pos].Is区別Null())
            {
                str[6] = ds.蔵書[pos].区別;
            }
            if (!ds.蔵書[pos].Is金額Null())
            {
                // The backslash is shown as a yen sign by Japanese Gothic fonts; N0 adds thousands
                // separators with no decimals, so 1500 gives "\ 1,500" under the Japanese culture.
                str[7] = "\\ " + ds.蔵書[pos].金額.ToString("N0");
            }
            if (!ds.蔵書[pos].Is_分類_Null())
            {
                str[8] = ds.蔵書[pos]._分類_;
            }
            if (!ds.蔵書[pos].Is所在Null())
            {
                str[9] = ds.蔵書[pos].所在;
            }
            if (!ds.蔵書[pos].Is購入年度Null())
            {
                str[10] = ds.蔵書[pos].購入年度.ToString();
            }

            for (int i = 0; i < BARCORD_LABEL_COUNT_V; i++)
            {
                // Row height is the tallest wrapped text among all columns, each measured within
                // its own column width.
                float fHeight = CJalvizaLib.MeasureString(g, str[i], f2, r[i].Size).Height;
                if (fHeight > max)
                {
                    max = fHeight;
                }
            }
            // Compared with A4_PRINT_HEIGHT; nothing is drawn for a row that does not fit, and 0
            // tells the caller to move it to the next page.
            if (y + max > CJalvizaLib.A4_PRINT_HEIGHT)
            {
                return 0;
            }
            for (int i = 0; i < BARCORD_LABEL_COUNT_V; i++)
            {
                CJalvizaLib.DrawString(g, str[i], f2, Brushes.Black, r[i]);
            }
            // Rule 1 mm below the tallest cell; that millimetre is included in the returned
            // height.
            g.DrawLine(p, x, y + max + 1, x + CJalvizaLib.A4_PRINT_WIDTH, y + max + 1);
            return max + 1;
        }

        private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Runs at the start of the preview pass and again when printing from the preview
            // window, so each pass starts from the first row.
            this.printPos = 0;
        }

        private void printDocument1_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
        {
            if (printType == PrintType.BUNRUI_RABEL)
            {
                foreach (PaperSize size in e.PageSettings.PrinterSettings.PaperSizes)
                {
                    // Takes the first paper that is B5 by kind or whose name starts with "B5", and
                    // also makes it the printer default for later pages.
                    if (size.Kind == System.Drawing.Printing.PaperKind.B5 || size.PaperName.Substring(0, 2) == "B5")
                    {
                        e.PageSettings.PaperSize = size;
                        e.PageSettings.PrinterSettings.DefaultPageSettings.PaperSize = size;
                        break;
                    }
                }
            }
        }

        private void printDocument1_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // After the preview pass the placeholder is switched off, so the next pass prints
            // genboPageCount as the total; the count is kept and only the page number restarts at
            // 1.
            this.isPreviewGenbo = false;
            this.genboPage = 1;
        }
	}
}
