/*
 * Shows a small, half-transparent, always-on-top window whose label shows the time elapsed since
 * the form was created. A one-second System.Timers.Timer rewrites the label on each tick, and its
 * SynchronizingObject is the form, so Elapsed runs on the form's thread and may touch the label.
 * Dispose also releases the timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Libdb
{
	public class frmFloatingMessage : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblTime;
		private System.Timers.Timer timer1;
		private System.DateTime dtLoaded = DateTime.Now;

		public frmFloatingMessage()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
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
				// timer1 is never added to components, so it has to be disposed separately here.
				timer1.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を、
		/// ソース コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTime = new System.Windows.Forms.Label();
			this.timer1 = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTime
			// 
			this.lblTime.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTime.Location = new System.Drawing.Point(8, 8);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(256, 24);
			this.lblTime.TabIndex = 0;
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.SynchronizingObject = this;
			this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
			// 
			// frmFloatingMessage
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(266, 34);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblTime});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmFloatingMessage";
			this.Opacity = 0.5;
			this.ShowInTaskbar = false;
			this.Text = "frmFloatingMessage";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			TimeSpan span = DateTime.Now - dtLoaded;
			// Only the hour, minute and second components are shown, so a span of 1 day 2 hours
			// reads as 2 hours.
			lblTime.Text = "経過時間　" + span.Hours.ToString() + "時間" + span.Minutes.ToString() + "分" + span.Seconds.ToString() + "秒";
		}

	}
}
