/*
 * Keeps the application settings with their defaults, reads them from an XML file in the program
 * folder and writes them back there. LoadAppSetting deserializes a second instance and copies its
 * writable properties onto this one, so every form that holds its own instance gets the stored
 * values; if the file is missing, the defaults stay. AdminPassword is left out of the XML and
 * travels instead through EncryptedAdminPassword, which passes it through CJalvizaLib with a fixed
 * key. ConnectionString is built from DatabaseFile each time it is read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Libdb
{
	/// <summary>
	/// アプリケーション設定。プログラムと同じフォルダのXMLファイルに保存する。
	/// </summary>
	public class CAppSetting
	{
		/// <summary>
		/// The same key goes to both EncryptString and DecryptString, so a file written with one
		/// key can only be read back with that key.
		/// </summary>
		private const string CRYPT_KEY = "Libdb_AdminPassword";
		/// <summary>
		/// BaseDirectory is the folder the program was started from, so the settings file and the
		/// default database both sit next to the executable.
		/// </summary>
		private static readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>設定ファイルのパス</summary>
		public static string SettingFile = Path.Combine(ProgramFolder, "AppSetting.xml");

		public string DatabaseFile { get; set; } = Path.Combine(ProgramFolder, "libdb.mdb");
		[XmlIgnore]
		public string AdminPassword { get; set; } = "";
		/// <summary>管理者パスワードの暗号化された形</summary>
		public string EncryptedAdminPassword
		{
			// XmlSerializer reads this getter when saving, so the plain AdminPassword never
			// reaches the file.
			get { return CJalvizaLib.EncryptString(AdminPassword, CRYPT_KEY); }
			// This setter runs during deserialization and fills AdminPassword, which the XML
			// itself does not carry because of XmlIgnore.
			set { AdminPassword = CJalvizaLib.DecryptString(value, CRYPT_KEY); }
		}
		public string LibraryName { get; set; } = "";
		public string SchoolName { get; set; } = "";
		public float BarcordLabelPrintMarginX { get; set; } = 10;
		public float BarcordLabelPrintMarginY { get; set; } = 10;
		public float BunruiLabelPrintMarginX { get; set; } = 10;
		public float BunruiLabelPrintMarginY { get; set; } = 10;
		public float ZosyoListPrintMarginX { get; set; } = 10;
		public float ZosyoListPrintMarginY { get; set; } = 10;
		public float ZosyoGenboPrintMarginX { get; set; } = 10;
		public float ZosyoGenboPrintMarginY { get; set; } = 10;
		public float UserBarcordPrintMarginX { get; set; } = 10;
		public float UserBarcordPrintMarginY { get; set; } = 10;
		public float TenkenKekkaPrintMarginX { get; set; } = 10;
		public float TenkenKekkaPrintMarginY { get; set; } = 10;
		public bool BarcordLabelTonbo { get; set; }
		public bool BunruiLabelAuther { get; set; }
		public bool TokusokujoOneUserperPaper { get; set; }
		/// <summary>一人が借りられる冊数</summary>
		public int KashidashiSassu { get; set; } = 5;
		/// <summary>返却日までの日数</summary>
		public int KashidashiKigen { get; set; } = 14;

		public string ConnectionString
		{
			// The Jet 4.0 OLE DB provider opens .mdb files, and the path is appended as it is.
			get { return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DatabaseFile; }
		}

		/// <summary>
		/// 設定ファイルを読み込む。ファイルがなければ既定値のまま。
		/// </summary>
		public void LoadAppSetting()
		{
			// With no file yet, every property keeps the initializer value given above.
			if (!File.Exists(SettingFile)){
				return;
			}
			CAppSetting loaded;
			using (StreamReader sr = new StreamReader(SettingFile)){
				loaded = (CAppSetting)new XmlSerializer(typeof(CAppSetting)).Deserialize(sr);
			}
			// ConnectionString has no setter and is skipped, and SettingFile is a static field
			// that GetProperties does not return, so only the stored settings are copied.
			foreach (PropertyInfo p in typeof(CAppSetting).GetProperties()){
				if (p.CanWrite){
					p.SetValue(this, p.GetValue(loaded));
				}
			}
		}

		public void SaveAppSetting()
		{
			// StreamWriter replaces the whole file, so each save writes every public read-write
			// property except AdminPassword.
			using (StreamWriter sw = new StreamWriter(SettingFile)){
				new XmlSerializer(typeof(CAppSetting)).Serialize(sw, this);
			}
		}
	}
}
