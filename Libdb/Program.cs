/*
 * Starts a library database desktop program and provides its main window. Main lets only one
 * instance run, using a named mutex. It then repeats a database check, opening the settings dialog
 * between tries, until the check passes or the user cancels. After that it runs either the full
 * window or the search form alone. Form1 is an MDI shell: menu items and F9, F10 and F11 open
 * child forms inside it, and at most one lending window and one return window are kept at a time.
 * The admin menu stays disabled until an entered password matches the stored one, and one shared
 * OleDbConnection gets its string in the constructor and again after each settings change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Threading;
using TableHandle;


namespace Libdb
{
    /// <summary>
    /// MDI container shown maximized; KeyPreview is on, so function keys pressed while a child form
    /// has focus still reach this form first.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menuItem14;
        private System.Windows.Forms.MenuItem menuItem18;
        private System.Windows.Forms.MenuItem menuItem20;
        private System.Windows.Forms.MenuItem menuItem21;
        private System.Windows.Forms.MenuItem menuItem23;
        private System.Windows.Forms.MenuItem menuItem28;
        private System.Windows.Forms.MenuItem menuItem33;
        private System.Windows.Forms.MenuItem mnuFile;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuView;
        private System.Windows.Forms.MenuItem mnuViewAdmin;
        /// <summary>
        /// Created disabled in InitializeComponent; only mnuViewAdmin_Click turns it on, after a
        /// matching password, and off again.
        /// </summary>
        private System.Windows.Forms.MenuItem mnuAdmin;
        private System.Windows.Forms.MenuItem mnuKashidashi;
        private System.Windows.Forms.MenuItem mnuCounterKashi;
        private System.Windows.Forms.MenuItem mnuCounterHenkyaku;
        private System.Windows.Forms.MenuItem mnuCounterKensaku;
        private System.Windows.Forms.MenuItem mnuHenkyaku;
        private System.Windows.Forms.MenuItem mnuKensaku;
        private System.Windows.Forms.MenuItem mnuCounterEntyo;
        private System.Windows.Forms.MenuItem mnuCounterYoyakuCancel;
        private System.Windows.Forms.MenuItem mnuAdZosyoKanri;
        private System.Windows.Forms.MenuItem mnuAdAppSetting;
        private System.Windows.Forms.MenuItem mnuAdZosyoAdd;
        private System.Windows.Forms.MenuItem mnuAdZosyoPrint;
        private System.Windows.Forms.MenuItem mnuAdZosyoTenken;
        private System.Windows.Forms.MenuItem mnuAdTenkenKekkaSyori;
        private System.Windows.Forms.MenuItem mnuAdUser;
        private System.Windows.Forms.MenuItem mnuAdUserAdd;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuAdUserInfo;
        private System.Windows.Forms.MenuItem mnuAdUserPrint;
        private System.Windows.Forms.MenuItem mnuAdKashiInfoKanri;
        private System.Windows.Forms.MenuItem mnuAdKashiTokusoku;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem mnuAdKashiToukei;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem mnuAdKounyuhi;
        private System.Windows.Forms.MenuItem mnuAdNendoSassu;
        private System.Windows.Forms.MenuItem mnuAdYoyakuKanri;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem16;
        private System.Windows.Forms.MenuItem menuItem17;
        private System.Windows.Forms.MenuItem menuItem34;
        private System.Windows.Forms.MenuItem menuItem37;
        private System.Windows.Forms.MenuItem mnuAdEditTableZosyo;
        private System.Windows.Forms.MenuItem mnuTopPage;
        private System.Windows.Forms.MenuItem menuItem41;
        private System.Windows.Forms.MenuItem mnuOptimize;
        /// <summary>
        /// Created by InitializeComponent; its connection string is set in the constructor and
        /// reset after the settings dialog closes, and it is handed to CThreadWork for the
        /// maintenance items.
        /// </summary>
        private OleDbConnection myConn;
        private System.Windows.Forms.MenuItem mnuCreateSearchTable;
        private System.Windows.Forms.MenuItem menuItem43;
        private System.Windows.Forms.MenuItem mnuKashiHenSetting;
        private System.Windows.Forms.MenuItem mnuAdEditTableUser;
        private System.Windows.Forms.MenuItem mnuAdEditTableKashidashi;
        private System.Windows.Forms.MenuItem mnuAdEditTableYoyaku;
        private System.Windows.Forms.MenuItem mnuAdEditTableUserAddr;
        private System.Windows.Forms.MenuItem mnuAdEditTableSyubetsu;
        private System.Windows.Forms.MenuItem mnuAdEditTablePublisher;
        private System.Windows.Forms.MenuItem mnuAdEditTableEra;
        private System.Windows.Forms.MenuItem mnuAdEditTableSouryo;
        private System.Windows.Forms.MenuItem mnuAdEditTableKubetsu;
        private System.Windows.Forms.MenuItem mnuAdEditTableSyozai;
        private System.Windows.Forms.MenuItem mnuAdEditTableTheme;
        private System.Windows.Forms.MenuItem mnuAdEditTableClass;
        private System.Windows.Forms.MenuItem mnuAdEditTableSex;
        private System.Windows.Forms.MenuItem mnuAdEditTableGrade;
        private System.Windows.Forms.MenuItem mnuAdEditTableBunrui;
        private System.Windows.Forms.MenuItem mnuAdEditTableHaika;
        private System.Windows.Forms.MenuItem mnuAdEditTableToukei;
        private System.Windows.Forms.MenuItem mnuAdEditTableTenken;
        private System.Windows.Forms.MenuItem mnuAdEditTableSearchTable;
        /// <summary>
        /// The lending child currently shown, if any; ShowKashidashiDialog disposes it before
        /// opening a new one, so at most one is live at a time.
        /// </summary>
        private frmKashi g_fKashi = null;
        /// <summary>
        /// The return child currently shown, if any; ShowHenkyakuDialog manages it the same way as
        /// g_fKashi.
        /// </summary>
        private frmHenkyaku g_fHenkyaku = null;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Form1()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            // Must come after InitializeComponent, because myConn is null until that method
            // creates it.
            myConn.ConnectionString = CCounterWork.GetConnString();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is only disposed on an explicit Dispose call, not when the
            // method is reached from the finalizer.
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuView = new System.Windows.Forms.MenuItem();
            this.mnuTopPage = new System.Windows.Forms.MenuItem();
            this.menuItem41 = new System.Windows.Forms.MenuItem();
            this.mnuViewAdmin = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.mnuCounterKashi = new System.Windows.Forms.MenuItem();
            this.mnuCounterHenkyaku = new System.Windows.Forms.MenuItem();
            this.mnuCounterKensaku = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.mnuCounterEntyo = new System.Windows.Forms.MenuItem();
            this.mnuCounterYoyakuCancel = new System.Windows.Forms.MenuItem();
            this.mnuKashidashi = new System.Windows.Forms.MenuItem();
            this.mnuHenkyaku = new System.Windows.Forms.MenuItem();
            this.mnuKensaku = new System.Windows.Forms.MenuItem();
            this.mnuAdmin = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.mnuAdZosyoKanri = new System.Windows.Forms.MenuItem();
            this.menuItem33 = new System.Windows.Forms.MenuItem();
            this.mnuAdZosyoAdd = new System.Windows.Forms.MenuItem();
            this.mnuAdZosyoPrint = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.mnuAdZosyoTenken = new System.Windows.Forms.MenuItem();
            this.mnuAdTenkenKekkaSyori = new System.Windows.Forms.MenuItem();
            this.mnuAdUser = new System.Windows.Forms.MenuItem();
            this.mnuAdUserInfo = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuAdUserAdd = new System.Windows.Forms.MenuItem();
            this.mnuAdUserPrint = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.mnuAdKashiInfoKanri = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuAdKashiToukei = new System.Windows.Forms.MenuItem();
            this.mnuAdKashiTokusoku = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.mnuAdYoyakuKanri = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuAdKounyuhi = new System.Windows.Forms.MenuItem();
            this.mnuAdNendoSassu = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableZosyo = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableKashidashi = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableYoyaku = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableUser = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableUserAddr = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableSyubetsu = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTablePublisher = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableEra = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableSouryo = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableKubetsu = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableSyozai = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableTheme = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableClass = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableSex = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableGrade = new System.Windows.Forms.MenuItem();
            this.menuItem34 = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableBunrui = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableHaika = new System.Windows.Forms.MenuItem();
            this.menuItem37 = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableToukei = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableTenken = new System.Windows.Forms.MenuItem();
            this.mnuAdEditTableSearchTable = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuOptimize = new System.Windows.Forms.MenuItem();
            this.mnuCreateSearchTable = new System.Windows.Forms.MenuItem();
            this.menuItem43 = new System.Windows.Forms.MenuItem();
            this.mnuKashiHenSetting = new System.Windows.Forms.MenuItem();
            this.mnuAdAppSetting = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.myConn = new System.Data.OleDb.OleDbConnection();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuView,
            this.menuItem10,
            this.mnuKashidashi,
            this.mnuHenkyaku,
            this.mnuKensaku,
            this.mnuAdmin,
            this.menuItem3});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExit});
            this.mnuFile.Text = "ファイル(&F)";
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 0;
            this.mnuExit.Text = "終了(&X)";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuView
            // 
            this.mnuView.Index = 1;
            this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTopPage,
            this.menuItem41,
            this.mnuViewAdmin});
            this.mnuView.Text = "表示(&V)";
            // 
            // mnuTopPage
            // 
            this.mnuTopPage.Index = 0;
            this.mnuTopPage.Text = "トップページ";
            this.mnuTopPage.Click += new System.EventHandler(this.mnuTopPage_Click);
            // 
            // menuItem41
            // 
            this.menuItem41.Index = 1;
            this.menuItem41.Text = "-";
            // 
            // mnuViewAdmin
            // 
            this.mnuViewAdmin.Index = 2;
            this.mnuViewAdmin.Text = "管理メニュー";
            this.mnuViewAdmin.Click += new System.EventHandler(this.mnuViewAdmin_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 2;
            this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCounterKashi,
            this.mnuCounterHenkyaku,
            this.mnuCounterKensaku,
            this.menuItem14,
            this.mnuCounterEntyo,
            this.mnuCounterYoyakuCancel});
            this.menuItem10.Text = "カウンター業務(&C)";
            // 
            // mnuCounterKashi
            // 
            this.mnuCounterKashi.Index = 0;
            this.mnuCounterKashi.Text = "貸出";
            this.mnuCounterKashi.Click += new System.EventHandler(this.mnuKashidashi_Click);
            // 
            // mnuCounterHenkyaku
            // 
            this.mnuCounterHenkyaku.Index = 1;
            this.mnuCounterHenkyaku.Text = "返却";
            this.mnuCounterHenkyaku.Click += new System.EventHandler(this.mnuHenkyaku_Click);
            // 
            // mnuCounterKensaku
            // 
            this.mnuCounterKensaku.Index = 2;
            this.mnuCounterKensaku.Text = "検索・予約";
            this.mnuCounterKensaku.Click += new System.EventHandler(this.mnuKensaku_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 3;
            this.menuItem14.Text = "-";
            // 
            // mnuCounterEntyo
            // 
            this.mnuCounterEntyo.Index = 4;
            this.mnuCounterEntyo.Text = "貸出延長";
            this.mnuCounterEntyo.Click += new System.EventHandler(this.mnuCounterEntyo_Click);
            // 
            // mnuCounterYoyakuCancel
            // 
            this.mnuCounterYoyakuCancel.Index = 5;
            this.mnuCounterYoyakuCancel.Text = "予約取消";
            this.mnuCounterYoyakuCancel.Click += new System.EventHandler(this.mnuCounterYoyakuCancel_Click);
            // 
            // mnuKashidashi
            // 
            this.mnuKashidashi.Index = 3;
            this.mnuKashidashi.Text = "-貸出(F9)-";
            this.mnuKashidashi.Click += new System.EventHandler(this.mnuKashidashi_Click);
            // 
            // mnuHenkyaku
            // 
            this.mnuHenkyaku.Index = 4;
            this.mnuHenkyaku.Text = "-返却(F10)-";
            this.mnuHenkyaku.Click += new System.EventHandler(this.mnuHenkyaku_Click);
            // 
            // mnuKensaku
            // 
            this.mnuKensaku.Index = 5;
            this.mnuKensaku.Text = "-検索・予約(F11)-";
            this.mnuKensaku.Click += new System.EventHandler(this.mnuKensaku_Click);
            // 
            // mnuAdmin
            // 
            this.mnuAdmin.Enabled = false;
            this.mnuAdmin.Index = 6;
            this.mnuAdmin.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem18,
            this.mnuAdUser,
            this.menuItem20,
            this.menuItem21,
            this.menuItem6,
            this.menuItem23,
            this.menuItem5,
            this.menuItem7,
            this.mnuOptimize,
            this.mnuCreateSearchTable,
            this.menuItem43,
            this.mnuKashiHenSetting,
            this.mnuAdAppSetting});
            this.mnuAdmin.Text = "管理メニュー(&A)";
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 0;
            this.menuItem18.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdZosyoKanri,
            this.menuItem33,
            this.mnuAdZosyoAdd,
            this.mnuAdZosyoPrint,
            this.menuItem28,
            this.mnuAdZosyoTenken,
            this.mnuAdTenkenKekkaSyori});
            this.menuItem18.Text = "蔵書";
            // 
            // mnuAdZosyoKanri
            // 
            this.mnuAdZosyoKanri.Index = 0;
            this.mnuAdZosyoKanri.Text = "蔵書情報管理";
            this.mnuAdZosyoKanri.Click += new System.EventHandler(this.mnuAdZosyoKanri_Click);
            // 
            // menuItem33
            // 
            this.menuItem33.Index = 1;
            this.menuItem33.Text = "-";
            // 
            // mnuAdZosyoAdd
            // 
            this.mnuAdZosyoAdd.Index = 2;
            this.mnuAdZosyoAdd.Text = "蔵書登録";
            this.mnuAdZosyoAdd.Click += new System.EventHandler(this.mnuAdZosyoAdd_Click);
            // 
            // mnuAdZosyoPrint
            // 
            this.mnuAdZosyoPrint.Index = 3;
            this.mnuAdZosyoPrint.Text = "蔵書情報印刷";
            this.mnuAdZosyoPrint.Click += new System.EventHandler(this.mnuAdZosyoPrint_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Index = 4;
            this.menuItem28.Text = "-";
            // 
            // mnuAdZosyoTenken
            // 
            this.mnuAdZosyoTenken.Index = 5;
            this.mnuAdZosyoTenken.Text = "蔵書点検";
            this.mnuAdZosyoTenken.Click += new System.EventHandler(this.mnuAdZosyoTenken_Click);
            // 
            // mnuAdTenkenKekkaSyori
            // 
            this.mnuAdTenkenKekkaSyori.Index = 6;
            this.mnuAdTenkenKekkaSyori.Text = "点検結果の処理";
            this.mnuAdTenkenKekkaSyori.Click += new System.EventHandler(this.mnuAdTenkenKekkaSyori_Click);
            // 
            // mnuAdUser
            // 
            this.mnuAdUser.Index = 1;
            this.mnuAdUser.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdUserInfo,
            this.menuItem1,
            this.mnuAdUserAdd,
            this.mnuAdUserPrint});
            this.mnuAdUser.Text = "利用者";
            // 
            // mnuAdUserInfo
            // 
            this.mnuAdUserInfo.Index = 0;
            this.mnuAdUserInfo.Text = "利用者情報管理";
            this.mnuAdUserInfo.Click += new System.EventHandler(this.mnuAdUserInfo_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // mnuAdUserAdd
            // 
            this.mnuAdUserAdd.Index = 2;
            this.mnuAdUserAdd.Text = "利用者追加";
            this.mnuAdUserAdd.Click += new System.EventHandler(this.mnuAdUserAdd_Click);
            // 
            // mnuAdUserPrint
            // 
            this.mnuAdUserPrint.Index = 3;
            this.mnuAdUserPrint.Text = "利用者バーコード";
            this.mnuAdUserPrint.Click += new System.EventHandler(this.mnuAdUserPrint_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 2;
            this.menuItem20.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdKashiInfoKanri,
            this.menuItem2,
            this.mnuAdKashiToukei,
            this.mnuAdKashiTokusoku});
            this.menuItem20.Text = "貸出情報";
            // 
            // mnuAdKashiInfoKanri
            // 
            this.mnuAdKashiInfoKanri.Index = 0;
            this.mnuAdKashiInfoKanri.Text = "貸出情報管理";
            this.mnuAdKashiInfoKanri.Click += new System.EventHandler(this.mnuAdKashiInfoKanri_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "-";
            // 
            // mnuAdKashiToukei
            // 
            this.mnuAdKashiToukei.Index = 2;
            this.mnuAdKashiToukei.Text = "貸出統計";
            this.mnuAdKashiToukei.Click += new System.EventHandler(this.mnuAdKashiToukei_Click);
            // 
            // mnuAdKashiTokusoku
            // 
            this.mnuAdKashiTokusoku.Index = 3;
            this.mnuAdKashiTokusoku.Text = "督促状印刷";
            this.mnuAdKashiTokusoku.Click += new System.EventHandler(this.mnuAdKashiTokusoku_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 3;
            this.menuItem21.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdYoyakuKanri,
            this.menuItem11});
            this.menuItem21.Text = "予約情報";
            // 
            // mnuAdYoyakuKanri
            // 
            this.mnuAdYoyakuKanri.Index = 0;
            this.mnuAdYoyakuKanri.Text = "予約管理";
            this.mnuAdYoyakuKanri.Click += new System.EventHandler(this.mnuAdYoyakuKanri_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 1;
            this.menuItem11.Text = "-";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 4;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdKounyuhi,
            this.mnuAdNendoSassu});
            this.menuItem6.Text = "その他";
            // 
            // mnuAdKounyuhi
            // 
            this.mnuAdKounyuhi.Index = 0;
            this.mnuAdKounyuhi.Text = "購入費計算";
            this.mnuAdKounyuhi.Click += new System.EventHandler(this.mnuAdKounyuhi_Click);
            // 
            // mnuAdNendoSassu
            // 
            this.mnuAdNendoSassu.Index = 1;
            this.mnuAdNendoSassu.Text = "年度別冊数";
            this.mnuAdNendoSassu.Click += new System.EventHandler(this.mnuAdNendoSassu_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 5;
            this.menuItem23.Text = "-";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 6;
            this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdEditTableZosyo,
            this.mnuAdEditTableKashidashi,
            this.mnuAdEditTableYoyaku,
            this.menuItem16,
            this.mnuAdEditTableUser,
            this.mnuAdEditTableUserAddr,
            this.menuItem17,
            this.mnuAdEditTableSyubetsu,
            this.mnuAdEditTablePublisher,
            this.mnuAdEditTableEra,
            this.mnuAdEditTableSouryo,
            this.mnuAdEditTableKubetsu,
            this.mnuAdEditTableSyozai,
            this.mnuAdEditTableTheme,
            this.mnuAdEditTableClass,
            this.mnuAdEditTableSex,
            this.mnuAdEditTableGrade,
            this.menuItem34,
            this.mnuAdEditTableBunrui,
            this.mnuAdEditTableHaika,
            this.menuItem37,
            this.mnuAdEditTableToukei,
            this.mnuAdEditTableTenken,
            this.mnuAdEditTableSearchTable});
            this.menuItem5.Text = "テーブル編集";
            // 
            // mnuAdEditTableZosyo
            // 
            this.mnuAdEditTableZosyo.Index = 0;
            this.mnuAdEditTableZosyo.Text = "蔵書";
            this.mnuAdEditTableZosyo.Click += new System.EventHandler(this.mnuAdEditTableZosyo_Click);
            // 
            // mnuAdEditTableKashidashi
            // 
            this.mnuAdEditTableKashidashi.Index = 1;
            this.mnuAdEditTableKashidashi.Text = "貸出記録";
            this.mnuAdEditTableKashidashi.Click += new System.EventHandler(this.mnuAdEditTableKashidashi_Click);
            // 
            // mnuAdEditTableYoyaku
            // 
            this.mnuAdEditTableYoyaku.Index = 2;
            this.mnuAdEditTableYoyaku.Text = "予約記録";
            this.mnuAdEditTableYoyaku.Click += new System.EventHandler(this.mnuAdEditTableYoyaku_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 3;
            this.menuItem16.Text = "-";
            // 
            // mnuAdEditTableUser
            // 
            this.mnuAdEditTableUser.Index = 4;
            this.mnuAdEditTableUser.Text = "図書館利用者";
            this.mnuAdEditTableUser.Click += new System.EventHandler(this.mnuAdEditTableUser_Click);
            // 
            // mnuAdEditTableUserAddr
            // 
            this.mnuAdEditTableUserAddr.Index = 5;
            this.mnuAdEditTableUserAddr.Text = "利用者住所";
            this.mnuAdEditTableUserAddr.Click += new System.EventHandler(this.mnuAdEditTableUserAddr_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 6;
            this.menuItem17.Text = "-";
            // 
            // mnuAdEditTableSyubetsu
            // 
            this.mnuAdEditTableSyubetsu.Index = 7;
            this.mnuAdEditTableSyubetsu.Text = "選択用(蔵書種別)";
            this.mnuAdEditTableSyubetsu.Click += new System.EventHandler(this.mnuAdEditTableSyubetsu_Click);
            // 
            // mnuAdEditTablePublisher
            // 
            this.mnuAdEditTablePublisher.Index = 8;
            this.mnuAdEditTablePublisher.Text = "選択用（出版社）";
            this.mnuAdEditTablePublisher.Click += new System.EventHandler(this.mnuAdEditTablePublisher_Click);
            // 
            // mnuAdEditTableEra
            // 
            this.mnuAdEditTableEra.Index = 9;
            this.mnuAdEditTableEra.Text = "選択用（年号）";
            this.mnuAdEditTableEra.Click += new System.EventHandler(this.mnuAdEditTableEra_Click);
            // 
            // mnuAdEditTableSouryo
            // 
            this.mnuAdEditTableSouryo.Index = 10;
            this.mnuAdEditTableSouryo.Text = "選択用（叢書注記）";
            this.mnuAdEditTableSouryo.Click += new System.EventHandler(this.mnuAdEditTableSouryo_Click);
            // 
            // mnuAdEditTableKubetsu
            // 
            this.mnuAdEditTableKubetsu.Index = 11;
            this.mnuAdEditTableKubetsu.Text = "選択用（区別）";
            this.mnuAdEditTableKubetsu.Click += new System.EventHandler(this.mnuAdEditTableKubetsu_Click);
            // 
            // mnuAdEditTableSyozai
            // 
            this.mnuAdEditTableSyozai.Index = 12;
            this.mnuAdEditTableSyozai.Text = "選択用（所在）";
            this.mnuAdEditTableSyozai.Click += new System.EventHandler(this.mnuAdEditTableSyozai_Click);
            // 
            // mnuAdEditTableTheme
            // 
            this.mnuAdEditTableTheme.Index = 13;
            this.mnuAdEditTableTheme.Text = "選択用（テーマ）";
            this.mnuAdEditTableTheme.Click += new System.EventHandler(this.mnuAdEditTableTheme_Click);
            // 
            // mnuAdEditTableClass
            // 
            this.mnuAdEditTableClass.Index = 14;
            this.mnuAdEditTableClass.Text = "選択用（組）";
            this.mnuAdEditTableClass.Click += new System.EventHandler(this.mnuAdEditTableClass_Click);
            // 
            // mnuAdEditTableSex
            // 
            this.mnuAdEditTableSex.Index = 15;
            this.mnuAdEditTableSex.Text = "選択用（性別）";
            this.mnuAdEditTableSex.Click += new System.EventHandler(this.mnuAdEditTableSex_Click);
            // 
            // mnuAdEditTableGrade
            // 
            this.mnuAdEditTableGrade.Index = 16;
            this.mnuAdEditTableGrade.Text = "選択用（学年）";
            this.mnuAdEditTableGrade.Click += new System.EventHandler(this.mnuAdEditTableGrade_Click);
            // 
            // menuItem34
            // 
            this.menuItem34.Index = 17;
            this.menuItem34.Text = "-";
            // 
            // mnuAdEditTableBunrui
            // 
            this.mnuAdEditTableBunrui.Index = 18;
            this.mnuAdEditTableBunrui.Text = "T_分類番号";
            this.mnuAdEditTableBunrui.Click += new System.EventHandler(this.mnuAdEditTableBunrui_Click);
            // 
            // mnuAdEditTableHaika
            // 
            this.mnuAdEditTableHaika.Index = 19;
            this.mnuAdEditTableHaika.Text = "T_配架位置";
            this.mnuAdEditTableHaika.Click += new System.EventHandler(this.mnuAdEditTableHaika_Click);
            // 
            // menuItem37
            // 
            this.menuItem37.Index = 20;
            this.menuItem37.Text = "T_書評";
            this.menuItem37.Visible = false;
            // 
            // mnuAdEditTableToukei
            // 
            this.mnuAdEditTableToukei.Index = 21;
            this.mnuAdEditTableToukei.Text = "T_統計基本";
            this.mnuAdEditTableToukei.Click += new System.EventHandler(this.mnuAdEditTableToukei_Click);
            // 
            // mnuAdEditTableTenken
            // 
            this.mnuAdEditTableTenken.Index = 22;
            this.mnuAdEditTableTenken.Text = "T_蔵書点検";
            this.mnuAdEditTableTenken.Click += new System.EventHandler(this.mnuAdEditTableTenken_Click);
            // 
            // mnuAdEditTableSearchTable
            // 
            this.mnuAdEditTableSearchTable.Index = 23;
            this.mnuAdEditTableSearchTable.Text = "T_検索テーブル";
            this.mnuAdEditTableSearchTable.Click += new System.EventHandler(this.mnuAdEditTableSearchTable_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 7;
            this.menuItem7.Text = "-";
            // 
            // mnuOptimize
            // 
            this.mnuOptimize.Index = 8;
            this.mnuOptimize.Text = "ファイル最適化";
            this.mnuOptimize.Click += new System.EventHandler(this.mnuOptimize_Click);
            // 
            // mnuCreateSearchTable
            // 
            this.mnuCreateSearchTable.Index = 9;
            this.mnuCreateSearchTable.Text = "検索テーブル再構築";
            this.mnuCreateSearchTable.Click += new System.EventHandler(this.mnuCreateSearchTable_Click);
            // 
            // menuItem43
            // 
            this.menuItem43.Index = 10;
            this.menuItem43.Text = "-";
            // 
            // mnuKashiHenSetting
            // 
            this.mnuKashiHenSetting.Index = 11;
            this.mnuKashiHenSetting.Text = "貸出冊数・返却日設定";
            this.mnuKashiHenSetting.Click += new System.EventHandler(this.mnuKashiHenSetting_Click);
            // 
            // mnuAdAppSetting
            // 
            this.mnuAdAppSetting.Index = 12;
            this.mnuAdAppSetting.Text = "設定";
            this.mnuAdAppSetting.Click += new System.EventHandler(this.mnuAdAppSetting_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 7;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4});
            this.menuItem3.Text = "ヘルプ(&H)";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "バージョン情報(&A)";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(724, 340);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "図書館データベース";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.Load += new System.EventHandler(this.Form1_Load);

        }
        #endregion

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main() 
        {
            // A named mutex is visible to every process in the session, so a second copy of the
            // program finds it already owned.
            Mutex m = new Mutex(false,"Velvelor_Libdb");
            // A zero timeout makes this a test instead of a wait: false means another instance
            // holds the mutex, and this one stops at once.
            bool bMutex = m.WaitOne(0,false);
            if( bMutex == false ){
                MessageBox.Show("多重起動はできません。");
                return;
            }
            // The loop repeats until the database check passes. Each Retry opens the settings
            // dialog and then checks again, and Cancel ends the program before any main window is
            // created.
            while( CCounterWork.CheckExistDatabase() == false ){ 
                DialogResult ret = MessageBox.Show("データベースに接続できません データベースを設定してください\n\n[再試行]設定画面を開く　[キャンセル]プログラム終了",
                    "データベース接続異常",
                    MessageBoxButtons.RetryCancel,MessageBoxIcon.Stop);
                if( ret == DialogResult.Cancel )
                    return; 
                // Only a visual cue while the settings form loads; the dialog is modal, so the
                // loop continues only after it is closed.
                Cursor.Current = Cursors.WaitCursor;
                frmAdAppSetting dlg = new frmAdAppSetting();
                dlg.ShowDialog();
                dlg.Dispose();
            }
            // A search-only start skips the shell entirely, so the menus, the admin lock and the
            // function keys below are absent in that mode.
            if( CCommandLineParser.SearchOnly() == false ){
                Application.Run(new Form1());
            }else{
                Application.Run(new frmSearch());
            } 
            // Keeps the mutex reachable until Application.Run returns, so it cannot be collected
            // and released while the window is still open.
            GC.KeepAlive(m);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Acts as a toggle. When the item is checked, one click locks the admin menu again without
        /// asking for a password. When it is unchecked, a password must be entered first.
        /// </summary>
        private void mnuViewAdmin_Click(object sender, System.EventArgs e)
        {
            CAppSetting setting = new CAppSetting();
            if( mnuViewAdmin.Checked ){
                Cursor.Current = Cursors.WaitCursor;
                // Locking needs no settings, so the settings object created above goes unused on
                // this path.
                mnuAdmin.Enabled = mnuViewAdmin.Checked = false;
                return;
            }
            // The third argument is the masking character for the input box.
            frmInputBox dlg = new frmInputBox("管理者のパスワードを入力してください","管理者認証",'*');
            DialogResult res = dlg.ShowDialog(this);
            if( res == DialogResult.OK ){
                Cursor.Current = Cursors.WaitCursor;
                // Settings are loaded only after OK, so each unlock attempt compares against the
                // currently stored password.
                setting.LoadAppSetting();
                string strPass = setting.AdminPassword;
                // The text is read before Dispose, because the text box belongs to the dialog
                // being released.
                string strInput = dlg.txtInput.Text;
                dlg.Dispose();
                // Exact, case-sensitive string comparison; on a mismatch the admin menu and the
                // check mark stay as they were.
                if( strPass != strInput ){
                    MessageBox.Show("パスワードが違います");
                    return;
                }
                // The same assignment enables the admin menu and checks the item, so the next
                // click on this item locks it again.
                mnuAdmin.Enabled = mnuViewAdmin.Checked = true;
            }else{
                dlg.Dispose();
            }
        }

        private void mnuKashidashi_Click(object sender, System.EventArgs e)
        {
            this.ShowKashidashiDialog();
        }

        /// <summary>
        /// Shared way to open a non-modal child: setting MdiParent keeps the form inside the
        /// shell's client area, and Show returns at once.
        /// </summary>
        private void myOpenForm(Form fm)
        {
            Cursor.Current = Cursors.WaitCursor;
            fm.MdiParent = this;
            fm.Show();
        }

        private void mnuHenkyaku_Click(object sender, System.EventArgs e)
        {
            this.ShowHenkyakuDialog();
        }

        private void mnuKensaku_Click(object sender, System.EventArgs e)
        {
            // A new search form is created on every click, so several can be open side by side.
            myOpenForm(new frmSearch());
        }

        private void mnuCounterEntyo_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            frmEntyo entyo = new frmEntyo();
            // This form is given the shell and opens itself through its own myOpenForm, not the
            // one here.
            entyo.myOpenForm(this);
        }

        private void mnuCounterYoyakuCancel_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            frmYoyakuCancel yoyakucancel = new frmYoyakuCancel();
            yoyakucancel.myOpenForm(this);
        }

        /// <summary>
        /// The settings dialog is modal here, as it is at startup, so the rest of the shell waits
        /// until it closes. The maintenance items then use the database it names.
        /// </summary>
        private void mnuAdAppSetting_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            frmAdAppSetting dlg = new frmAdAppSetting();
            dlg.ShowDialog();
            dlg.Dispose();
            // The dialog may have changed the database, so the shared connection's string is
            // rebuilt before the next maintenance item uses it.
            myConn.ConnectionString = CCounterWork.GetConnString();
        }

        private void mnuAdZosyoKanri_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdTosyoJohoKanri());
        }

        private void mnuAdZosyoAdd_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdZosyoadd());
        }

        private void mnuAdZosyoPrint_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdPrintZosyo());
        }

        private void mnuAdZosyoTenken_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdZosyoTenken());
        }

        private void mnuAdTenkenKekkaSyori_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdTenkenKekkaSyori());
        }

        private void mnuAdUserInfo_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdUserInfo());
        }

        private void mnuAdUserAdd_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdUserAdd());

        }

        private void mnuAdUserPrint_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdUserPrint());
        }

        private void mnuAdKashiInfoKanri_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdKashidashiKanri());
        }

        private void mnuAdKashiToukei_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdToukei());
        }

        private void mnuAdKashiTokusoku_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdTokusoku());
        }

        private void mnuAdYoyakuKanri_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdYoyakuKanri());
        }


        /// <summary>
        /// Runs before the key reaches the focused control or the default menu handling, which is
        /// why F10 can be intercepted here.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            switch(m.Msg){
                case 0x0104: // WM_SYSKEYDOWN
                    // WParam is the virtual-key code. Returning true consumes the message, so
                    // the menu bar is not activated and the return form opens instead.
                    if( m.WParam.ToInt32() == (int)Keys.F10){
                       this.ShowHenkyakuDialog();
                       return(true);
                    }
                    break;
            }
            // All other messages, including ordinary key presses, go on to the default preview,
            // which raises Form1_KeyDown.
            return base.ProcessKeyPreview (ref m);
        }

        /// <summary>
        /// KeyPreview is set on this form, so F9 and F11 reach this handler even while an MDI child
        /// has focus. F10 is handled in ProcessKeyPreview where it comes as WM_SYSKEYDOWN, and here
        /// where it comes as an ordinary key press.
        /// </summary>
        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Keys other than F9, F10 and F11 fall through with no effect and remain available to
            // the focused child.
            switch( e.KeyCode){
                case Keys.F9:
                    this.ShowKashidashiDialog();
                    break;
                case Keys.F10:
                    this.ShowHenkyakuDialog();
                    break;
                case Keys.F11:
                    Cursor.Current = Cursors.WaitCursor;
                    // As with the menu item, each F11 press adds another search window; earlier
                    // ones are not closed.
                    myOpenForm(new frmSearch());
                    break;
            }
        }

        private void mnuAdKounyuhi_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdKounyuhi());
        }

        private void mnuAdNendoSassu_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdNendoSassu());
        }

        private void mnuTopPage_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmTop());
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // The top page opens as the first MDI child each time the shell loads;
            // mnuTopPage_Click can open another copy later.
            this.myOpenForm(new frmTop());
        }

        private void mnuOptimize_Click(object sender, System.EventArgs e)
        {
            // Gets the shell's shared connection, whose string reflects the last settings change,
            // not a freshly built one.
            CThreadWork work = new CThreadWork(myConn);
            work.CompactDatabase();
        }

        private void mnuCreateSearchTable_Click(object sender, System.EventArgs e)
        {
            // Uses the same shared connection as mnuOptimize_Click; each click creates a separate
            // CThreadWork.
            CThreadWork work = new CThreadWork(myConn);
            work.CreateSearchTable();
        }

        private void mnuKashiHenSetting_Click(object sender, System.EventArgs e)
        {
            myOpenForm(new frmAdKigenSetting());
        }

        private void menuItem4_Click(object sender, System.EventArgs e)
        {
            frmVersionInfo dlg = new frmVersionInfo();
            // Shown modally with the shell as owner, so the shell is blocked until the dialog
            // closes.
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Public, so it can be called from outside the shell; the menu items and F9 all lead here.
        /// </summary>
        public void ShowKashidashiDialog()
        {
            Cursor.Current = Cursors.WaitCursor;
            // The IsDisposed test skips forms the user already closed, since closing a non-modal
            // form disposes it; any live form is disposed before a new one replaces it.
            if( g_fKashi != null && g_fKashi.IsDisposed == false )
                g_fKashi.Dispose();
            g_fKashi = new frmKashi();
            g_fKashi.MdiParent = this;
            // Maximized inside the shell, so the new lending window covers the other children.
            g_fKashi.WindowState = FormWindowState.Maximized;
            g_fKashi.Show();
        }

        /// <summary>
        /// Same single-window pattern as ShowKashidashiDialog, for the return form; it is reached
        /// from the menus, from F10 in KeyDown and from F10 in ProcessKeyPreview.
        /// </summary>
        public void ShowHenkyakuDialog()
        {
            Cursor.Current = Cursors.WaitCursor;
            if( g_fHenkyaku != null && g_fHenkyaku.IsDisposed == false )
                g_fHenkyaku.Dispose();
            g_fHenkyaku = new frmHenkyaku();
            g_fHenkyaku.MdiParent = this;
            g_fHenkyaku.WindowState = FormWindowState.Maximized;
            g_fHenkyaku.Show();
        }

        /// <summary>
        /// Every table-editing item comes here with its table. A new window opens for each call, so
        /// one table can be open more than once.
        /// </summary>
        private void ShowDataTable(frmAdTableHandle.TableNames tbl)
        {
            // Reads the connection string from the settings again instead of using myConn, and
            // passes the shell itself as the third argument.
            frmAdTableHandle dlg = new frmAdTableHandle(CCounterWork.GetConnString(),tbl,this);
            // Shown non-modally, so the shell stays usable while the table window is open.
            dlg.Show();
        }

        private void mnuAdEditTableZosyo_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_蔵書);
        }

        private void mnuAdEditTableUser_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_図書館利用者);
        }

        private void mnuAdEditTableKashidashi_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_貸出記録);
        }

        private void mnuAdEditTableYoyaku_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_予約状況);
        }

        private void mnuAdEditTableUserAddr_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_利用者住所);
        }

        private void mnuAdEditTableSyubetsu_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_蔵書種別);
        }

        private void mnuAdEditTablePublisher_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_出版社);
        }

        private void mnuAdEditTableEra_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_年号);
        }

        private void mnuAdEditTableSouryo_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_叢書注記);
        }

        private void mnuAdEditTableKubetsu_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_区別);
        }

        private void mnuAdEditTableSyozai_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_所在);
        }

        private void mnuAdEditTableTheme_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_テーマ);
        }

        private void mnuAdEditTableClass_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_組);
        }

        private void mnuAdEditTableSex_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_性別);
        }

        private void mnuAdEditTableGrade_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.K_学年);
        }

        private void mnuAdEditTableBunrui_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_分類番号);
        }

        private void mnuAdEditTableHaika_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_配架位置);
        }

        private void mnuAdEditTableToukei_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_統計基本);
        }

        private void mnuAdEditTableTenken_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_蔵書点検);
        }

        private void mnuAdEditTableSearchTable_Click(object sender, System.EventArgs e)
        {
            this.ShowDataTable(frmAdTableHandle.TableNames.T_検索テーブル);
        }
    }
}
