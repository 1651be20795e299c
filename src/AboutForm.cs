/*
 * Shows an About window with the running assembly's version and two links that launch a browser
 * process. It is tied to a MainForm through SetParent. It takes over the parent's caption and
 * brings itself forward whenever the parent is activated. On closing it hands the caption back,
 * unhooks that handler and brings the parent forward.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

#endregion

namespace Syveren.Blogging
{
	/// <summary>
	/// Shows version, credits and web links.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.LinkLabel siteLink;
		private System.Windows.Forms.Label blogLabel;
		private System.Windows.Forms.LinkLabel blogLink;

		/// <summary>
		/// Set by SetParent and read by the Closing handler, so a parent must be given before the
		/// form closes.
		/// </summary>
		private MainForm parentForm;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.label1 = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.siteLink = new System.Windows.Forms.LinkLabel();
			this.blogLabel = new System.Windows.Forms.Label();
			this.blogLink = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.DarkBlue;
			this.label1.Location = new System.Drawing.Point(3, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(61, 20);
			this.label1.Text = "Diarist 2";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(70, 40);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(144, 20);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(3, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 20);
			this.label2.Text = "版本";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(4, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.Text = "版权";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(71, 63);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(114, 20);
			this.label4.Text = "Jane Example, 2008";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(4, 87);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(60, 20);
			this.label5.Text = "网址";
			// 
			// siteLink
			// 
			this.siteLink.Location = new System.Drawing.Point(71, 87);
			this.siteLink.Name = "siteLink";
			this.siteLink.Size = new System.Drawing.Size(131, 20);
			this.siteLink.TabIndex = 13;
			this.siteLink.Text = "www.author-site.example";
			this.siteLink.Click += new System.EventHandler(this.siteLink_Click);
			// 
			// blogLabel
			// 
			this.blogLabel.Location = new System.Drawing.Point(4, 111);
			this.blogLabel.Name = "blogLabel";
			this.blogLabel.Size = new System.Drawing.Size(60, 20);
			this.blogLabel.Text = "汉化";
			// 
			// blogLink
			// 
			this.blogLink.Location = new System.Drawing.Point(70, 111);
			this.blogLink.Name = "blogLink";
			this.blogLink.Size = new System.Drawing.Size(167, 20);
			this.blogLink.TabIndex = 21;
			this.blogLink.Text = "Translator Example";
			this.blogLink.Click += new System.EventHandler(this.blogLink_Click);
			// 
			// AboutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.blogLink);
			this.Controls.Add(this.blogLabel);
			this.Controls.Add(this.siteLink);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AboutForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		public AboutForm()
		{
			# region Designer controls
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			#endregion
		}

		public AboutForm(MainForm parentForm)
			:this()
		{
			// Shows the four-part assembly version as major.minor.build.revision, for example
			// 2.0.1.0.
			labelVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			SetParent(parentForm);
		}

		/// <summary>
		/// Sets which form called this child form
		/// </summary>
		/// <param name="parentForm"></param>
		public void SetParent(MainForm parentForm)
		{
			this.parentForm = parentForm;
			
			this.Text = parentForm.Text;
			// The caption is moved, not copied: the parent shows an empty title until
			// AboutForm_Closing restores it.
			parentForm.Text = String.Empty;
			parentForm.Activated += new EventHandler(parentForm_Activated);
		}

		#region Event Handlers
		private void parentForm_Activated(object sender, EventArgs e)
		{
			this.BringToFront();
		}

		private void AboutForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			parentForm.Text = this.Text;

			// A new delegate for the same instance and method compares equal, so this removes the
			// handler added in SetParent.
			parentForm.Activated -= new EventHandler(parentForm_Activated);
			parentForm.BringToFront();
		}

		private void siteLink_Click(object sender, EventArgs e)
		{
			Process.Start("IEXPLORE.exe", "http://www.author-site.example");
		}

		private void blogLink_Click(object sender, EventArgs e)
		{
			Process.Start("IEXPLORE.exe", "http://www.author-site.example/weblog");
		}
		#endregion
	}
}
