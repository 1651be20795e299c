/*
 * Shows the entries of Weblog.Current.Entries in a list and lets the user pick one to edit, remove
 * one, or clear them all. The list box is bound directly to that shared collection, so removals
 * change the weblog itself, and ResetDataSource rebinds the list to show them. Edit records the
 * selected entry and sets IsEditing before closing. Closing saves through BlogManager only when
 * something was removed, then returns the parent's caption and raises the parent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Services;
using System.Xml.Serialization;
using Syveren.Blogging;

namespace Syveren.Blogging
{
  public class SavedEntriesForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private MainForm parentForm;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.ListBox entryList;
        private System.Windows.Forms.MenuItem menuDone;
        private System.Windows.Forms.MenuItem menuMenu;
        private System.Windows.Forms.MenuItem menuItemEdit;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuClear;
        /// <summary>
        /// Assigned by both Edit and Delete, so after a delete it holds the removed entry.
        /// IsEditing tells the two cases apart.
        /// </summary>
        private BlogEntry selectedEntry;
        private bool entriesRemoved;
        private bool editing;
        /// <summary>
        /// Used only in SavedEntriesForm_Closing, to write the weblogs after removals.
        /// </summary>
        private BlogManager manager = BlogManager.Instance;
 
      public SavedEntriesForm(MainForm parentForm)
      {
          InitializeComponent();
          SetParent(parentForm);
          // Binding to the live collection means the list shows exactly what Weblog.Current holds
          // when the form opens.
          entryList.DataSource = Weblog.Current.Entries;

      }

      #region Public Properties
      public BlogEntry SelectedEntry
      {
          get { return selectedEntry; }
          set { selectedEntry = value; }
      }

      public bool EntriesRemoved
      {
          get { return entriesRemoved; }
          set { entriesRemoved = value; }
      }

      public bool IsEditing
      {
          get { return editing; }
          set { editing = value; }
      }
      #endregion

      #region Event Handlers

      private void menuItemEdit_Click(object sender, EventArgs e)
      {
          IsEditing = true;
          SelectEntry();
      }

      private void SelectEntry()
      {
          // The as cast yields null when nothing is selected, and the form closes either way.
          selectedEntry = this.entryList.SelectedItem as BlogEntry;
          Close();
      }

      private void SetParent(MainForm parentForm)
      {
          this.parentForm = parentForm;
          this.Text = parentForm.Text;
          parentForm.Text = String.Empty;
          parentForm.Activated += new EventHandler(parentForm_Activated);
      }

      private void menuItemDelete_Click(object sender, EventArgs e)
      {
         DeleteEntry();
      }

      private void DeleteEntry()
      {
          // Set before the removal, so Closing saves even when nothing was selected.
          entriesRemoved = true;
          selectedEntry = this.entryList.SelectedItem as BlogEntry;
          // Removes the entry from the weblog's shared collection, not just from this view.
          Weblog.Current.Entries.Remove(selectedEntry);
          ResetDataSource();
      }

      private void ResetDataSource()
      {
          // There is an issue when using a tabstrip with .NET 1.1 where the listbox is not properly cleared, such as this
          // http://www.vbdotnetforums.com/showthread.php?t=32240
          entryList.DataSource = null;
          entryList.Items.Clear();
          ((CurrencyManager)BindingContext[Weblog.Current.Entries]).Refresh();
          entryList.DataSource = Weblog.Current.Entries;
          entryList.Refresh();
      }


      private void menuClear_Click(object sender, EventArgs e)
      {
          ClearEntries();
      }

      private void ClearEntries()
      {
          // Clears the weblog's own entry list; once the form closes, this is persisted by the
          // save in SavedEntriesForm_Closing.
          Weblog.Current.Entries.Clear();
          ResetDataSource();
          entriesRemoved = true;
      }

      private void menuDone_Click(object sender, EventArgs e)
      {
          Close();
      }


      private void parentForm_Activated(object sender, EventArgs e)
      {
          this.BringToFront();
      }

      private void SavedEntriesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
        // Closing after only viewing or editing writes nothing. A delete or clear during this
        // session triggers one save here.
        if (EntriesRemoved)
        {
            manager.SaveWeblogs();
        }
        
        
        parentForm.Text = this.Text;
        parentForm.Activated -= new EventHandler(parentForm_Activated);
        parentForm.BringToFront();
      }
      #endregion

      private void SavedEntriesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
      {
          // Opens the saved-entries section of the application's help page.
          Help.ShowHelp(this, @"\windows\Diarist2.htm#saved");
      }
 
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
          this.menuDone = new System.Windows.Forms.MenuItem();
          this.menuMenu = new System.Windows.Forms.MenuItem();
          this.menuItemEdit = new System.Windows.Forms.MenuItem();
          this.menuItemDelete = new System.Windows.Forms.MenuItem();
          this.menuClear = new System.Windows.Forms.MenuItem();
          this.entryList = new System.Windows.Forms.ListBox();
          this.SuspendLayout();
          // 
          // mainMenu
          // 
          this.mainMenu.MenuItems.Add(this.menuDone);
          this.mainMenu.MenuItems.Add(this.menuMenu);
          // 
          // menuDone
          // 
          this.menuDone.Text = "完成";
          this.menuDone.Click += new System.EventHandler(this.menuDone_Click);
          // 
          // menuMenu
          // 
          this.menuMenu.MenuItems.Add(this.menuItemEdit);
          this.menuMenu.MenuItems.Add(this.menuItemDelete);
          this.menuMenu.MenuItems.Add(this.menuClear);
          this.menuMenu.Text = "菜单";
          // 
          // menuItemEdit
          // 
          this.menuItemEdit.Text = "编辑博客条目";
          this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
          // 
          // menuItemDelete
          // 
          this.menuItemDelete.Text = "从列表中删除";
          this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
          // 
          // menuClear
          // 
          this.menuClear.Text = "清除列表";
          this.menuClear.Click += new System.EventHandler(this.menuClear_Click);
          // 
          // entryList
          // 
          this.entryList.Dock = System.Windows.Forms.DockStyle.Fill;
          this.entryList.Location = new System.Drawing.Point(0, 0);
          this.entryList.Name = "entryList";
          this.entryList.Size = new System.Drawing.Size(240, 268);
          this.entryList.TabIndex = 0;
          // 
          // SavedEntriesForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
          this.AutoScroll = true;
          this.ClientSize = new System.Drawing.Size(240, 268);
          this.Controls.Add(this.entryList);
          this.Menu = this.mainMenu;
          this.MinimizeBox = false;
          this.Name = "SavedEntriesForm";
          this.Text = "已保存的项";
          this.Closing += new System.ComponentModel.CancelEventHandler(this.SavedEntriesForm_Closing);
          this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SavedEntriesForm_HelpRequested);
          this.ResumeLayout(false);
      }
      #endregion
   }
}
