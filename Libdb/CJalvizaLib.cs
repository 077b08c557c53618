/*
 * Static helpers for the library's forms and printing: a numeric check, a value swap, DES
 * encryption and decryption of strings under a text key, a PDF save dialog, mouse-wheel zoom and
 * paging for print previews, and text drawing and measuring. EncryptString and DecryptString build
 * key and IV the same way through ResizeBytesArray, so text is recovered by passing the same key
 * string to both. Every DrawString and MeasureString overload goes through InPixel, which switches
 * a millimetre page to pixels for the duration of the call and scales coordinates by the device
 * DPI.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Libdb
{
	public class CJalvizaLib
	{
		/// <summary>
		/// NW-7 バーコードフォント名の定数
		/// </summary>
		public const string FONT_BARCORD_NW7 = "NW-7";

		/// <summary>
		/// ＭＳ Ｐゴシックフォント名の定数
		/// </summary>
		public const string FONT_MS_P_GOTHIC = "ＭＳ Ｐゴシック";

		/// <summary>
		/// A4縦書き印刷の最大幅 (mm)
		/// </summary>
		public const float A4_PRINT_WIDTH = 180;

		/// <summary>
		/// A4縦書き印刷の最大高さ (mm)
		/// </summary>
		public const float A4_PRINT_HEIGHT = 280;

		public CJalvizaLib()
		{
		}

		/// <summary>
		/// 対象文字列が数字かどうかを判定する
		/// </summary>
		public static Boolean IsNumeric(String strVal)
		{
			try
			{
				// Any conversion failure, whether bad format or overflow, lands in the catch and
				// gives false, and the current culture's number format applies.
				Convert.ToDouble(strVal);
			}
			catch
			{
				// エラー
				return false;
			}

			// 数字列
			return true;
		}

		/// <summary>
		/// ２つの変数を交換
		/// </summary>
		public static void SwapValues(ref int value1, ref int value2)
		{
			int work = value1;
			value1 = value2;
			value2 = work;
		}

		/// <summary>
		/// 文字列を認証キーで暗号化し、Base64文字列で返す。
		/// </summary>
		public static String EncryptString(String str, String key)
		{
			// UTF-8文字列をbyte型配列に変換
			byte[] bytesIn = Encoding.UTF8.GetBytes(str);

			// DESCryptoServiceProviderオブジェクトの作成
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();

			// 共有鍵を設定
			byte[] bytesKey = Encoding.UTF8.GetBytes(key);
			// Key and IV are both cut from the same key bytes to DES's 8-byte sizes, and a shorter
			// key is padded with zero bytes.
			des.Key = ResizeBytesArray(bytesKey, des.Key.Length);
			des.IV = ResizeBytesArray(bytesKey, des.IV.Length);

			// 暗号化されたデータを書き込むためのMemoryStream
			MemoryStream msEncrypt = new MemoryStream();

			// 書き込み用のCryptoStreamを作成
			ICryptoTransform desencrypt = des.CreateEncryptor();
			CryptoStream csEncrypt = new CryptoStream(msEncrypt, desencrypt, CryptoStreamMode.Write);

			// 暗号化されたデータを書き込む
			csEncrypt.Write(bytesIn, 0, bytesIn.Length);
			// ※もうデータがない時は、必ずFlushFinalBlockを呼び出す
			csEncrypt.FlushFinalBlock();

			// 暗号化されたデータを取得
			byte[] bytesOut = msEncrypt.ToArray();

			// リソースを解放する
			csEncrypt.Close();
			msEncrypt.Close();

			// 暗号化されたデータをBase64で文字列に変換して返す
			return Convert.ToBase64String(bytesOut);
		}

		/// <summary>
		/// 暗号化されたデータベース暗証番号と認証キーから本来のパスワードを得る。
		/// </summary>
		public static String DecryptString(String str, String key)
		{
			// DESCryptoServiceProviderオブジェクトの作成
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();

			// 共有鍵を設定
			byte[] bytesKey = Encoding.UTF8.GetBytes(key);
			// This has to match EncryptString's derivation exactly, or the decrypted bytes will
			// not be the original string.
			des.Key = ResizeBytesArray(bytesKey, des.Key.Length);
			des.IV = ResizeBytesArray(bytesKey, des.IV.Length);

			// Base64で文字列をbyte型配列に変換
			byte[] bytesIn = Convert.FromBase64String(str);

			// 暗号化されたデータを読み込むためのMemoryStream
			MemoryStream msDecrypt = new MemoryStream(bytesIn);

			// 読み込み用のCryptoStreamを作成
			ICryptoTransform desdecrypt = des.CreateDecryptor();
			CryptoStream csDecrypt = new CryptoStream(msDecrypt, desdecrypt, CryptoStreamMode.Read);
			// The reader pulls the decrypted bytes through the CryptoStream and decodes them as
			// UTF-8, the same encoding EncryptString used before encrypting.
			StreamReader srDecrypt = new StreamReader(csDecrypt, Encoding.UTF8);

			// 文字列に変換する
			String out_str = srDecrypt.ReadToEnd();

			// リソースを解放する
			srDecrypt.Close();
			csDecrypt.Close();
			msDecrypt.Close();
			return out_str;
		}

		private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
		{
			// The result always holds exactly newSize bytes and starts zero-filled.
			byte[] newBytes = new byte[newSize];
			if (bytes.Length < newSize){
				for(int i = 0; i < bytes.Length; i++){
					newBytes[i] = bytes[i];
				}
			}else{
				int j = 0;
				for(int i = newSize; i < bytes.Length; i++){
					newBytes[j++] ^= bytes[i];
					if (j >= newBytes.Length){
						j = 0;
					}
				}
			}
			return newBytes;
		}

		public static string PDFSaveDialog(string Title, string Filename)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.FileName = Filename;
			dialog.Title = Title;
			dialog.Filter = "Portable Document Format (PDF)|*.pdf|All Files (*.*)|*.*";
			dialog.DefaultExt = "pdf";
			dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

			// Only Cancel yields an empty string, and any other result returns the chosen path.
			DialogResult ret = dialog.ShowDialog();
			if (ret == DialogResult.Cancel){
				return "";
			}else{
				return dialog.FileName;
			}
		}

		/// <summary>
		/// ＰＰを開いた時に、ＭｏｕｓｅＷｈｅｅｌのイベントリスナを追加する
		/// </summary>
		public static void addMouseWheel2PrintPreviewDialog(PrintPreviewDialog dlg)
		{
			dlg.MouseWheel += new MouseEventHandler(dlg_MouseWheel);
		}

		private static void dlg_MouseWheel(object sender, MouseEventArgs e)
		{
			PrintPreviewDialog dlg = (PrintPreviewDialog)sender;
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control){
				// ズーム
				double dPage = ((e.Delta / 120) * 0.1);
				if((dlg.PrintPreviewControl.Zoom + dPage) > 0){
					dlg.PrintPreviewControl.Zoom += dPage;
				}
			}else{
				// The sign is flipped so scrolling down (Delta -120) moves forward one page, and a
				// move before page 0 is dropped rather than clamped.
				int iPage = e.Delta / -120;
				if (dlg.PrintPreviewControl.StartPage + iPage < 0 ){
					iPage = 0;
				}
				dlg.PrintPreviewControl.StartPage += iPage;
			}
		}

		public static void DrawRectangreF(Graphics g, Pen pen, RectangleF rect)
		{
			g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// ページの単位がミリのとき、ピクセル単位に切り替えて文字の処理を行い、ミリに戻す。処理には１ミリあたりの
		/// 横と縦のピクセル数が渡される（ミリ以外の単位なら1）。Windowsではどちらの単位でも同じページになるが、
		/// Monoのlibgdiplusはミリ単位では文字を正しく描けず、大きさも正しく測れない。
		/// </summary>
		private static T InPixel<T>(Graphics g, Func<float, float, T> work)
		{
			// No conversion is needed here, so factors of 1 leave the coordinates unchanged.
			if (g.PageUnit != GraphicsUnit.Millimeter) return work(1, 1);
			g.PageUnit = GraphicsUnit.Pixel;
			try
			{
				// At 96 DPI this passes 96 / 25.4 ≈ 3.78 pixels per millimetre, so a 10 mm width
				// becomes about 37.8 pixels.
				return work(g.DpiX / 25.4f, g.DpiY / 25.4f);
			}
			finally
			{
				// This runs in finally so the page returns to millimetres even when drawing or
				// measuring throws.
				g.PageUnit = GraphicsUnit.Millimeter;
			}
		}

		/// <summary>
		/// 枠の中に文字列を描く（ミリ単位のページでも描けるように）
		/// </summary>
		public static void DrawString(Graphics g, string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			InPixel(g, (x, y) => {
				g.DrawString(s, font, brush, new RectangleF(layoutRectangle.X * x, layoutRectangle.Y * y, layoutRectangle.Width * x, layoutRectangle.Height * y), format);
				return true;
			});
		}

		public static void DrawString(Graphics g, string s, Font font, Brush brush, RectangleF layoutRectangle)
		{
			DrawString(g, s, font, brush, layoutRectangle, null);
		}

		/// <summary>
		/// 位置を指定して文字列を描く（ミリ単位のページでも描けるように）
		/// </summary>
		public static void DrawString(Graphics g, string s, Font font, Brush brush, float x, float y)
		{
			InPixel(g, (px, py) => {
				g.DrawString(s, font, brush, x * px, y * py);
				return true;
			});
		}

		public static void DrawString(Graphics g, string s, Font font, Brush brush, PointF point)
		{
			DrawString(g, s, font, brush, point.X, point.Y);
		}

		/// <summary>
		/// 文字列の大きさを、ページの単位で測る（ミリ単位のページでも測れるように）
		/// </summary>
		public static SizeF MeasureString(Graphics g, string s, Font font, SizeF layoutArea)
		{
			return InPixel(g, (x, y) => {
				SizeF size = g.MeasureString(s, font, new SizeF(layoutArea.Width * x, layoutArea.Height * y));
				// The pixel result is divided back by the same factors, so the caller gets the
				// size in the page's own unit.
				return new SizeF(size.Width / x, size.Height / y);
			});
		}

		public static SizeF MeasureString(Graphics g, string s, Font font, int width)
		{
			return InPixel(g, (x, y) => {
				// The width is scaled and then truncated to whole pixels, so 50 mm at 3.78 px/mm
				// becomes 188 pixels.
				SizeF size = g.MeasureString(s, font, (int)(width * x));
				return new SizeF(size.Width / x, size.Height / y);
			});
		}
	}
}
