/*
 * Collects a category name in a small dialog. Cut, copy, paste and select-all are reachable from
 * the main menu and from the text box's context menu. Once a parent is attached, the dialog takes
 * over the parent's caption, leaves the parent's caption blank, and comes back to the front
 * whenever the parent is activated. Closing hands the caption back, detaches that handler and
 * raises the parent. The caller reads Category after the form has closed.
 */
using System;
using System.Windows.Forms;
using System.Web.Services;
using System.Xml.Serialization;

namespace Syveren.Blogging
{
    public class CategoryForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label categoryLabel;
        private System.Windows.Forms.MenuItem menuItemDone;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.TextBox categoryTextBox;

        /// <summary>
        /// Set only by SetParent. CategoryForm_Closing dereferences it, so a form built with the
        /// parameterless constructor needs SetParent before it is closed.
        /// </summary>
        private MainForm parentForm;
        private MenuItem menuEdit;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemCut;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem contextPaste;
        private MenuItem contextCopy;
        private MenuItem contextCut;
        private MenuItem menuItem1;
        private MenuItem menuItemAll;

        protected override void Dispose( bool disposing )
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
            this.menuItemDone = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemAll = new System.Windows.Forms.MenuItem();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.categoryTextBox = new System.Windows.Forms.TextBox();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextCut = new System.Windows.Forms.MenuItem();
            this.contextCopy = new System.Windows.Forms.MenuItem();
            this.contextPaste = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemDone);
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemDone
            // 
            this.menuItemDone.Text = "完成";
            this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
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
            // categoryLabel
            // 
            this.categoryLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.categoryLabel.Location = new System.Drawing.Point(0, 0);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(240, 20);
            this.categoryLabel.Text = "类别";
            // 
            // categoryTextBox
            // 
            this.categoryTextBox.ContextMenu = this.contextMenu;
            this.categoryTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.categoryTextBox.Location = new System.Drawing.Point(0, 20);
            this.categoryTextBox.Name = "categoryTextBox";
            this.categoryTextBox.Size = new System.Drawing.Size(240, 21);
            this.categoryTextBox.TabIndex = 1;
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
            // CategoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.categoryTextBox);
            this.Controls.Add(this.categoryLabel);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "CategoryForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CategoryForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion

        public CategoryForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the text box and menus exist
        /// before SetParent and Focus touch them.
        /// </summary>
        public CategoryForm(MainForm parentForm) : this()
        {
            SetParent(parentForm);
            categoryTextBox.Focus();
        }

        /// <summary>
        /// Moves the parent's caption onto this form so only one titled window shows.
        /// CategoryForm_Closing undoes each of these three steps.
        /// </summary>
        public void SetParent(MainForm parentForm)
        {
            this.parentForm = parentForm;
            this.Text = parentForm.Text;
            parentForm.Text = String.Empty;
            parentForm.Activated += new EventHandler(parentForm_Activated);
        }

        private void CopyText()
        {
            // Copies only the selection; with nothing selected, the clipboard receives an empty
            // string.
            Clipboard.SetDataObject(categoryTextBox.SelectedText);
        }

        private void CutText()
        {
            CopyText();
            // Assigning an empty string to SelectedText deletes the selected characters and leaves
            // the caret where they were.
            categoryTextBox.SelectedText = String.Empty;
            // Only the main-menu Paste item is enabled here. The context-menu Paste item is
            // refreshed separately each time that menu pops up.
            menuItemPaste.Enabled = true;
        }

        private void PasteText()
        {
            // A clipboard without text leaves the box untouched. Otherwise the text replaces the
            // selection, or is inserted at the caret when nothing is selected.
            if (Clipboard.ContainsText())
            {
                this.categoryTextBox.SelectedText = (String)Clipboard.GetDataObject().GetData(typeof(String));
            }
        }

        #region Public Properties
        /// <summary>
        /// Returns whatever the box holds, whether Done or Cancel closed the form. It may be empty.
        /// Done closes the form with DialogResult.OK, Cancel with DialogResult.Cancel.
        /// </summary>
        public string Category
        {
            get { return this.categoryTextBox.Text; }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Keeps this dialog above the parent whenever the parent is reactivated while the dialog
        /// is open.
        /// </summary>
        private void parentForm_Activated(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// Runs however the form closes, Done or Cancel. Removing a new delegate works because
        /// delegates with the same target and method compare equal to the one added in SetParent.
        /// </summary>
        private void CategoryForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            parentForm.Text = this.Text;
            parentForm.Activated -= new EventHandler(parentForm_Activated);
            parentForm.BringToFront();
        }

        private void menuItemDone_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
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

        private void menuItemAll_Click(object sender, EventArgs e)
        {
            categoryTextBox.SelectAll();
        }
      #endregion

        /// <summary>
        /// Recomputed on every popup, so the item reflects clipboard changes made by other programs
        /// since the form opened.
        /// </summary>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            contextPaste.Enabled = Clipboard.ContainsText();
        }
   }
}
