/*
 * Builds an SQL WHERE clause for a book search from criteria the user ticks on a form. Each
 * criterion is a check box whose caption also serves as the column name, paired with a text box or
 * a combo box. myCreateArray groups these controls into text, numeric, yes/no and list-choice
 * arrays, and the display handlers, the fill check and the clause builders all walk those arrays.
 * On load the form fills its combo boxes, some of them from lookup tables read through myConn.
 * When Execute is pressed and every ticked field is filled, each array yields a phrase joined with
 * AND, and myCompleteWhere joins the four phrases into g_strWherePhrase before the form closes.
 */
namespace Libdb
{
    using System;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class frmAdMakewhere : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExecute;
        /// <summary>
        /// Each check box's Text goes unquoted into the clause as the column name, for example
        /// "(図書名 LIKE 'abc%')", so changing a caption changes the column that is searched.
        /// </summary>
        private System.Windows.Forms.CheckBox chkTitle;
        private System.Windows.Forms.CheckBox chkAuther;
        private System.Windows.Forms.CheckBox chkNaibuNo;
        private System.Windows.Forms.CheckBox chkTourokuNo;
        private System.Windows.Forms.CheckBox chkISBN;
        private System.Windows.Forms.CheckBox chkSousyo;
        private System.Windows.Forms.CheckBox chkBunrui;
        private System.Windows.Forms.CheckBox chkPublisher;
        private System.Windows.Forms.CheckBox chkKubetsu;
        private System.Windows.Forms.CheckBox chkSyozai;
        private System.Windows.Forms.CheckBox chkPubNendo;
        private System.Windows.Forms.CheckBox chkKounyuNendo;
        private System.Windows.Forms.CheckBox chkKashidashi;
        private System.Windows.Forms.CheckBox chkSyubetsu;
        private System.Windows.Forms.CheckBox chkTheme;
        private System.Windows.Forms.CheckBox chkFumei;
        private System.Windows.Forms.CheckBox chkYoyaku;
        private System.Windows.Forms.CheckBox chkHaika;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.TextBox txtAuther;
        private System.Windows.Forms.TextBox txtBunrui;
        private System.Windows.Forms.TextBox txtPublisher;
        private System.Windows.Forms.TextBox txtSousyo;
        private System.Windows.Forms.TextBox txtISBN;
        private System.Windows.Forms.TextBox txtKounyuNendoBegin;
        private System.Windows.Forms.TextBox txtPubNendoBegin;
        private System.Windows.Forms.TextBox txtNaibuBegin;
        private System.Windows.Forms.TextBox txtKounyuNendoEnd;
        private System.Windows.Forms.TextBox txtNaibuEnd;
        private System.Windows.Forms.TextBox txtPubNendoEnd;
        private System.Windows.Forms.TextBox txtTourokuNoEnd;
        private System.Windows.Forms.TextBox txtHaikaEnd;
        private System.Windows.Forms.TextBox txtHaikaBegin;
        private System.Windows.Forms.ComboBox cmbTitle;
        private System.Windows.Forms.ComboBox cmbAuther;
        private System.Windows.Forms.ComboBox cmbBunrui;
        private System.Windows.Forms.ComboBox cmbPublisher;
        private System.Windows.Forms.ComboBox cmbISBN;
        private System.Windows.Forms.ComboBox cmbSousyo;
        private System.Windows.Forms.ComboBox cmbNaibu;
        private System.Windows.Forms.ComboBox cmbSyubetsu;
        private System.Windows.Forms.ComboBox cmbKashidashi;
        private System.Windows.Forms.ComboBox cmbFumei;
        private System.Windows.Forms.ComboBox cmbTheme;
        private System.Windows.Forms.ComboBox cmbKubetsu;
        private System.Windows.Forms.ComboBox cmbSyozai;
        private System.Windows.Forms.ComboBox cmbYoyaku;
        private System.Windows.Forms.ComboBox cmbTourokuNo;
        private System.Windows.Forms.ComboBox cmbPubYear;
        private System.Windows.Forms.ComboBox cmbKounyuNendo;
        private System.Windows.Forms.ComboBox cmbHaika;
        private System.ComponentModel.Container components;
        /// <summary>
        /// The constructor sets the connection string. myInitComboDB opens and closes the
        /// connection itself, and daSyubetsu.Fill receives it closed.
        /// </summary>
        private System.Data.OleDb.OleDbConnection myConn;
        private System.Data.OleDb.OleDbDataAdapter daSyubetsu;
        private System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
        /// <summary>
        /// Holds the type lookup table that cmbSyubetsu is bound to. The combo shows 種別 and returns
        /// 種別コード as SelectedValue, which the Syubetsu clause element relies on.
        /// </summary>
        private dsMakewhere dsMakewhere1;
        private System.Windows.Forms.Label lblNaibu;
        private System.Windows.Forms.Label lblTouroku;
        private System.Windows.Forms.Label lblKounyuNendo;
        private System.Windows.Forms.Label lblPubNendo;
        private System.Windows.Forms.Label lblHaika;
        private System.Windows.Forms.TextBox txtTourokuNoBegin;
        /// <summary>
        /// The four field arrays are created in the Load handler. Every handler and builder below
        /// iterates them, so they assume Load has already run.
        /// </summary>
        private myTextField[] g_txtFields;
        private myNumField[] g_numFields;
        private myBoolField[] g_boolFields;
        private mySelectField[] g_selFields;
        /// <summary>
        /// This class sets the field only in btnExecute_Click, either to the finished clause or to
        /// null when no condition was produced. If the form is closed another way, the field keeps
        /// its earlier value, which starts as null.
        /// </summary>
        public string g_strWherePhrase;
        /// <summary>
        /// These captions are matched literally by the switch and if statements in the
        /// myMakeWhereElement overloads. Index 3 of STR_COMBO_NUMFIELD ("から") selects range mode in
        /// myDispNumRange and myCheckFillField, so an edit here must be matched in all of those
        /// places.
        /// </summary>
        private string[] STR_COMBO_YESNO = new string[] { "未チェック", "チェック" };
        private string[] STR_COMBO_NUMFIELD = new string[] { "に等しい", "以上", "以下", "から" };
        private string[] STR_COMBO_TEXTFIELD = new string[] { "に等しい", "で始まる", "で終わる", "を含む" };

