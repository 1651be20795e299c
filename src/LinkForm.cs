using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Syveren.Blogging
{
    public class LinkForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label linkLabel;
        private System.Windows.Forms.MenuItem menuDone;

        private System.Windows.Forms.TextBox linkTextBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox descriptionTextBox;

        private MainForm parentForm;
        private System.Windows.Forms.MenuItem menuEdit;
        /// <summary>
        /// Chooses the URL label and the way Description is built. The parameterless constructor
        /// leaves it at its default value.
        /// </summary>
        private LinkType linkType;
        /// <summary>
        /// Assigned only by the GotFocus handlers wired in Setup, and null until one of the boxes
        /// has taken focus. Copy, cut, paste and select-all all dereference it.
        /// </summary>
        private TextBox currentTextBox;
        private MenuItem menuItemCopy;
        private MenuItem menuItemCut;
        private MenuItem menuItemPaste;
        private ContextMenu contextMenu;
        private MenuItem contextPaste;
        private MenuItem contextCopy;
        private MenuItem contextCut;
        private MenuItem menuItem1;
        private MenuItem menuItemAll;
        /// <summary>
        /// Becomes true only in menuDone_Click; any other way of closing leaves it false.
        /// </summary>
        private bool linkAdded;

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemAll = new System.Windows.Forms.MenuItem();
            this.linkLabel = new System.Windows.Forms.Label();
            this.linkTextBox = new System.Windows.Forms.TextBox();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextCut = new System.Windows.Forms.MenuItem();
            this.contextCopy = new System.Windows.Forms.MenuItem();
            this.contextPaste = new System.Windows.Forms.MenuItem();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuDone);
            this.mainMenu.MenuItems.Add(this.menuEdit);
            // 
            // menuDone
            // 
            this.menuDone.Text = "完成";
            this.menuDone.Click += new System.EventHandler(this.menuDone_Click);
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
            // linkLabel
            // 
            this.linkLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabel.Location = new System.Drawing.Point(0, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(240, 20);
            this.linkLabel.Text = "链接";
            // 
            // linkTextBox
            // 
            this.linkTextBox.ContextMenu = this.contextMenu;
            this.linkTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkTextBox.Location = new System.Drawing.Point(0, 20);
            this.linkTextBox.Name = "linkTextBox";
            this.linkTextBox.Size = new System.Drawing.Size(240, 21);
            this.linkTextBox.TabIndex = 1;
            this.linkTextBox.Text = "http://";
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
            // descriptionLabel
            // 
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLabel.Location = new System.Drawing.Point(0, 41);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(240, 20);
            this.descriptionLabel.Text = "描述";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.ContextMenu = this.contextMenu;
            this.descriptionTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionTextBox.Location = new System.Drawing.Point(0, 61);
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(240, 21);
            this.descriptionTextBox.TabIndex = 3;
            // 
            // LinkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.linkTextBox);
            this.Controls.Add(this.linkLabel);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "LinkForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LinkForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LinkForm_HelpRequested);
            this.ResumeLayout(false);
        }
        #endregion

        public LinkForm()
        {
            InitializeComponent();
            this.linkAdded = false;
            // Setup must follow InitializeComponent because it wires events on the text boxes and
            // the paste items that InitializeComponent creates.
            Setup();
        }

        public LinkForm(MainForm parentForm, LinkType linkType) : this()
        {
            this.linkType = linkType;

            if (linkType == LinkType.Image)
            {
                linkLabel.Text = "图像URL";
            }
            else
            {
                linkLabel.Text = "链接";

            }

            SetParent(parentForm);

            linkTextBox.SelectionStart = linkTextBox.Text.Length;
            linkTextBox.Focus();
        }

        private void Setup()
        {
            // Sets both paste items once, from the clipboard at open time. After this, the
            // main-menu item changes only in CutText, and the context item on each popup.
            contextPaste.Enabled = menuItemPaste.Enabled = Clipboard.ContainsText();

            // Each box records itself on focus, so the shared menus and context menu act on the
            // box the user was last in.
            this.linkTextBox.GotFocus += new EventHandler(delegate
                    {
                        currentTextBox = this.linkTextBox;
                    }
                    );

            this.descriptionTextBox.GotFocus += new EventHandler(delegate
                    {
                        currentTextBox = this.descriptionTextBox;
                    }
                    );
        }

        private void CopyText()
        {
            // Copies the selection of the last focused box, not necessarily the box the context
            // menu was opened from.
            Clipboard.SetDataObject(currentTextBox.SelectedText);
        }

        private void CutText()
        {
            CopyText();
            currentTextBox.SelectedText = String.Empty;
            menuItemPaste.Enabled = true;
        }

        private void PasteText()
        {
            if (Clipboard.ContainsText())
            {
                // The pasted text replaces that box's selection, or is inserted at its caret.
                this.currentTextBox.SelectedText = (String) Clipboard.GetDataObject().GetData(typeof(String));
            }
            
        }

        #region Public Methods
        public void SetParent(MainForm parentForm)
        {
            this.parentForm = parentForm;
            this.Text = parentForm.Text;
            parentForm.Text = String.Empty;
            parentForm.Activated += new EventHandler(parentForm_Activated);
        }
        #endregion

        #region Public Properties
        public string Link
        {
            get { return this.linkTextBox.Text; }
        }

        public string Description
        {
            get 
            {
                // Image descriptions are returned exactly as typed, including an empty string.
                if (this.linkType == LinkType.Image)
                {
                    return this.descriptionTextBox.Text;
                }
                else
                {
                    if (!String.IsNullOrEmpty(this.descriptionTextBox.Text))
                    {
                        // For example, "see <b>this</b>" becomes "see [b]this[/b]".
                        return descriptionTextBox.Text.Replace("<", "[").Replace(">", "]");
                    }
                    else
                    {
                        // An empty description falls back to the URL, so a plain link always has
                        // visible text.
                        return this.Link;
                    }
                }
            }
            // The setter writes the box as given; the bracket swap and URL fallback apply only
            // when reading.
            set { descriptionTextBox.Text = value; }
        }

        public bool LinkAdded
        {
            get { return linkAdded; }
        }
        #endregion

        #region Event Handlers
        private void parentForm_Activated(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// Restores the parent's caption and removes the Activated handler, whether or not Done was
        /// pressed.
        /// </summary>
        private void LinkForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            parentForm.Text = this.Text;
            parentForm.Activated -= new EventHandler(parentForm_Activated);
            parentForm.BringToFront();
        }

        private void menuDone_Click(object sender, EventArgs e)
        {
            // Set before Close so the flag is already true when the caller resumes after the
            // dialog closes.
            linkAdded = true;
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

        private void menuItemAll_Click(object sender, EventArgs e)
        {
            currentTextBox.SelectAll();
        }


        #endregion

        private void LinkForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the link-dialog section of the application's help page.
            Help.ShowHelp(this, @"\windows\Diarist2.htm#linkform");
        }

        private void contextMenu_Popup(object sender, EventArgs e)
        {
            contextPaste.Enabled = Clipboard.ContainsText();
        }
   }
}
