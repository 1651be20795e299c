namespace Syveren.Blogging
{
    partial class ConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuDone;
        private System.Windows.Forms.MenuItem menuMenu;
        private System.Windows.Forms.MenuItem menuEdit;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemCut;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.ComboBox blogList;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox urlTextBox;
        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.TabPage tabDetails;
        private Microsoft.WindowsCE.Forms.InputPanel configInputPanel;
        private System.Windows.Forms.Label hourOffsetLabel;
        private System.Windows.Forms.NumericUpDown hourOffSetUpDown;
        private System.Windows.Forms.TextBox blogTitleTextBox;
        private System.Windows.Forms.Label blogTitleLabel;
        private System.Windows.Forms.MenuItem menuItemTabs;
        private System.Windows.Forms.MenuItem menuItemGeneral;
        private System.Windows.Forms.MenuItem menuItemDetails;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem contextPaste;
        private System.Windows.Forms.MenuItem contextCopy;
        private System.Windows.Forms.MenuItem contextCut;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemAll;
        private System.Windows.Forms.MenuItem menuCancel;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemFindEndPoint;
        private System.Windows.Forms.TextBox blogUrlTextBox;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuDone = new System.Windows.Forms.MenuItem();
            this.menuMenu = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemAll = new System.Windows.Forms.MenuItem();
            this.menuItemTabs = new System.Windows.Forms.MenuItem();
            this.menuItemGeneral = new System.Windows.Forms.MenuItem();
            this.menuItemDetails = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemFindEndPoint = new System.Windows.Forms.MenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.blogList = new System.Windows.Forms.ComboBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextCopy = new System.Windows.Forms.MenuItem();
            this.contextCut = new System.Windows.Forms.MenuItem();
            this.contextPaste = new System.Windows.Forms.MenuItem();
            this.labelPassword = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.urlTextBox = new System.Windows.Forms.TextBox();
            this.labelUrl = new System.Windows.Forms.Label();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.hourOffsetLabel = new System.Windows.Forms.Label();
            this.hourOffSetUpDown = new System.Windows.Forms.NumericUpDown();
            this.blogTitleTextBox = new System.Windows.Forms.TextBox();
            this.blogTitleLabel = new System.Windows.Forms.Label();
            this.configInputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.blogUrlTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuDone);
            this.mainMenu.MenuItems.Add(this.menuMenu);
            // 
            // menuDone
            // 
            this.menuDone.Text = "确认";
            this.menuDone.Click += new System.EventHandler(this.menuDone_Click);
            // 
            // menuMenu
            // 
            this.menuMenu.MenuItems.Add(this.menuCancel);
            this.menuMenu.MenuItems.Add(this.menuItem2);
            this.menuMenu.MenuItems.Add(this.menuEdit);
            this.menuMenu.MenuItems.Add(this.menuItemTabs);
            this.menuMenu.MenuItems.Add(this.menuItem3);
            this.menuMenu.MenuItems.Add(this.menuItemFindEndPoint);
            this.menuMenu.Text = "菜单";
            this.menuMenu.Popup += new System.EventHandler(this.menuMenu_Popup);
            // 
            // menuCancel
            // 
            this.menuCancel.Text = "取消";
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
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
            // menuItemTabs
            // 
            this.menuItemTabs.MenuItems.Add(this.menuItemGeneral);
            this.menuItemTabs.MenuItems.Add(this.menuItemDetails);
            this.menuItemTabs.Text = "标签";
            // 
            // menuItemGeneral
            // 
            this.menuItemGeneral.Text = "常规";
            this.menuItemGeneral.Click += new System.EventHandler(this.menuItemGeneral_Click);
            // 
            // menuItemDetails
            // 
            this.menuItemDetails.Text = "额外的";
            this.menuItemDetails.Click += new System.EventHandler(this.menuItemDetails_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // menuItemFindEndPoint
            // 
            this.menuItemFindEndPoint.Text = "查找 API";
            this.menuItemFindEndPoint.Click += new System.EventHandler(this.menuItemFindEndPoint_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabGeneral);
            this.tabControl.Controls.Add(this.tabDetails);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.None;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(240, 268);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.blogUrlTextBox);
            this.tabGeneral.Controls.Add(this.label1);
            this.tabGeneral.Controls.Add(this.blogList);
            this.tabGeneral.Controls.Add(this.passwordTextBox);
            this.tabGeneral.Controls.Add(this.labelPassword);
            this.tabGeneral.Controls.Add(this.userNameTextBox);
            this.tabGeneral.Controls.Add(this.labelUsername);
            this.tabGeneral.Controls.Add(this.urlTextBox);
            this.tabGeneral.Controls.Add(this.labelUrl);
            this.tabGeneral.Location = new System.Drawing.Point(0, 0);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(240, 245);
            this.tabGeneral.Text = "常规";
            // 
            // blogList
            // 
            this.blogList.Items.Add("选择一个博客");
            this.blogList.Location = new System.Drawing.Point(3, 100);
            this.blogList.Name = "blogList";
            this.blogList.Size = new System.Drawing.Size(234, 22);
            this.blogList.TabIndex = 15;
            this.blogList.Visible = false;
            this.blogList.SelectedIndexChanged += new System.EventHandler(this.blogList_SelectedIndexChanged);
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordTextBox.ContextMenu = this.contextMenu;
            this.passwordTextBox.Location = new System.Drawing.Point(73, 50);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(164, 21);
            this.passwordTextBox.TabIndex = 12;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.Add(this.contextCopy);
            this.contextMenu.MenuItems.Add(this.contextCut);
            this.contextMenu.MenuItems.Add(this.contextPaste);
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // contextCopy
            // 
            this.contextCopy.Text = "复制(&C)";
            this.contextCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // contextCut
            // 
            this.contextCut.Text = "剪切";
            this.contextCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // contextPaste
            // 
            this.contextPaste.Text = "粘贴(&P)";
            this.contextPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(3, 51);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(64, 20);
            this.labelPassword.Text = "密码";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userNameTextBox.ContextMenu = this.contextMenu;
            this.userNameTextBox.Location = new System.Drawing.Point(73, 27);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(164, 21);
            this.userNameTextBox.TabIndex = 11;
            // 
            // labelUsername
            // 
            this.labelUsername.Location = new System.Drawing.Point(3, 28);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(64, 20);
            this.labelUsername.Text = "用户名";
            // 
            // urlTextBox
            // 
            this.urlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.urlTextBox.ContextMenu = this.contextMenu;
            this.urlTextBox.Location = new System.Drawing.Point(38, 3);
            this.urlTextBox.Name = "urlTextBox";
            this.urlTextBox.Size = new System.Drawing.Size(199, 21);
            this.urlTextBox.TabIndex = 9;
            // 
            // labelUrl
            // 
            this.labelUrl.Location = new System.Drawing.Point(3, 4);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Size = new System.Drawing.Size(29, 20);
            this.labelUrl.Text = "API";
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.hourOffsetLabel);
            this.tabDetails.Controls.Add(this.hourOffSetUpDown);
            this.tabDetails.Controls.Add(this.blogTitleTextBox);
            this.tabDetails.Controls.Add(this.blogTitleLabel);
            this.tabDetails.Location = new System.Drawing.Point(0, 0);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Size = new System.Drawing.Size(240, 245);
            this.tabDetails.Text = "额外";
            // 
            // hourOffsetLabel
            // 
            this.hourOffsetLabel.Location = new System.Drawing.Point(3, 30);
            this.hourOffsetLabel.Name = "hourOffsetLabel";
            this.hourOffsetLabel.Size = new System.Drawing.Size(121, 20);
            this.hourOffsetLabel.Text = "默认小时偏移";
            // 
            // hourOffSetUpDown
            // 
            this.hourOffSetUpDown.Location = new System.Drawing.Point(138, 30);
            this.hourOffSetUpDown.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.hourOffSetUpDown.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            -2147483648});
            this.hourOffSetUpDown.Name = "hourOffSetUpDown";
            this.hourOffSetUpDown.Size = new System.Drawing.Size(95, 22);
            this.hourOffSetUpDown.TabIndex = 19;
            // 
            // blogTitleTextBox
            // 
            this.blogTitleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blogTitleTextBox.ContextMenu = this.contextMenu;
            this.blogTitleTextBox.Location = new System.Drawing.Point(64, 3);
            this.blogTitleTextBox.Name = "blogTitleTextBox";
            this.blogTitleTextBox.Size = new System.Drawing.Size(173, 21);
            this.blogTitleTextBox.TabIndex = 17;
            // 
            // blogTitleLabel
            // 
            this.blogTitleLabel.Location = new System.Drawing.Point(3, 4);
            this.blogTitleLabel.Name = "blogTitleLabel";
            this.blogTitleLabel.Size = new System.Drawing.Size(64, 20);
            this.blogTitleLabel.Text = "博客标题";
            // 
            // configInputPanel
            // 
            this.configInputPanel.EnabledChanged += new System.EventHandler(this.configInputPanel_EnabledChanged);
            // 
            // blogUrlTextBox
            // 
            this.blogUrlTextBox.ContextMenu = this.contextMenu;
            this.blogUrlTextBox.Location = new System.Drawing.Point(63, 74);
            this.blogUrlTextBox.Name = "blogUrlTextBox";
            this.blogUrlTextBox.Size = new System.Drawing.Size(174, 21);
            this.blogUrlTextBox.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.Text = "博客URL";
            // 
            // ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tabControl);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigurationForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConfigurationForm_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
