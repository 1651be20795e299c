/*
 * Pings the update servers the user checks, telling them about the weblog URL in the text box,
 * which starts filled from Weblog.Current. Each server is a check box whose Tag holds its
 * endpoint. PingServers walks the boxes in list order and sends one XmlRpcPinger request per
 * checked box, showing progress in a label. Menus give cut, copy, paste and select-all on the URL
 * box. The parent caption is borrowed in SetParent and returned on Closing.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Syveren.Blogging
{
	/// <summary>
	/// Form to ping weblog update servers about changes to the weblog
	/// </summary>
	public class PingForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.TextBox urlTextBox;
		private System.Windows.Forms.MenuItem menuItemPing;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemCut;
		private System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem contextPaste;
		private System.Windows.Forms.Label labelServers;
		private Panel panelServerHeader;
		private Panel panel1;
		private CheckBox checkTechnorati;
		private CheckBox checkWeblogsCom;
		private System.Windows.Forms.CheckBox checkYahoo;
		private Label labelPingProgress;
		private MenuItem contextCopy;
		private MenuItem contextCut;
		private MenuItem menuItem1;
		private MenuItem menuItemAll;
		private CheckBox checkFeedster;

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
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemPing = new System.Windows.Forms.MenuItem();
			this.menuItemMenu = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuItemCut = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemAll = new System.Windows.Forms.MenuItem();
			this.urlLabel = new System.Windows.Forms.Label();
			this.urlTextBox = new System.Windows.Forms.TextBox();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.contextCut = new System.Windows.Forms.MenuItem();
			this.contextCopy = new System.Windows.Forms.MenuItem();
			this.contextPaste = new System.Windows.Forms.MenuItem();
			this.labelServers = new System.Windows.Forms.Label();
			this.panelServerHeader = new System.Windows.Forms.Panel();
			this.labelPingProgress = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkFeedster = new System.Windows.Forms.CheckBox();
			this.checkTechnorati = new System.Windows.Forms.CheckBox();
			this.checkWeblogsCom = new System.Windows.Forms.CheckBox();
			this.checkYahoo = new System.Windows.Forms.CheckBox();
			this.panelServerHeader.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemPing);
			this.mainMenu.MenuItems.Add(this.menuItemMenu);
			// 
			// menuItemPing
			// 
			this.menuItemPing.Text = "Ping";
			this.menuItemPing.Click += new System.EventHandler(this.menuItemPing_Click);
			// 
			// menuItemMenu
			// 
			this.menuItemMenu.MenuItems.Add(this.menuItemCancel);
			this.menuItemMenu.MenuItems.Add(this.menuEdit);
			this.menuItemMenu.Text = "菜单";
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Text = "取消";
			this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.MenuItems.Add(this.menuItemCut);
			this.menuEdit.MenuItems.Add(this.menuItemCopy);
			this.menuEdit.MenuItems.Add(this.menuItemPaste);
			this.menuEdit.MenuItems.Add(this.menuItem1);
			this.menuEdit.MenuItems.Add(this.menuItemAll);
			this.menuEdit.Text = "编辑";
			// 
			// menuItemCut
			// 
			this.menuItemCut.Text = "剪切(&T)";
			this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Text = "复制(&C)";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Text = "粘贴(&P)";
			this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// menuItemAll
			// 
			this.menuItemAll.Text = "全选(&A)";
			this.menuItemAll.Click += new System.EventHandler(this.menuItemAll_Click);
			// 
			// urlLabel
			// 
			this.urlLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.urlLabel.Location = new System.Drawing.Point(0, 0);
			this.urlLabel.Name = "urlLabel";
			this.urlLabel.Size = new System.Drawing.Size(240, 17);
			this.urlLabel.Text = "博客URL";
			// 
			// urlTextBox
			// 
			this.urlTextBox.ContextMenu = this.contextMenu;
			this.urlTextBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.urlTextBox.Location = new System.Drawing.Point(0, 17);
			this.urlTextBox.Name = "urlTextBox";
			this.urlTextBox.Size = new System.Drawing.Size(240, 21);
			this.urlTextBox.TabIndex = 1;
			this.urlTextBox.TextChanged += new System.EventHandler(this.urlTextBox_TextChanged);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.Add(this.contextCut);
			this.contextMenu.MenuItems.Add(this.contextCopy);
			this.contextMenu.MenuItems.Add(this.contextPaste);
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// contextCut
			// 
			this.contextCut.Text = "剪切";
			this.contextCut.Click += new System.EventHandler(this.menuItemCut_Click);
			// 
			// contextCopy
			// 
			this.contextCopy.Text = "复制(&C)";
			this.contextCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// contextPaste
			// 
			this.contextPaste.Text = "粘贴(&P)";
			this.contextPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// labelServers
			// 
			this.labelServers.Dock = System.Windows.Forms.DockStyle.Left;
			this.labelServers.Location = new System.Drawing.Point(0, 0);
			this.labelServers.Name = "labelServers";
			this.labelServers.Size = new System.Drawing.Size(91, 17);
			this.labelServers.Text = "Ping Servers:";
			// 
			// panelServerHeader
			// 
			this.panelServerHeader.Controls.Add(this.labelPingProgress);
			this.panelServerHeader.Controls.Add(this.labelServers);
			this.panelServerHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelServerHeader.Location = new System.Drawing.Point(0, 38);
			this.panelServerHeader.Name = "panelServerHeader";
			this.panelServerHeader.Size = new System.Drawing.Size(240, 17);
			// 
			// labelPingProgress
			// 
			this.labelPingProgress.Dock = System.Windows.Forms.DockStyle.Left;
			this.labelPingProgress.ForeColor = System.Drawing.Color.Blue;
			this.labelPingProgress.Location = new System.Drawing.Point(91, 0);
			this.labelPingProgress.Name = "labelPingProgress";
			this.labelPingProgress.Size = new System.Drawing.Size(140, 17);
			this.labelPingProgress.Text = "  Pinging...";
			this.labelPingProgress.Visible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.checkFeedster);
			this.panel1.Controls.Add(this.checkTechnorati);
			this.panel1.Controls.Add(this.checkWeblogsCom);
			this.panel1.Controls.Add(this.checkYahoo);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 55);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 50);
			// 
			// checkFeedster
			// 
			this.checkFeedster.Location = new System.Drawing.Point(126, 27);
			this.checkFeedster.Name = "checkFeedster";
			this.checkFeedster.Size = new System.Drawing.Size(93, 20);
			this.checkFeedster.TabIndex = 5;
			this.checkFeedster.Tag = "http://api.feedster.com/ping";
			this.checkFeedster.Text = "Feedster";
			// 
			// checkTechnorati
			// 
			this.checkTechnorati.Location = new System.Drawing.Point(5, 3);
			this.checkTechnorati.Name = "checkTechnorati";
			this.checkTechnorati.Size = new System.Drawing.Size(91, 20);
			this.checkTechnorati.TabIndex = 2;
			this.checkTechnorati.Tag = "http://rpc.technorati.com/rpc/ping";
			this.checkTechnorati.Text = "Technorati";
			// 
			// checkWeblogsCom
			// 
			this.checkWeblogsCom.Location = new System.Drawing.Point(5, 29);
			this.checkWeblogsCom.Name = "checkWeblogsCom";
			this.checkWeblogsCom.Size = new System.Drawing.Size(105, 20);
			this.checkWeblogsCom.TabIndex = 4;
			this.checkWeblogsCom.Tag = "http://rpc.weblogs.com/RPC2";
			this.checkWeblogsCom.Text = "Weblogs.com";
			// 
			// checkYahoo
			// 
			this.checkYahoo.Location = new System.Drawing.Point(126, 3);
			this.checkYahoo.Name = "checkYahoo";
			this.checkYahoo.Size = new System.Drawing.Size(66, 20);
			this.checkYahoo.TabIndex = 3;
			this.checkYahoo.Tag = "http://api.my.yahoo.com/RPC2";
			this.checkYahoo.Text = "Yahoo";
			// 
			// PingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelServerHeader);
			this.Controls.Add(this.urlTextBox);
			this.Controls.Add(this.urlLabel);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "PingForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PingForm_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PingForm_HelpRequested);
			this.panelServerHeader.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion


		/// <summary>
		/// Sets the ping order for PingServers; only boxes added here by the constructor are ever
		/// pinged, so a new server box must be added too.
		/// </summary>
		private List<CheckBox> checkBoxes = new List<CheckBox>();
		public PingForm()
		{
			InitializeComponent();
			checkBoxes.AddRange(new CheckBox[] { checkTechnorati, checkWeblogsCom, checkYahoo, checkFeedster });
		}

		public PingForm(MainForm parentForm)
			:this()
		{
			// Set the parent window
			SetParent(parentForm);

			// Set url textbox text
			urlTextBox.Text = Weblog.Current.BlogUrl;

			// Focus on url
			urlTextBox.Focus();
		}

		/// <summary>
		/// Sets which form called this child form
		/// </summary>
		/// <param name="parentForm"></param>
		public void SetParent(MainForm parentForm)
		{
			this.parentForm = parentForm;
			
			this.Text = parentForm.Text;
			parentForm.Text = String.Empty;
			// While this form is open, activating the parent brings this form forward instead.
			parentForm.Activated += new EventHandler(parentForm_Activated);
		}

		#region Clipboard Functions
		/// <summary>
		/// Copies selected text to the clipboard
		/// </summary>
		private void CopyText()
		{
			Clipboard.SetDataObject(this.urlTextBox.SelectedText);
		}

		/// <summary>
		/// Copy and delete selected text
		/// </summary>
		private void CutText()
		{
			CopyText();
			// Replacing the selection with an empty string removes the cut text; the copy has
			// already happened in CopyText.
			this.urlTextBox.SelectedText = String.Empty;
			menuItemPaste.Enabled = true;
		}

		/// <summary>
		/// Paste specified text
		/// </summary>
		private void PasteText()
		{
			if (Clipboard.ContainsText())
			{
				// Inserts the clipboard text over the current selection, or at the caret if
				// nothing is selected.
				this.urlTextBox.SelectedText = (string)Clipboard.GetDataObject().GetData(typeof(string));
			}
		}
		#endregion

		#region Event Handlers
		private void parentForm_Activated(object sender, EventArgs e)
		{
			this.BringToFront();
		}

		private void PingForm_Closing(object sender, CancelEventArgs e)
		{
			parentForm.Text = this.Text;

			parentForm.Activated -= new EventHandler(parentForm_Activated);
			parentForm.BringToFront();
		}


		private void menuItemCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void menuItemCopy_Click(object sender, EventArgs e)
		{
			CopyText();
		}

		private void menuItemCut_Click(object sender, EventArgs e)
		{
			CutText();
		}

		private void menuItemPaste_Click(object sender, EventArgs e)
		{
			PasteText();
		}

		private void menuItemPing_Click(object sender, EventArgs e)
		{
			PingServers();
		}

		private void PingServers()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				labelPingProgress.Visible = true;
				// Only checked boxes are pinged, one after another, synchronously on the UI
				// thread. For example, with two boxes checked the label names each server in turn
				// and two POST requests go out.
				checkBoxes.ForEach((checkBox) =>
					{
						if (checkBox.Checked)
						{
							labelPingProgress.ForeColor = Color.Blue;
							labelPingProgress.Text = String.Format("  Pinging {0}...", checkBox.Text);
							// Repaints the label at once, so the status text appears before the
							// blocking ping call starts.
							labelPingProgress.Refresh();
							// The site name comes from Weblog.Current, the URL from the text in
							// urlTextBox.
							XmlRpcPinger pinger = new XmlRpcPinger(checkBox.Tag as string, Weblog.Current.Name, urlTextBox.Text);
							// Set again on each pass because the finally below resets the cursor
							// after every server.
							Cursor.Current = Cursors.WaitCursor;
							try
							{
								pinger.Ping();
							}
							catch
							{
								// A failure is reported for that server only, and the loop goes on
								// to the next checked box.
								MessageBox.Show("连接到您的博客站点发生问题。 \r\n 请检查您是否已连接到互联网", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							}
							finally
							{
								Cursor.Current = Cursors.Default;
							}
						}
					});
					// Reached whether or not any ping failed, since each exception is caught
					// inside the loop; it also shows when no box is checked and nothing was sent.
					labelPingProgress.Text = "  Servers pinged";
					labelPingProgress.ForeColor = Color.Green;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}


		private void urlTextBox_TextChanged(object sender, EventArgs e)
		{
			// Hides the last status once the URL is edited, so it never describes a different
			// address.
			labelPingProgress.Visible = false;
		}

		private void menuItemAll_Click(object sender, EventArgs e)
		{
			urlTextBox.SelectAll();
		}
		#endregion

		private void PingForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Opens the help file's ping section from the device's Windows folder.
			Help.ShowHelp(this, @"\windows\Diarist2.htm#ping");
		}

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			// Check if text is in the clipboard and enable Paste menu item accordingly
			this.contextPaste.Enabled = Clipboard.ContainsText();
		}
	}
}
