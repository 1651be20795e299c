/*
 * Edits two things on the entry held in BlogEntry.Current: an optional published-time override and
 * a comma-separated tag list. The constructor fills the picker from the entry's publish date when
 * one is set, and fills the tag box with the tags joined by commas. The Closing handler writes
 * both back through UpdateEntry, so every way of closing saves the edits; there is no cancel path.
 * The checkbox enables the picker and also decides whether its value is written back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Syveren.Blogging
{
    public class PostPropertiesForm : System.Windows.Forms.Form
    {
        #region Private Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.MenuItem menuDone;

        private System.Windows.Forms.CheckBox useDateTimePicker;
        private MainForm parentForm;
        private Label labelTags;
        private TextBox tagBox;
        #endregion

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
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuDone = new System.Windows.Forms.MenuItem();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.useDateTimePicker = new System.Windows.Forms.CheckBox();
            this.labelTags = new System.Windows.Forms.Label();
            this.tagBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuDone);
            // 
            // menuDone
            // 
            this.menuDone.Text = "完成";
            this.menuDone.Click += new System.EventHandler(this.menuDone_Click);
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.Enabled = false;
            this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePicker.Location = new System.Drawing.Point(118, 3);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Size = new System.Drawing.Size(119, 22);
            this.dateTimePicker.TabIndex = 2;
            // 
            // useDateTimePicker
            // 
            this.useDateTimePicker.Location = new System.Drawing.Point(4, 4);
            this.useDateTimePicker.Name = "useDateTimePicker";
            this.useDateTimePicker.Size = new System.Drawing.Size(108, 20);
            this.useDateTimePicker.TabIndex = 1;
            this.useDateTimePicker.Text = "时间重写";
            this.useDateTimePicker.CheckStateChanged += new System.EventHandler(this.useDateTimePicker_CheckStateChanged);
            // 
            // labelTags
            // 
            this.labelTags.Location = new System.Drawing.Point(4, 28);
            this.labelTags.Name = "labelTags";
            this.labelTags.Size = new System.Drawing.Size(212, 20);
            this.labelTags.Text = "美丽标签 （以逗号分隔）";
            // 
            // tagBox
            // 
            this.tagBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.tagBox.Location = new System.Drawing.Point(3, 51);
            this.tagBox.Multiline = true;
            this.tagBox.Name = "tagBox";
            this.tagBox.Size = new System.Drawing.Size(234, 46);
            this.tagBox.TabIndex = 3;
            // 
            // PostPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tagBox);
            this.Controls.Add(this.labelTags);
            this.Controls.Add(this.useDateTimePicker);
            this.Controls.Add(this.dateTimePicker);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "PostPropertiesForm";
            this.Text = "文章属性";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PropertiesForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PostPropertiesForm_HelpRequested);
            this.ResumeLayout(false);
        }
        #endregion

        public PostPropertiesForm()
        {
            InitializeComponent();           
        }

        public PostPropertiesForm(MainForm parentForm) : this()
        {
            SetParent(parentForm);

            // DateTime.MinValue stands for "no date". In that case the picker keeps the value it
            // was created with.
            if (BlogEntry.Current.DatePublished != DateTime.MinValue)
            {
                dateTimePicker.Value = BlogEntry.Current.DatePublished;
            }

            // For example, tags ["news", "travel"] appear as "news,travel"; an empty list gives an
            // empty box.
            tagBox.Text = String.Join(",", BlogEntry.Current.Tags.ToArray());
            
            tagBox.Focus(); 
        }

        private void SetParent(MainForm parentForm)
        {
            this.parentForm = parentForm;
            this.Text = parentForm.Text;
            parentForm.Text = String.Empty;
            parentForm.Activated += new EventHandler(parentForm_Activated);
        }

        private void UpdateEntry()
        {
            if (BlogEntry.Current == null)
            {
                return;
            }

            // With the box unchecked, DatePublished keeps whatever value it already had.
            if (useDateTimePicker.Checked)
            {
                BlogEntry.Current.DatePublished = dateTimePicker.Value;
            }

            // The list is emptied first, so an empty tag box leaves the entry with no tags rather
            // than its old ones.
            BlogEntry.Current.Tags.Clear();

            if (!String.IsNullOrEmpty(tagBox.Text))
            {
                // This is the entry's own list, so the split, trim and removal below change the
                // entry directly.
                List<string> tags = BlogEntry.Current.Tags;
                tags.AddRange(tagBox.Text.Split(','));

                // Split keeps empty pieces, so " a, ,b" gives "a", "", "b" after trimming; the
                // empty ones are then dropped.
                for (int index = 0; index < tags.Count; index++)
                {
                    tags[index] = tags[index].Trim();
                }
                tags.RemoveAll(delegate(string tag) { return tag.Length == 0; });
            }
        }

        #region Event Handlers
        private void useDateTimePicker_CheckStateChanged(object sender, EventArgs e)
        {
            // The picker is usable only while the override is checked. It starts disabled because
            // InitializeComponent sets Enabled to false.
            dateTimePicker.Enabled = useDateTimePicker.Checked;
        }

        private void parentForm_Activated(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        private void PropertiesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UpdateEntry();

            // Guards the parameterless constructor path, which never calls SetParent.
            if (parentForm != null)
            {
                parentForm.Text = this.Text;
                parentForm.Activated -= new EventHandler(parentForm_Activated);
                parentForm.BringToFront();
            }
        }

        private void menuDone_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        private void PostPropertiesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the properties section of the application's help page.
            Help.ShowHelp(this, @"\windows\Diarist2.htm#properties");
        }
    }
}
