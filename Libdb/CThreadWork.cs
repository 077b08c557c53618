/*
 * Runs a long database job on a worker thread while the calling UI thread shows a floating message
 * and keeps pumping window events. Run blocks its caller until the worker ends, so the methods
 * that follow it only report after the work is finished. CreateSearchTable opens the shared
 * connection inside the worker and closes it in finally, even when the rebuild throws.
 */
using System;
using System.Data.OleDb;
using System.Threading;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 時間のかかる保守作業を別スレッドで行い、その間は経過時間を表示する。
	/// </summary>
	public class CThreadWork
	{
		private OleDbConnection myConn;

		public CThreadWork(OleDbConnection conn)
		{
			this.myConn = conn;
		}

		/// <summary>
		/// データベースファイルの最適化
		/// </summary>
		public void CompactDatabase()
		{
			bool done = false;
			// done is written by the worker and read only after Run has waited for the thread to
			// end, so the check below sees the final value.
			Run(delegate { done = CCounterWork.CompactJetDatabase(); });
			if (done){
				MessageBox.Show("データベースの最適化が終了しました");
			}
		}

		/// <summary>
		/// 検索テーブルの再構築
		/// </summary>
		public void CreateSearchTable()
		{
			Run(delegate {
				myConn.Open();
				try{
					new CCounterWork(myConn).CreateSearchTable();
				}finally{
					myConn.Close();
				}
			});
			MessageBox.Show("検索テーブルの再構築が終了しました");
		}

		private void Run(ThreadStart job)
		{
			Cursor.Current = Cursors.WaitCursor;
			frmFloatingMessage msg = new frmFloatingMessage();
			msg.Show();
			Thread thread = new Thread(job);
			thread.Start();
			// Polling every 50 ms with DoEvents keeps the message window painted without returning
			// control to the caller.
			while (thread.IsAlive){
				Application.DoEvents();
				Thread.Sleep(50);
			}
			msg.Close();
			Cursor.Current = Cursors.Default;
		}
	}
}