        public frmAdMakewhere()
        {
            // The connection string must be assigned after InitializeComponent creates myConn and
            // before Load uses the connection.
            this.InitializeComponent();
            this.myConn.ConnectionString = CCounterWork.GetConnString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, all of them hidden except the check boxes, the
        /// heading and the button. It wires every check box to myDispControl and the numeric-mode
        /// combos to myDispNumRange. It also binds cmbSyubetsu to the dataset table and sets up
        /// daSyubetsu to fill that table with its select command.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.chkTitle = new CheckBox();
            this.chkAuther = new CheckBox();
            this.chkNaibuNo = new CheckBox();
            this.chkTourokuNo = new CheckBox();
            this.chkISBN = new CheckBox();
            this.chkSousyo = new CheckBox();
            this.chkBunrui = new CheckBox();
            this.chkPublisher = new CheckBox();
            this.chkKubetsu = new CheckBox();
            this.chkSyozai = new CheckBox();
            this.chkPubNendo = new CheckBox();
            this.chkKounyuNendo = new CheckBox();
            this.chkKashidashi = new CheckBox();
            this.chkSyubetsu = new CheckBox();
            this.chkTheme = new CheckBox();
            this.chkFumei = new CheckBox();
            this.chkYoyaku = new CheckBox();
            this.btnExecute = new Button();
            this.txtTitle = new TextBox();
            this.txtAuther = new TextBox();
            this.txtBunrui = new TextBox();
            this.txtPublisher = new TextBox();
            this.txtSousyo = new TextBox();
            this.txtISBN = new TextBox();
            this.txtKounyuNendoBegin = new TextBox();
            this.txtPubNendoBegin = new TextBox();
            this.txtTourokuNoBegin = new TextBox();
            this.txtNaibuBegin = new TextBox();
            this.txtKounyuNendoEnd = new TextBox();
            this.txtNaibuEnd = new TextBox();
            this.txtPubNendoEnd = new TextBox();
            this.txtTourokuNoEnd = new TextBox();
            this.cmbTitle = new ComboBox();
            this.cmbAuther = new ComboBox();
            this.cmbBunrui = new ComboBox();
            this.cmbPublisher = new ComboBox();
            this.cmbISBN = new ComboBox();
            this.cmbSousyo = new ComboBox();
            this.cmbTourokuNo = new ComboBox();
            this.cmbNaibu = new ComboBox();
            this.cmbPubYear = new ComboBox();
            this.cmbKounyuNendo = new ComboBox();
            this.cmbSyubetsu = new ComboBox();
            this.dsMakewhere1 = new dsMakewhere();
            this.cmbKashidashi = new ComboBox();
            this.cmbFumei = new ComboBox();
            this.cmbTheme = new ComboBox();
            this.cmbKubetsu = new ComboBox();
            this.cmbSyozai = new ComboBox();
            this.cmbYoyaku = new ComboBox();
            this.txtHaikaEnd = new TextBox();
            this.chkHaika = new CheckBox();
            this.txtHaikaBegin = new TextBox();
            this.cmbHaika = new ComboBox();
            this.lblNaibu = new Label();
            this.lblTouroku = new Label();
            this.lblKounyuNendo = new Label();
            this.lblPubNendo = new Label();
            this.lblHaika = new Label();
            this.myConn = new System.Data.OleDb.OleDbConnection();
            this.daSyubetsu = new System.Data.OleDb.OleDbDataAdapter();
            this.oleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
            ((System.ComponentModel.ISupportInitialize)(this.dsMakewhere1)).BeginInit();
            base.SuspendLayout();
            this.label1.Font = new Font("MS UI Gothic", 24f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label1.Location = new Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(240, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "検索条件の指定";
            this.chkTitle.Location = new Point(32, 56);
            this.chkTitle.Name = "chkTitle";
            this.chkTitle.Size = new Size(64, 24);
            this.chkTitle.TabIndex = 1;
            this.chkTitle.Text = "図書名";
            this.chkTitle.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkAuther.Location = new Point(32, 88);
            this.chkAuther.Name = "chkAuther";
            this.chkAuther.Size = new Size(64, 24);
            this.chkAuther.TabIndex = 1;
            this.chkAuther.Text = "著者名";
            this.chkAuther.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkNaibuNo.Location = new Point(32, 264);
            this.chkNaibuNo.Name = "chkNaibuNo";
            this.chkNaibuNo.TabIndex = 1;
            this.chkNaibuNo.Text = "内部図書番号";
            this.chkNaibuNo.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkTourokuNo.Location = new Point(32, 296);
            this.chkTourokuNo.Name = "chkTourokuNo";
            this.chkTourokuNo.Size = new Size(80, 24);
            this.chkTourokuNo.TabIndex = 1;
            this.chkTourokuNo.Text = "登録番号";
            this.chkTourokuNo.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkISBN.Location = new Point(32, 216);
            this.chkISBN.Name = "chkISBN";
            this.chkISBN.Size = new Size(56, 24);
            this.chkISBN.TabIndex = 1;
            this.chkISBN.Text = "ISBN";
            this.chkISBN.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkSousyo.Location = new Point(32, 184);
            this.chkSousyo.Name = "chkSousyo";
            this.chkSousyo.Size = new Size(80, 24);
            this.chkSousyo.TabIndex = 1;
            this.chkSousyo.Text = "叢書注記";
            this.chkSousyo.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkBunrui.Location = new Point(32, 120);
            this.chkBunrui.Name = "chkBunrui";
            this.chkBunrui.Size = new Size(64, 24);
            this.chkBunrui.TabIndex = 1;
            this.chkBunrui.Text = "分類№";
            this.chkBunrui.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkPublisher.Location = new Point(32, 152);
            this.chkPublisher.Name = "chkPublisher";
            this.chkPublisher.Size = new Size(64, 24);
            this.chkPublisher.TabIndex = 1;
            this.chkPublisher.Text = "出版社";
            this.chkPublisher.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkKubetsu.Location = new Point(32, 472);
            this.chkKubetsu.Name = "chkKubetsu";
            this.chkKubetsu.Size = new Size(48, 24);
            this.chkKubetsu.TabIndex = 1;
            this.chkKubetsu.Text = "区別";
            this.chkKubetsu.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkSyozai.Location = new Point(432, 472);
            this.chkSyozai.Name = "chkSyozai";
            this.chkSyozai.Size = new Size(48, 24);
            this.chkSyozai.TabIndex = 1;
            this.chkSyozai.Text = "所在";
            this.chkSyozai.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkPubNendo.Location = new Point(32, 360);
            this.chkPubNendo.Name = "chkPubNendo";
            this.chkPubNendo.Size = new Size(64, 24);
            this.chkPubNendo.TabIndex = 1;
            this.chkPubNendo.Text = "出版年";
            this.chkPubNendo.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkKounyuNendo.Location = new Point(32, 328);
            this.chkKounyuNendo.Name = "chkKounyuNendo";
            this.chkKounyuNendo.Size = new Size(80, 24);
            this.chkKounyuNendo.TabIndex = 1;
            this.chkKounyuNendo.Text = "購入年度";
            this.chkKounyuNendo.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkKashidashi.Location = new Point(32, 520);
            this.chkKashidashi.Name = "chkKashidashi";
            this.chkKashidashi.Size = new Size(64, 24);
            this.chkKashidashi.TabIndex = 1;
            this.chkKashidashi.Text = "貸出中";
            this.chkKashidashi.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkSyubetsu.Location = new Point(432, 440);
            this.chkSyubetsu.Name = "chkSyubetsu";
            this.chkSyubetsu.Size = new Size(80, 24);
            this.chkSyubetsu.TabIndex = 1;
            this.chkSyubetsu.Text = "種別コード";
            this.chkSyubetsu.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkTheme.Location = new Point(32, 440);
            this.chkTheme.Name = "chkTheme";
            this.chkTheme.Size = new Size(56, 24);
            this.chkTheme.TabIndex = 1;
            this.chkTheme.Text = "テーマ";
            this.chkTheme.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkFumei.Location = new Point(32, 552);
            this.chkFumei.Name = "chkFumei";
            this.chkFumei.Size = new Size(48, 24);
            this.chkFumei.TabIndex = 1;
            this.chkFumei.Text = "不明";
            this.chkFumei.CheckedChanged += new EventHandler(this.myDispControl);
            this.chkYoyaku.Location = new Point(432, 528);
            this.chkYoyaku.Name = "chkYoyaku";
            this.chkYoyaku.Size = new Size(64, 24);
            this.chkYoyaku.TabIndex = 1;
            this.chkYoyaku.Text = "予約中";
            this.chkYoyaku.CheckedChanged += new EventHandler(this.myDispControl);
            this.btnExecute.Location = new Point(672, 560);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.TabIndex = 2;
            this.btnExecute.Text = "実行";
            this.btnExecute.Click += new EventHandler(this.btnExecute_Click);
            this.txtTitle.Location = new Point(152, 56);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new Size(160, 19);
            this.txtTitle.TabIndex = 3;
            this.txtTitle.Text = "";
            this.txtTitle.Visible = false;
            this.txtAuther.Location = new Point(152, 88);
            this.txtAuther.Name = "txtAuther";
            this.txtAuther.Size = new Size(160, 19);
            this.txtAuther.TabIndex = 3;
            this.txtAuther.Text = "";
            this.txtAuther.Visible = false;
            this.txtBunrui.Location = new Point(152, 120);
            this.txtBunrui.Name = "txtBunrui";
            this.txtBunrui.Size = new Size(160, 19);
            this.txtBunrui.TabIndex = 3;
            this.txtBunrui.Text = "";
            this.txtBunrui.Visible = false;
            this.txtPublisher.Location = new Point(152, 152);
            this.txtPublisher.Name = "txtPublisher";
            this.txtPublisher.Size = new Size(160, 19);
            this.txtPublisher.TabIndex = 3;
            this.txtPublisher.Text = "";
            this.txtPublisher.Visible = false;
            this.txtSousyo.Location = new Point(152, 184);
            this.txtSousyo.Name = "txtSousyo";
            this.txtSousyo.Size = new Size(160, 19);
            this.txtSousyo.TabIndex = 3;
            this.txtSousyo.Text = "";
            this.txtSousyo.Visible = false;
            this.txtISBN.Location = new Point(152, 216);
            this.txtISBN.Name = "txtISBN";
            this.txtISBN.Size = new Size(160, 19);
            this.txtISBN.TabIndex = 3;
            this.txtISBN.Text = "";
            this.txtISBN.Visible = false;
            this.txtKounyuNendoBegin.Location = new Point(152, 328);
            this.txtKounyuNendoBegin.Name = "txtKounyuNendoBegin";
            this.txtKounyuNendoBegin.Size = new Size(96, 19);
            this.txtKounyuNendoBegin.TabIndex = 3;
            this.txtKounyuNendoBegin.Text = "";
            this.txtKounyuNendoBegin.Visible = false;
            this.txtPubNendoBegin.Location = new Point(152, 360);
            this.txtPubNendoBegin.Name = "txtPubNendoBegin";
            this.txtPubNendoBegin.Size = new Size(96, 19);
            this.txtPubNendoBegin.TabIndex = 3;
            this.txtPubNendoBegin.Text = "";
            this.txtPubNendoBegin.Visible = false;
            this.txtTourokuNoBegin.Location = new Point(152, 296);
            this.txtTourokuNoBegin.Name = "txtTourokuNoBegin";
            this.txtTourokuNoBegin.Size = new Size(96, 19);
            this.txtTourokuNoBegin.TabIndex = 3;
            this.txtTourokuNoBegin.Text = "";
            this.txtTourokuNoBegin.Visible = false;
            this.txtNaibuBegin.Location = new Point(152, 264);
            this.txtNaibuBegin.Name = "txtNaibuBegin";
            this.txtNaibuBegin.Size = new Size(96, 19);
            this.txtNaibuBegin.TabIndex = 3;
            this.txtNaibuBegin.Text = "";
            this.txtNaibuBegin.Visible = false;
            this.txtKounyuNendoEnd.Location = new Point(360, 328);
            this.txtKounyuNendoEnd.Name = "txtKounyuNendoEnd";
            this.txtKounyuNendoEnd.Size = new Size(96, 19);
            this.txtKounyuNendoEnd.TabIndex = 3;
            this.txtKounyuNendoEnd.Text = "";
            this.txtKounyuNendoEnd.Visible = false;
            this.txtNaibuEnd.Location = new Point(360, 264);
            this.txtNaibuEnd.Name = "txtNaibuEnd";
            this.txtNaibuEnd.Size = new Size(96, 19);
            this.txtNaibuEnd.TabIndex = 3;
            this.txtNaibuEnd.Text = "";
            this.txtNaibuEnd.Visible = false;
            this.txtPubNendoEnd.Location = new Point(360, 360);
            this.txtPubNendoEnd.Name = "txtPubNendoEnd";
            this.txtPubNendoEnd.Size = new Size(96, 19);
            this.txtPubNendoEnd.TabIndex = 3;
            this.txtPubNendoEnd.Text = "";
            this.txtPubNendoEnd.Visible = false;
            this.txtTourokuNoEnd.Location = new Point(360, 296);
            this.txtTourokuNoEnd.Name = "txtTourokuNoEnd";
            this.txtTourokuNoEnd.Size = new Size(96, 19);
            this.txtTourokuNoEnd.TabIndex = 3;
            this.txtTourokuNoEnd.Text = "";
            this.txtTourokuNoEnd.Visible = false;
            this.cmbTitle.Location = new Point(320, 56);
            this.cmbTitle.Name = "cmbTitle";
            this.cmbTitle.Size = new Size(121, 20);
            this.cmbTitle.TabIndex = 4;
            this.cmbTitle.Visible = false;
            this.cmbAuther.Location = new Point(320, 88);
            this.cmbAuther.Name = "cmbAuther";
            this.cmbAuther.Size = new Size(121, 20);
            this.cmbAuther.TabIndex = 4;
            this.cmbAuther.Visible = false;
            this.cmbBunrui.Location = new Point(320, 120);
            this.cmbBunrui.Name = "cmbBunrui";
            this.cmbBunrui.Size = new Size(121, 20);
            this.cmbBunrui.TabIndex = 4;
            this.cmbBunrui.Visible = false;
            this.cmbPublisher.Items.AddRange(new object[] { "" });
            this.cmbPublisher.Location = new Point(320, 152);
            this.cmbPublisher.Name = "cmbPublisher";
            this.cmbPublisher.Size = new Size(121, 20);
            this.cmbPublisher.TabIndex = 4;
            this.cmbPublisher.Visible = false;
            this.cmbISBN.Location = new Point(320, 216);
            this.cmbISBN.Name = "cmbISBN";
            this.cmbISBN.Size = new Size(121, 20);
            this.cmbISBN.TabIndex = 4;
            this.cmbISBN.Visible = false;
            this.cmbSousyo.Location = new Point(320, 184);
            this.cmbSousyo.Name = "cmbSousyo";
            this.cmbSousyo.Size = new Size(121, 20);
            this.cmbSousyo.TabIndex = 4;
            this.cmbSousyo.Visible = false;
            this.cmbTourokuNo.Location = new Point(256, 296);
            this.cmbTourokuNo.Name = "cmbTourokuNo";
            this.cmbTourokuNo.Size = new Size(96, 20);
            this.cmbTourokuNo.TabIndex = 4;
            this.cmbTourokuNo.Visible = false;
            this.cmbTourokuNo.SelectedIndexChanged += new EventHandler(this.myDispNumRange);
            this.cmbNaibu.Location = new Point(256, 264);
            this.cmbNaibu.Name = "cmbNaibu";
            this.cmbNaibu.Size = new Size(96, 20);
            this.cmbNaibu.TabIndex = 4;
            this.cmbNaibu.Visible = false;
            this.cmbNaibu.SelectedIndexChanged += new EventHandler(this.myDispNumRange);
            this.cmbPubYear.Location = new Point(256, 360);
            this.cmbPubYear.Name = "cmbPubYear";
            this.cmbPubYear.Size = new Size(96, 20);
            this.cmbPubYear.TabIndex = 4;
            this.cmbPubYear.Visible = false;
            this.cmbPubYear.SelectedIndexChanged += new EventHandler(this.myDispNumRange);
            this.cmbKounyuNendo.Location = new Point(256, 328);
            this.cmbKounyuNendo.Name = "cmbKounyuNendo";
            this.cmbKounyuNendo.Size = new Size(96, 20);
            this.cmbKounyuNendo.TabIndex = 4;
            this.cmbKounyuNendo.Visible = false;
            this.cmbKounyuNendo.SelectedIndexChanged += new EventHandler(this.myDispNumRange);
            this.cmbSyubetsu.DataSource = this.dsMakewhere1._選択用_蔵書種別_;
            this.cmbSyubetsu.DisplayMember = "種別";
            this.cmbSyubetsu.Location = new Point(520, 440);
            this.cmbSyubetsu.Name = "cmbSyubetsu";
            this.cmbSyubetsu.Size = new Size(120, 20);
            this.cmbSyubetsu.TabIndex = 4;
            this.cmbSyubetsu.ValueMember = "種別コード";
            this.cmbSyubetsu.Visible = false;
            this.dsMakewhere1.DataSetName = "dsMakewhere";
            this.dsMakewhere1.Locale = new CultureInfo("ja-JP");
            this.dsMakewhere1.Namespace = "http://www.tempuri.org/dsMakewhere.xsd";
            this.cmbKashidashi.Location = new Point(152, 520);
            this.cmbKashidashi.Name = "cmbKashidashi";
            this.cmbKashidashi.Size = new Size(121, 20);
            this.cmbKashidashi.TabIndex = 4;
            this.cmbKashidashi.Visible = false;
            this.cmbFumei.Location = new Point(152, 552);
            this.cmbFumei.Name = "cmbFumei";
            this.cmbFumei.Size = new Size(121, 20);
            this.cmbFumei.TabIndex = 4;
            this.cmbFumei.Visible = false;
            this.cmbTheme.Location = new Point(152, 440);
            this.cmbTheme.Name = "cmbTheme";
            this.cmbTheme.Size = new Size(121, 20);
            this.cmbTheme.TabIndex = 4;
            this.cmbTheme.Visible = false;
            this.cmbKubetsu.Location = new Point(152, 472);
            this.cmbKubetsu.Name = "cmbKubetsu";
            this.cmbKubetsu.Size = new Size(121, 20);
            this.cmbKubetsu.TabIndex = 4;
            this.cmbKubetsu.Visible = false;
            this.cmbSyozai.Location = new Point(520, 472);
            this.cmbSyozai.Name = "cmbSyozai";
            this.cmbSyozai.Size = new Size(121, 20);
            this.cmbSyozai.TabIndex = 4;
            this.cmbSyozai.Visible = false;
            this.cmbYoyaku.Location = new Point(520, 528);
            this.cmbYoyaku.Name = "cmbYoyaku";
            this.cmbYoyaku.Size = new Size(121, 20);
            this.cmbYoyaku.TabIndex = 4;
            this.cmbYoyaku.Visible = false;
            this.txtHaikaEnd.Location = new Point(360, 392);
            this.txtHaikaEnd.Name = "txtHaikaEnd";
            this.txtHaikaEnd.Size = new Size(96, 19);
            this.txtHaikaEnd.TabIndex = 3;
            this.txtHaikaEnd.Text = "";
            this.txtHaikaEnd.Visible = false;
            this.chkHaika.Location = new Point(32, 392);
            this.chkHaika.Name = "chkHaika";
            this.chkHaika.Size = new Size(80, 24);
            this.chkHaika.TabIndex = 1;
            this.chkHaika.Text = "配架位置";
            this.chkHaika.CheckedChanged += new EventHandler(this.myDispControl);
            this.txtHaikaBegin.Location = new Point(152, 392);
            this.txtHaikaBegin.Name = "txtHaikaBegin";
            this.txtHaikaBegin.Size = new Size(96, 19);
            this.txtHaikaBegin.TabIndex = 3;
            this.txtHaikaBegin.Text = "";
            this.txtHaikaBegin.Visible = false;
            this.cmbHaika.Location = new Point(256, 392);
            this.cmbHaika.Name = "cmbHaika";
            this.cmbHaika.Size = new Size(96, 20);
            this.cmbHaika.TabIndex = 4;
            this.cmbHaika.Visible = false;
            this.cmbHaika.SelectedIndexChanged += new EventHandler(this.myDispNumRange);
            this.lblNaibu.Location = new Point(464, 264);
            this.lblNaibu.Name = "lblNaibu";
            this.lblNaibu.Size = new Size(32, 16);
            this.lblNaibu.TabIndex = 5;
            this.lblNaibu.Text = "まで";
            this.lblNaibu.Visible = false;
            this.lblTouroku.Location = new Point(464, 296);
            this.lblTouroku.Name = "lblTouroku";
            this.lblTouroku.Size = new Size(32, 16);
            this.lblTouroku.TabIndex = 5;
            this.lblTouroku.Text = "まで";
            this.lblTouroku.Visible = false;
            this.lblKounyuNendo.Location = new Point(464, 328);
            this.lblKounyuNendo.Name = "lblKounyuNendo";
            this.lblKounyuNendo.Size = new Size(32, 16);
            this.lblKounyuNendo.TabIndex = 5;
            this.lblKounyuNendo.Text = "まで";
            this.lblKounyuNendo.Visible = false;
            this.lblPubNendo.Location = new Point(464, 360);
            this.lblPubNendo.Name = "lblPubNendo";
            this.lblPubNendo.Size = new Size(32, 16);
            this.lblPubNendo.TabIndex = 5;
            this.lblPubNendo.Text = "まで";
            this.lblPubNendo.Visible = false;
            this.lblHaika.Location = new Point(464, 392);
            this.lblHaika.Name = "lblHaika";
            this.lblHaika.Size = new Size(32, 16);
            this.lblHaika.TabIndex = 5;
            this.lblHaika.Text = "まで";
            this.lblHaika.Visible = false;
            this.daSyubetsu.SelectCommand = this.oleDbSelectCommand1;
            this.daSyubetsu.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] { new System.Data.Common.DataTableMapping("Table", "選択用(蔵書種別)", new System.Data.Common.DataColumnMapping[] { new System.Data.Common.DataColumnMapping("種別", "種別"), new System.Data.Common.DataColumnMapping("種別コード", "種別コード") }) });
            this.oleDbSelectCommand1.CommandText = "SELECT 種別, [種別コード] FROM [選択用(蔵書種別)]";
            this.oleDbSelectCommand1.Connection = this.myConn;
            base.AutoScaleBaseSize = new Size(5, 12);
            this.ClientSize = new Size(760, 589);
            base.Controls.AddRange(new Control[] { this.lblNaibu, this.cmbTitle, this.txtTitle, this.btnExecute, this.chkTitle, this.label1, this.chkAuther, this.chkNaibuNo, this.chkTourokuNo, this.chkISBN, this.chkSousyo, this.chkBunrui, this.chkPublisher, this.chkKubetsu, this.chkSyozai, this.chkPubNendo, this.chkKounyuNendo, this.chkKashidashi, this.chkSyubetsu, this.chkTheme, this.chkFumei, this.chkYoyaku, this.txtAuther, this.txtBunrui, this.txtPublisher, this.txtSousyo, this.txtISBN, this.txtKounyuNendoBegin, this.txtPubNendoBegin, this.txtTourokuNoBegin, this.txtNaibuBegin, this.txtKounyuNendoEnd, this.txtNaibuEnd, this.txtPubNendoEnd, this.txtTourokuNoEnd, this.cmbAuther, this.cmbBunrui, this.cmbPublisher, this.cmbISBN, this.cmbSousyo, this.cmbTourokuNo, this.cmbNaibu, this.cmbPubYear, this.cmbKounyuNendo, this.cmbSyubetsu, this.cmbKashidashi, this.cmbFumei, this.cmbTheme, this.cmbKubetsu, this.cmbSyozai, this.cmbYoyaku, this.txtHaikaEnd, this.chkHaika, this.txtHaikaBegin, this.cmbHaika, this.lblTouroku, this.lblKounyuNendo, this.lblPubNendo, this.lblHaika });
            base.Name = "frmAdMakewhere";
            this.Text = "frmAdMakewhere";
            base.Load += new EventHandler(this.frmAdMakewhere_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dsMakewhere1)).EndInit();
            base.ResumeLayout(false);
        }

        private void frmAdMakewhere_Load(object sender, EventArgs e)
        {
            // The arrays must exist before anything else runs, because the visibility handlers and
            // the clause builders iterate them.
            this.myCreateArray();
            // This fills the table that cmbSyubetsu is already bound to, so the type list appears
            // without further code.
            this.daSyubetsu.Fill(this.dsMakewhere1, "選択用(蔵書種別)");

            this.myInitComboBox();
            this.myInitComboDB();

            this.myMakeWherePhrase(this.g_txtFields);
        }

        /// <summary>
        /// Loads the theme, distinction and location lookup tables into their combo boxes. Each
        /// reader is closed before the next command runs, and the connection is closed at the end.
        /// The stored item is the raw column value, and its text later becomes the quoted
        /// comparison value in myMakeWhereElement(mySelectField).
        /// </summary>
        private void myInitComboDB()
        {
            OleDbCommand cmdTheme = new OleDbCommand();
            OleDbCommand cmdKubetsu = new OleDbCommand();
            OleDbCommand cmdSyozai = new OleDbCommand();

            cmdTheme.Connection = cmdKubetsu.Connection = cmdSyozai.Connection = this.myConn;

            cmdTheme.CommandText = "SELECT * FROM [選択用(テーマ)]";
            cmdKubetsu.CommandText = "SELECT * FROM [選択用(区別)]";
            cmdSyozai.CommandText = "SELECT * FROM [選択用(所在)]";

            myConn.Open();
            OleDbDataReader dr = cmdTheme.ExecuteReader();
            while (dr.Read())
            {
                this.cmbTheme.Items.Add(dr["区別"]);
            }
            dr.Close();

            dr = cmdKubetsu.ExecuteReader();
            while (dr.Read())
            {
                this.cmbKubetsu.Items.Add(dr["区別"]);
            }
            dr.Close();

            dr = cmdSyozai.ExecuteReader();
            while (dr.Read())
            {
                this.cmbSyozai.Items.Add(dr["所在"]);
            }
            dr.Close();

            myConn.Close();
        }

        /// <summary>
        /// Gives each text field the four match modes, each numeric field the four comparison modes
        /// and each yes/no field its two states. No item is preselected, so a ticked field stays
        /// blank until the user picks a mode, and myCheckFillField rejects it in that state.
        /// </summary>
        private void myInitComboBox()
        {
            foreach (String str in STR_COMBO_TEXTFIELD)
            {
                cmbTitle.Items.Add(str);
                cmbAuther.Items.Add(str);
                cmbBunrui.Items.Add(str);
                cmbPublisher.Items.Add(str);
                cmbSousyo.Items.Add(str);
                cmbISBN.Items.Add(str);
            }

            foreach (String str in STR_COMBO_NUMFIELD)
            {
                cmbNaibu.Items.Add(str);
                cmbTourokuNo.Items.Add(str);
                cmbHaika.Items.Add(str);
                cmbKounyuNendo.Items.Add(str);
                cmbPubYear.Items.Add(str);
            }

            foreach (String str in STR_COMBO_YESNO)
            {
                cmbKashidashi.Items.Add(str);
                cmbYoyaku.Items.Add(str);
                cmbFumei.Items.Add(str);
            }
        }

        /// <summary>
        /// Pairs each check box with its input controls. The array a field is placed in decides how
        /// its condition is built.
        /// </summary>
        private void myCreateArray()
        {
            g_txtFields = new myTextField[]{
                new myTextField(this.chkTitle, this.txtTitle, this.cmbTitle),
                new myTextField(this.chkAuther, this.txtAuther, this.cmbAuther),
                new myTextField(this.chkBunrui, this.txtBunrui, this.cmbBunrui), 
                new myTextField(this.chkSousyo, this.txtSousyo, this.cmbSousyo),
                new myTextField(this.chkPublisher, this.txtPublisher, this.cmbPublisher),
                new myTextField(this.chkISBN, this.txtISBN, this.cmbISBN) 
                };

            g_numFields = new myNumField[]{
                new myNumField(this.chkNaibuNo, this.txtNaibuBegin, this.cmbNaibu, this.txtNaibuEnd,this.lblNaibu),
                new myNumField(this.chkTourokuNo, this.txtTourokuNoBegin, this.cmbTourokuNo, this.txtTourokuNoEnd,this.lblTouroku),
                new myNumField(this.chkHaika, this.txtHaikaBegin, this.cmbHaika, this.txtHaikaEnd,this.lblHaika),
                new myNumField(this.chkKounyuNendo, this.txtKounyuNendoBegin, this.cmbKounyuNendo, this.txtKounyuNendoEnd,this.lblKounyuNendo),
                new myNumField(this.chkPubNendo, this.txtPubNendoBegin, this.cmbPubYear, this.txtPubNendoEnd,this.lblPubNendo)
                };
                
            g_boolFields = new myBoolField[]{
                new myBoolField(this.chkKashidashi, this.cmbKashidashi),
                new myBoolField(this.chkYoyaku, this.cmbYoyaku),
                new myBoolField(this.chkFumei, this.cmbFumei)
                };
                
            // Order matters here, because myMakeWherePhrase(mySelectField[]) treats index 0 as the
            // type field and writes its code unquoted, while the later entries compare their combo
            // text as a quoted string.
            g_selFields = new mySelectField[]{
                new mySelectField(this.chkSyubetsu, this.cmbSyubetsu),
                new mySelectField(this.chkTheme, this.cmbTheme),
                new mySelectField(this.chkSyozai, this.cmbSyozai),
                new mySelectField(this.chkKubetsu, this.cmbKubetsu)                
                };
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            // The fill check runs first, so the form stays open with a message when a ticked field
            // is blank.
            if (!this.myCheckFillField())
            {
                MessageBox.Show("入力されていない項目があります。");
                return;
            }
            // The result may be null when no ticked field produced a condition.
            this.g_strWherePhrase = this.myCompleteWhere();
            base.Close();
        }

        /// <summary>
        /// Runs on every check box change and resyncs all fields, not only the one that changed.
        /// For numeric fields only the start box and the mode combo follow the tick, and the end
        /// box and its label are left to myDispNumRange.
        /// </summary>
        private void myDispControl(object sender, EventArgs e)
        {
            foreach (myTextField mf in this.g_txtFields)
            {
                mf.cmb.Visible = mf.txt.Visible = mf.chk.Checked;
            }
            foreach (myNumField mf in this.g_numFields)
            {
                mf.cmb.Visible = mf.txtBegin.Visible = mf.chk.Checked;
            }
            foreach (myBoolField mf in this.g_boolFields)
            {
                mf.cmb.Visible = mf.chk.Checked;
            }
            foreach (mySelectField mf in this.g_selFields)
            {
                mf.cmb.Visible = mf.chk.Checked;
            }
        }

        /// <summary>
        /// Runs when any numeric mode combo changes and updates all five fields. The end box and
        /// its "まで" label are shown only when that field's mode is "から" (range).
        /// </summary>
        private void myDispNumRange(object sender, EventArgs e)
        {
            foreach (myNumField mf in this.g_numFields)
            {
                mf.txtEnd.Visible = mf.lbl.Visible = (mf.cmb.Text == this.STR_COMBO_NUMFIELD[3]);
            }
        }

        private String myEscapeQuote(String str)
        {
            // Doubles each single quote so that a value can sit inside an SQL string literal, for
            // example "O'Brien" becomes "O''Brien".
            return str.Replace("'", "''");
        }

        private Boolean myIsNumber(String str)
        {
            double value;
            // Accepts an optional sign and one decimal point under invariant culture. "-3.5"
            // passes, while "1,000" and "1e3" fail because thousands separators and exponents are
            // not allowed.
            return double.TryParse(str, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Returns null when the field is unticked, its text is empty or its mode is unknown, and
        /// myJoinWherestring then leaves that field out. Every mode uses LIKE with % wildcards
        /// placed by mode, and an equality match is LIKE with no wildcard.
        /// </summary>
        private String myMakeWhereElement(myTextField mf)
        {
            String strWhere = null;

            if (!mf.chk.Checked || (mf.txt.Text.Length == 0) || (null == mf.txt.Text))
            {
                return null;
            }
            else
            {
                strWhere = "(" + mf.chk.Text;
                String strValue = this.myEscapeQuote(mf.txt.Text);

                switch (mf.cmb.Text)
                {
                    case "に等しい":
                        strWhere += " LIKE '" + strValue + "')";
                        break;
                    case "で始まる":
                        strWhere += " LIKE '" + strValue + "%')";
                        break;
                    case "で終わる":
                        strWhere += " LIKE '%" + strValue + "')";
                        break;
                    case "を含む":
                        // Example: the text "abc" in contains mode on 著者名 gives "(著者名 LIKE
                        // '%abc%')".
                        strWhere += " LIKE '%" + strValue + "%')";
                        break;
                    default:
                        return null;
                }
            }

            return strWhere;
        }

        /// <summary>
        /// Returns null, which drops the condition, when the field is unticked, when the start
        /// value or, in range mode, the end value is empty or not a number, or when the mode is
        /// unknown. The values are written as the raw text the user typed, after the number check.
        /// </summary>
        private String myMakeWhereElement(myNumField mf)
        {
            String strWhere = null;

            if (!mf.chk.Checked || (mf.txtBegin.Text.Length == 0) || (null == mf.txtBegin.Text))
            {
                return null;
            }
            else if (!this.myIsNumber(mf.txtBegin.Text))
            {
                return null;
            }
            else
            {
                strWhere = "(" + mf.chk.Text;

                switch (mf.cmb.Text)
                {
                    case "に等しい":
                        strWhere += " = " + mf.txtBegin.Text + ")";
                        break;
                    case "以上":
                         strWhere += " >= " + mf.txtBegin.Text + ")";
                        break;
                    case "以下":
                        strWhere += " <= " + mf.txtBegin.Text + ")";
                        break;
                    case "から":
                        if (mf.txtEnd.Text.Length == 0 || (null == mf.txtEnd.Text) || !this.myIsNumber(mf.txtEnd.Text))
                        {
                            return null;
                        }
                        else
                        {
                            // Example: a start of 10 and an end of 20 on 内部図書番号 give "(内部図書番号
                            // Between 10 And 20)".
                            strWhere = strWhere + " Between " + mf.txtBegin.Text + " And " + mf.txtEnd.Text + ")";
                        }
                        break;
                    default:
                        return null;
                }
            }

            return strWhere;
        }

        /// <summary>
        /// Maps the combo state to a boolean literal, so "チェック" on 貸出中 gives "(貸出中 = true)". Any
        /// other combo text returns null.
        /// </summary>
        private String myMakeWhereElement(myBoolField mf)
        {
            if (!mf.chk.Checked)
            {
                return null;
            }

            String strWhere = "(" + mf.chk.Text;

            if (mf.cmb.Text == "チェック")
            {
                strWhere = strWhere + " = true)";
            }
            else if (mf.cmb.Text == "未チェック")
            {
                strWhere = strWhere + " = false)";
            }
            else
            {
                return null;
            }

            return strWhere;
        }

        /// <summary>
        /// Compares the column with the combo's display text as a quoted string, for example "(所在 =
        /// '本館')". The text comes from the lookup items filled in myInitComboDB.
        /// </summary>
        private String myMakeWhereElement(mySelectField mf)
        {
            if (!mf.chk.Checked)
            {
                return null;
            }
            
            String strWhere;

            strWhere = "(" + mf.chk.Text + " = '" + this.myEscapeQuote(mf.cmb.Text) + "')";

            return strWhere;
        }

        private String myMakeWhereElement_Syubetsu(mySelectField mf)
        {
            if (!mf.chk.Checked)
            {
                return null;
            }
            
            String strWhere;

            // SelectedValue comes from the ValueMember "種別コード" of the bound table, so the code is
            // written as a bare value. myCheckFillField makes sure that a listed type is selected.
            strWhere = "(" + mf.chk.Text + " = " + mf.cmb.SelectedValue.ToString() + ")";

            return strWhere;
        }


        /// <summary>
        /// Joins the elements of every ticked text field with AND and wraps the result in one pair
        /// of parentheses. Example: a title and an author give "((図書名 LIKE 'a%') AND (著者名 LIKE
        /// '%b'))". It returns null when no element was produced.
        /// </summary>
        private String myMakeWherePhrase(myTextField[] mfs)
        {
            String strWhere = null;

            foreach (myTextField mf in mfs)
            {
                strWhere = this.myJoinWherestring(strWhere, this.myMakeWhereElement(mf));
            }
            if (null != strWhere)
            {
                strWhere = "(" + strWhere + ")";
            }

            return strWhere;
        }

        /// <summary>
        /// Same joining and wrapping as the text version, applied to the numeric elements.
        /// </summary>
        private String myMakeWherePhrase(myNumField[] mfs)
        {
            String strWhere = null;

            foreach (myNumField mf in mfs)
            {
                strWhere = this.myJoinWherestring(strWhere, this.myMakeWhereElement(mf));
            }

            if (null != strWhere)
            {
                strWhere = "(" + strWhere + ")";
            }

            return strWhere;
        }

        /// <summary>
        /// Same joining and wrapping as the text version, applied to the yes/no elements.
        /// </summary>
        private String myMakeWherePhrase(myBoolField[] mfs)
        {
            String strWhere = null;

            foreach (myBoolField mf in mfs)
            {
                strWhere = this.myJoinWherestring(strWhere, this.myMakeWhereElement(mf));
            }

            if (null != strWhere)
            {
                strWhere = "(" + strWhere + ")";
            }

            return strWhere;
        }

        private String myMakeWherePhrase(mySelectField[] mfs)
        {
            String strWhere = null;

            for(int i = 0; i < mfs.Length; i++)
            {
                // Index 0 must be the type field (see myCreateArray), because its code is written
                // unquoted from SelectedValue.
                if(i == 0)
                {
                strWhere = this.myJoinWherestring(strWhere, this.myMakeWhereElement_Syubetsu(mfs[i]));    
                }
                else
                {
                    strWhere = this.myJoinWherestring(strWhere, this.myMakeWhereElement(mfs[i]));
                }
            }

            if (null != strWhere)
            {
                strWhere = "(" + strWhere + ")";
            }

            return strWhere;
        }

        /// <summary>
        /// Appends strAdd with " AND " only when both parts are non-null, and a null strAdd leaves
        /// strBase unchanged. Example: null then "(A)" gives "(A)", and "(A)" then "(B)" gives "(A)
        /// AND (B)".
        /// </summary>
        private String myJoinWherestring(String strBase,String strAdd)
        {
            if(null != strAdd)
            {
                if(null != strBase)
                {
                    strBase = strBase + " AND ";
                } 

                strBase = strBase + strAdd;
            }

            return strBase;
        }

        /// <summary>
        /// Combines the four group phrases in the order text, numeric, yes/no, list, placing AND
        /// only between non-empty parts. It returns null when all four groups are null, and
        /// otherwise returns the whole expression wrapped once more in parentheses.
        /// </summary>
        private String myCompleteWhere()
        {
            String strWhere = null;

            String str;
            String strNum;
            String strBool;
            String strSel;

            str = this.myMakeWherePhrase(this.g_txtFields);
            strNum = this.myMakeWherePhrase(this.g_numFields);
            strBool = this.myMakeWherePhrase(this.g_boolFields);
            strSel = this.myMakeWherePhrase(this.g_selFields);
                                                             
            // Concatenating null strings in C# gives "", so strWhere is a non-null "" even when
            // str is null, and the Length checks below are valid. Example: with only strNum set,
            // no AND is added and strWhere equals strNum.
            strWhere += str;

            if ((strWhere.Length != 0)&&(null != strNum))
            {
                strWhere += " AND ";
            }
            strWhere += strNum;

            if ((strWhere.Length != 0) && (null != strBool))
            {
                strWhere += " AND ";
            }
            strWhere += strBool;

            if ((strWhere.Length != 0) && (null != strSel))
            {
                strWhere += " AND ";
            }
            strWhere += strSel;

            // The length is zero only when all four phrases were null.
            if (strWhere.Length == 0)
            {
                return null;
            }

            strWhere = "(" + strWhere + ")";

            return strWhere;
        }

        /// <summary>
        /// A ticked field counts as filled when its boxes and combo are not empty. The end box is
        /// required only in range mode, and the type code must be one of its list. Numeric format
        /// is not checked here.
        /// </summary>
        private Boolean myCheckFillField()
        {
            // Returns false at the first ticked field with a blank part. This covers a text field
            // with no text or no mode chosen.
            foreach (myTextField mf in this.g_txtFields)
            {
                if (mf.chk.Checked && mf.txt.Text == "") { return false; }
                if (mf.chk.Checked && mf.cmb.Text == "") { return false; }
            }
            foreach (myNumField mf in this.g_numFields)
            {
                // A non-numeric start or end value passes this check.
                // myMakeWhereElement(myNumField) then leaves that condition out of the clause
                // without any message.
                if (mf.chk.Checked && mf.txtBegin.Text == "") { return false; }
                if (mf.chk.Checked && mf.cmb.Text == "") { return false; } 
                if (mf.chk.Checked && mf.txtEnd.Text == "" && mf.cmb.Text == STR_COMBO_NUMFIELD[3]) { return false; }
            }
            foreach (mySelectField mf in this.g_selFields)
            {
                // For the theme, location and distinction lists an empty Text means nothing is
                // chosen. The type field is checked again below through its bound value.
                if (mf.chk.Checked && mf.cmb.Text == "") { return false; }
            }
            if (this.chkSyubetsu.Checked && this.cmbSyubetsu.SelectedValue == null) { return false; }
            foreach (myBoolField mf in this.g_boolFields)
            {
                // A yes/no field needs one of its two states chosen, because a blank combo would
                // make myMakeWhereElement(myBoolField) drop the condition.
                if (mf.chk.Checked && mf.cmb.Text == "") { return false; }
            }
            return true;
        }
    }
}
