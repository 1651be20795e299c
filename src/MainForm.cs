/*
 * Runs the main editing window of a mobile blogging client. The user picks a weblog from a combo
 * box bound to the manager's weblog list, types a title and body bound to the current entry, and
 * sends it through the current blog client. State is shared through the static `Weblog.Current`,
 * `BlogEntry.Current` and `BlogClient.Current`. `SelectWeblog` and `NewEntry` set these, and every
 * handler reads them. Menu items are mostly enabled or disabled in the Popup handlers just before
 * a menu opens. Edits set `isDirty`, which makes closing the form save the settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;

namespace Syveren.Blogging
{
	public class MainForm : Form
	{
		/// <summary>
		/// The title or body box that last received focus, or null once the weblog combo has focus;
		/// the cut, copy, paste and select-all commands act on it.
		/// </summary>
		private TextBox currentTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private MainMenu mainMenu;
		private MenuItem menuPost;
		private MenuItem menuMenu;
		private MenuItem menuFile;
		private MenuItem menuEdit;
		private MenuItem menuWeblog;
		private MenuItem menuAbout;
		private MenuItem menuItemNew;
		private MenuItem menuItemCategories;
		private MenuItem menuItemSaveConfig;
		private MenuItem menuItemAddBlog;
		private MenuItem menuItemDotText;
		private MenuItem menuItemCs;
		private MenuItem menuItemDasBlog;
		private MenuItem menuItemSpaces;
		private MenuItem menuItemBlogX;
		private MenuItem menuItemGenericMetaWeblog;
		private BindingSource blogManagerBindingSource;
		private MenuItem menuItemEditSelectedSettings;
		private MenuItem menuItemDeleteSelectedSettings;
		private BindingSource blogEntryBindingSource;
		private MenuItem menuItem1;
		private MenuItem menuItemProperties;
		private MenuItem menuItemCopy;
		private MenuItem menuItemCut;
		private MenuItem menuItemPaste;
		private MenuItem menuItem2;
		private MenuItem menuEntries;
		private MenuItem menuItem3;
		private MenuItem menuInsertlink;
		private MenuItem menuInsertImageLink;
		private MenuItem menuInsertParagraph;
		private MenuItem menuItem4;
		private MenuItem menuItemBold;
		private MenuItem menuItemItalic;
		private MenuItem menuItemUnderline;
		/// <summary>
		/// Soft input panel, watched through `EnabledChanged` so `CheckSip` can shrink the main
		/// panel while the panel is open.
		/// </summary>
		private InputPanel inputPanel;
		private MenuItem menuItemExit;
		private MenuItem menuItemSaveEntry;
		private ContextMenu contextMenu;
		private MenuItem contextPaste;
		/// <summary>
		/// One-shot timer: `ShowSuccess` starts it and `timer_Tick` stops it again, so the success
		/// label shows once for the 2500 ms interval set in `InitializeComponent`.
		/// </summary>
		private Timer timer;
		/// <summary>
		/// Set by any change to entries, categories, weblogs or options, and cleared only by
		/// `SaveSettings`; `MainForm_Closing` saves when it is set.
		/// </summary>
		private bool isDirty;
		private MenuItem viewSep;
		private MenuItem menuItemViewBlog;
		private MenuItem menuItem5;
		private MenuItem menuItemPing;
		private MenuItem menuExitSep;
		private MenuItem contextCopy;
		private MenuItem contextCut;
		private MenuItem menuItemAll;
		private MenuItem menuItem7;
		private MenuItem menuItem6;
		private MenuItem contextBold;
		private MenuItem contextItalic;
		private MenuItem contextUnderline;
		private MenuItem menuItem8;
		private MenuItem contextParagraph;
		private Panel panelMain;
		private TextBox bodyTextBox;
		private ComboBox comboBlog;
		private TextBox titleTextBox;
		private Panel panelTop;
		private Label successLabel;
		private Label labelTitle;
		/// <summary>
		/// The shared manager instance, which owns the weblog list and the saved configuration that
		/// this form reads and writes.
		/// </summary>
		private BlogManager manager;
		private MenuItem menuInsertImage;
		private OpenFileDialog openImageFileDialog;
		private MenuItem menuConfirmPublish;
		private MenuItem menuItem9;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}
			// Registering the input panel in the container makes `Dispose` release it together
			// with the designer components.
			components.Add(inputPanel);

			manager = BlogManager.Instance;

			// Binds the combo box to the manager's live weblog list; after adds, edits or deletes
			// the code refreshes the currency manager so the combo box shows the change.
			this.blogManagerBindingSource.DataSource = manager.Weblogs;
			this.blogEntryBindingSource.CurrentChanged += new EventHandler(blogEntryBindingSource_CurrentChanged);
			// Gives the combo box the form's binding context, so it and the binding source share
			// one currency manager.
			this.comboBlog.BindingContext = this.BindingContext;
			Setup();
		}

		/// <summary>
		/// Runs when the bound entry changes and updates the post button to match. The button reads
		/// as update only for an entry that has a server Id on a client that can edit its last
		/// post, and as publish otherwise. The post, save and properties items are enabled only
		/// when a client exists.
		/// </summary>
		private void blogEntryBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(BlogEntry.Current.Id)
				&& BlogClient.Current.CanEditLastPost)
			{
				this.menuPost.Text = "更新";
			}
			else
			{
				this.menuPost.Text = "发布";
			}
			if (BlogClient.Current == null)
			{
				this.menuPost.Enabled = false;
				this.menuItemSaveEntry.Enabled = this.menuItemProperties.Enabled = false;
			}
			else
			{
				this.menuPost.Enabled = true;
				this.menuItemSaveEntry.Enabled = this.menuItemProperties.Enabled = true;
			}
		}

		private void inputPanel_EnabledChanged(object sender, EventArgs e)
		{
			CheckSip();
		}

		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			// `KeyPreview` is set on the form, so Ctrl+Q closes the window even while a text box
			// has focus.
			if (e.KeyCode == Keys.Q && e.Control)
			{
				Quit();
			}
		}

		private void menuItemCs_Click(object sender, EventArgs e)
		{
			AddBlog(BlogTool.CommunityServer);
		}

		private void menuItemSpaces_Click(object sender, EventArgs e)
		{
			AddBlog(BlogTool.SpacesMetaWeblog);
		}

		private void menuItemDasBlog_Click(object sender, EventArgs e)
		{
			AddBlog(BlogTool.DasBlog);
		}

		private void menuItemDotText_Click(object sender, EventArgs e)
		{
			AddBlog(BlogTool.DotText);
		}

		private void menuItemBlogX_Click(object sender, EventArgs e)
		{
			AddBlog(BlogTool.BlogX);
		}

		private void menuItemGenericMetaWeblog_Click(object sender, EventArgs e)
		{
			AddBlog(BlogTool.GenericMetaWeblog);
		}

		/// <summary>
		/// Index -1 means no weblog is chosen, so new-entry and post are turned off. Otherwise the
		/// weblog is selected under a wait cursor, because selecting it builds a client and may
		/// fetch categories over the network.
		/// </summary>
		private void comboBlog_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBlog.SelectedIndex > -1)
			{
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					SelectWeblog(comboBlog.SelectedItem as Weblog);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
			else
			{
				menuItemNew.Enabled = false;
				menuPost.Enabled = false;
			}
		}

		private void menuItemSaveConfig_Click(object sender, EventArgs e)
		{
			SaveSettings();
		}

		/// <summary>
		/// Persists the manager's settings. Before saving, it puts a current entry with a non-empty
		/// body into the current weblog's entry list, unless the list already holds it. `isDirty`
		/// is reset only after the save returns; if the save throws, the flag stays set and closing
		/// will try again.
		/// </summary>
		private void SaveSettings()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The `Contains` check keeps repeated saves of the same entry from adding it to
				// the list twice.
				if (BlogEntry.Current != null
					&& !string.IsNullOrEmpty(bodyTextBox.Text)
					&& !Weblog.Current.Entries.Contains(BlogEntry.Current))
				{
					Weblog.Current.Entries.Add(BlogEntry.Current);
				}
				this.manager.SaveSettings();
				this.isDirty = false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void MainForm_Closing(object sender, CancelEventArgs e)
		{
			if (this.isDirty)
			{
				SaveSettings();
			}
		}

		private void buttonPost_Click(object sender, EventArgs e)
		{
			SendPost();
		}

		private void Quit()
		{
			this.Close();
		}

		/// <summary>
		/// Wires up focus tracking and restores the last session. The saved weblog is found by its
		/// unique id and the confirm-publish option defaults to off when unset; with no saved match
		/// the first weblog is used. The combo's change handler is attached only at the end, so
		/// setting `SelectedItem` here does not run `SelectWeblog` a second time.
		/// </summary>
		private void Setup()
		{
			this.contextPaste.Enabled = this.menuItemPaste.Enabled = Clipboard.ContainsText();
			this.bodyTextBox.GotFocus += delegate { this.currentTextBox = this.bodyTextBox; };
			this.titleTextBox.GotFocus += delegate { this.currentTextBox = this.titleTextBox; };
			this.comboBlog.GotFocus += delegate { this.currentTextBox = null; };
			this.titleTextBox.Focus();

			this.menuItemPaste.Enabled = Clipboard.ContainsText();
			if (this.manager.Weblogs.Count > 0)
			{
				if (manager.SavedConfig != null)
				{
					if (manager.SavedConfig.SelectedWeblogUniqueId != Guid.Empty)
					{
						// `Find` returns null when no weblog carries the saved id, which sends
						// control to the first-weblog branch below.
						Weblog.Current = manager.Weblogs.Find(weblog => weblog.UniqueId == this.manager.SavedConfig.SelectedWeblogUniqueId);
					}
					this.menuConfirmPublish.Checked = (this.manager.SavedConfig.ConfirmPublish.HasValue ? this.manager.SavedConfig.ConfirmPublish.Value : false);
				}

				if (Weblog.Current != null)
				{
					this.comboBlog.SelectedItem = Weblog.Current;
					this.manager.CurrentBlogTool = Weblog.Current.BlogTool;
					SelectWeblog(Weblog.Current);
				}
				else
				{
					SelectWeblog(manager.Weblogs[0]);
				}
			}
			this.comboBlog.SelectedIndexChanged += new EventHandler(comboBlog_SelectedIndexChanged);
		}

		/// <summary>
		/// Sizes the main panel to the client area. With the input panel open, its height is taken
		/// off: client height 268 and panel height 80 give 188. With it closed, half the title box
		/// height is taken off: 268 - 21/2 = 258.
		/// </summary>
		private void CheckSip()
		{
			this.panelMain.Left = this.ClientRectangle.Left;
			this.panelMain.Width = this.ClientRectangle.Width;
			if (this.inputPanel.Enabled)
			{
				this.panelMain.Height = this.ClientRectangle.Height - this.inputPanel.Bounds.Height;
			}
			else
			{
				this.panelMain.Height = this.ClientRectangle.Height - (this.titleTextBox.Bounds.Height/2);
			}
		}

		/// <summary>
		/// Opens the configuration dialog for a new weblog of the given tool. The combo's change
		/// handler is detached while the dialog runs and the list refreshes, so refresh-driven
		/// index changes do not select weblogs. Afterwards, if `Weblog.Current` is in the list it
		/// is selected once explicitly, and the handler is attached again.
		/// </summary>
		private void AddBlog(BlogTool blogTool)
		{
			this.manager.CurrentBlogTool = blogTool;
			this.comboBlog.SelectedIndexChanged -= new EventHandler(comboBlog_SelectedIndexChanged);
			using (ConfigurationForm form = new ConfigurationForm(this))
			{
				form.ShowDialog();
			}
			this.blogManagerBindingSource.CurrencyManager.Refresh();
			 // select the newly completed blog from the list
			int index = Weblog.Current == null ? -1 : this.comboBlog.Items.IndexOf(Weblog.Current);
			// An index of -1 covers both a null current weblog and one not found in the combo, for
			// example when the dialog was cancelled; then the selection is left as it was.
			if (index > -1)
			{
				this.comboBlog.SelectedIndex = index;
				SelectWeblog(Weblog.Current);
			}
			this.comboBlog.SelectedIndexChanged += new EventHandler(comboBlog_SelectedIndexChanged);
			this.isDirty = true;
		}

		/// <summary>
		/// Makes the weblog current and builds a new client for it from its tool, user name,
		/// password and URL. It then sets the menus from what the client supports and starts a
		/// fresh entry. Clients that can list categories fill a checkable submenu. BlogX weblogs
		/// get a dialog for one category instead, and every other weblog gets no category menu.
		/// </summary>
		private void SelectWeblog(Weblog blog)
		{
			if (blog != null)
			{
				this.menuItemNew.Enabled = true;
				Weblog.Current = blog;
				this.manager.CurrentBlogTool = blog.BlogTool;
				BlogClient.Current = BlogClientFactory.CreateBlogClient(blog.BlogTool, blog.UserName, blog.Password, blog.Url);
				this.menuItemEditSelectedSettings.Enabled = this.menuItemDeleteSelectedSettings.Enabled = true;
				this.menuPost.Enabled = true;
				this.menuEntries.Enabled = Weblog.Current.Entries.Count > 0;
				this.menuItemViewBlog.Enabled = !string.IsNullOrEmpty(Weblog.Current.BlogUrl);
				this.menuItemPing.Enabled = !string.IsNullOrEmpty(blog.BlogUrl);

				if (BlogClient.Current.CanRetrieveCategories)
				{
					this.menuItemCategories.Text = "类别";
					// Detaches the dialog handler a previous BlogX selection may have attached, so
					// a submenu item click does not also open the dialog.
					this.menuItemCategories.Click -= new EventHandler(menuItemCategories_Click);
					LoadCategories();
				}
				else if (this.manager.CurrentBlogTool == BlogTool.BlogX)
				{
					this.menuItemCategories.MenuItems.Clear();
					this.menuItemCategories.Enabled = true;
					this.menuItemCategories.Text = "类别";
					// Removed first, so that selecting a BlogX weblog again adds no second handler.
					this.menuItemCategories.Click -= new EventHandler(menuItemCategories_Click);
					this.menuItemCategories.Click += new EventHandler(menuItemCategories_Click);
				}
				else
				{
					this.menuItemCategories.Enabled = false;
				}
				// Every weblog switch discards the unsaved text in the editor and starts a blank
				// entry.
				NewEntry();
				this.menuItemProperties.Enabled = true;
			}
			else
			{
				this.menuEntries.Enabled = false;
				this.menuItemProperties.Enabled = false;
				this.menuItemCategories.Enabled = false;
				this.menuPost.Enabled = true;
			}
		}

		/// <summary>
		/// Rebuilds the category submenu from the server. The menu is disabled and cleared first,
		/// so it stays disabled when the server returns no categories. When the call throws or
		/// reports failure, a single retry item is added whose click runs this method again.
		/// </summary>
		private void LoadCategories()
		{
			this.menuItemCategories.Enabled = false;
			this.menuItemCategories.MenuItems.Clear();

			if (BlogClient.Current != null && BlogClient.Current.CanRetrieveCategories)
			{
				try
				{
					BlogResult result = BlogClient.Current.GetCategories(Weblog.Current.Id);
					// An empty category list with a non-failed status leaves the menu disabled and
					// empty.
					if (result.Categories != null && result.Categories.Length > 0)
					{
						foreach (string category in result.Categories)
						{
							MenuItem item = new MenuItem();
							item.Text = category;
							item.Click += new EventHandler(CategoryItemClick);
							menuItemCategories.MenuItems.Add(item);
						}
						this.menuItemCategories.Enabled = true;
					}
					else if (result.Status == OperationStatus.Failed)
					{
						MenuItem item = new MenuItem();
						item.Text = "< 加载类别 >";
						item.Click += new EventHandler(LoadCategories);
						menuItemCategories.MenuItems.Add(item);
						this.menuItemCategories.Enabled = true;
					}
				}
				catch
				{
					MenuItem item = new MenuItem();
					item.Text = "< 加载类别 >";
					item.Click += new EventHandler(LoadCategories);
					menuItemCategories.MenuItems.Add(item);
					this.menuItemCategories.Enabled = true;
				}
			}
			else
			{
				menuItemCategories.Enabled = false;
			}
		}

		private void LoadCategories(object sender, EventArgs e)
		{
			LoadCategories();
		}

		/// <summary>
		/// Checks exactly those submenu items whose text is in the current entry's category list;
		/// it is used when a saved entry is loaded for editing.
		/// </summary>
		private void SetSelectedCategories()
		{
			foreach (MenuItem item in menuItemCategories.MenuItems)
			{
				item.Checked = BlogEntry.Current.Categories.Contains(item.Text);
			}
		}

		/// <summary>
		/// Flips the clicked category's check mark and mirrors it in the current entry's
		/// categories. The `Contains` test keeps a category from being added twice.
		/// </summary>
		private void CategoryItemClick(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			item.Checked = !item.Checked;
			if (BlogEntry.Current != null)
			{
				if (!item.Checked)
				{
					BlogEntry.Current.Categories.Remove(item.Text);
				}
				else if (!BlogEntry.Current.Categories.Contains(item.Text))
				{
					BlogEntry.Current.Categories.Add(item.Text);
				}
				this.isDirty = true;
			}
		}

		/// <summary>
		/// For BlogX weblogs, replaces all of the entry's categories with the one chosen in the
		/// dialog.
		/// </summary>
		private void menuItemCategories_Click(object sender, EventArgs e)
		{
			using (CategoryForm form = new CategoryForm(this))
			{
				// Only Done takes the category; Cancel keeps the entry's categories as they were.
				if (form.ShowDialog() == DialogResult.OK && BlogEntry.Current != null)
				{
					BlogEntry.Current.Categories.Clear();
					BlogEntry.Current.Categories.Add(form.Category);
					this.isDirty = true;
				}
			}
		}

		/// <summary>
		/// Publishes the form's text as the current entry. An entry with no Id is created on the
		/// weblog, and the returned post Id is stored. On success, the entry joins the weblog's
		/// list and the entries menu is updated. An entry that has an Id is sent as an edit. Failed
		/// results show the server's error, and exceptions show a connection message.
		/// </summary>
		private void SendPost()
		{
			// The confirm prompt comes before the empty-field check, so a user who confirms can
			// still be stopped for a missing title or body.
			if (menuConfirmPublish.Checked)
			{
				DialogResult result = MessageBox.Show("现在发布？", "发布文章", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result != DialogResult.Yes)
				{
					return;
				}
			}
			if (BlogClient.Current != null)
			{
				if (string.IsNullOrEmpty(titleTextBox.Text) || string.IsNullOrEmpty(bodyTextBox.Text))
				{
					MessageBox.Show("所需的标题和文本", "BLANK POST", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return;
				}

				Cursor.Current = Cursors.WaitCursor;
				try
				{
					// The text boxes are copied into the entry explicitly, so the entry holds the
					// visible text whatever state the data binding is in.
					BlogResult result = null;
					// update the current entry from the form input
					BlogEntry.Current.Content = bodyTextBox.Text;
					BlogEntry.Current.Title = titleTextBox.Text;
					if (string.IsNullOrEmpty(BlogEntry.Current.Id)) // new post
					{
						// create a new blog post and get response (including post id)
						result = BlogEntry.Current.Publish(Weblog.Current.Id, BlogClient.Current);
						// The Id is stored even when the result is not successful.
						BlogEntry.Current.Id = result.PostId;
						if (result.Status == OperationStatus.Success && !Weblog.Current.Entries.Contains(BlogEntry.Current))
						{
							Weblog.Current.Entries.Add(BlogEntry.Current);
						}
					}
					else // edit existing
					{
						// edit the existing blog post and get response
						result = BlogEntry.Current.Publish(BlogClient.Current);
					}

					// handle blog response
					if (result.Status == OperationStatus.Success)
					{
						// With edit support the entry stays open and later posts update it.
						// Without it, a blank entry replaces it so the next post creates a new
						// one.
						this.isDirty = true;
						this.menuEntries.Enabled = Weblog.Current.Entries.Count > 0;
						if (BlogClient.Current.CanEditLastPost)
						{
							menuPost.Text = "更新";
							bodyTextBox.Focus();
						}
						else
						{
							NewEntry();
						}
						ShowSuccess();
					}
					else if (result.Status == OperationStatus.Failed)
					{
						MessageBox.Show(result.Error, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						bodyTextBox.Focus();
					}
				}
				catch
				{
					MessageBox.Show("连接到您的博客站点发生问题。 \r\n 请检查您是否已连接到互联网", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					bodyTextBox.Focus();
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Copies every checked category into the current entry, so checked categories carry over
		/// from one new entry to the next.
		/// </summary>
		private void SetCurrentEntryCategories()
		{
			foreach (MenuItem item in menuItemCategories.MenuItems)
			{
				if (item.Checked)
				{
					BlogEntry.Current.Categories.Add(item.Text);
				}
			}
		}

		/// <summary>
		/// Creates a blank entry, binds it and tags it with the current weblog's unique id, so
		/// `Weblog.Current` must not be null here. The caption is reset to publish because a new
		/// entry has no server Id yet.
		/// </summary>
		private void NewEntry()
		{
			BlogEntry.Current = new BlogEntry();
			this.blogEntryBindingSource.DataSource = BlogEntry.Current;
			BlogEntry.Current.WeblogUniqueId = Weblog.Current.UniqueId;
			SetCurrentEntryCategories();
			titleTextBox.Text = string.Empty;
			bodyTextBox.Text = string.Empty;
			menuPost.Text = "发布";

			titleTextBox.Focus();
		}

		/// <summary>
		/// Asks for a hyperlink, using the selected body text as its description. The link is
		/// stored in the entry's `Links` under the id "[description]", and that id replaces the
		/// selection. For example, selecting "home" yields "[home]". Only a link longer than seven
		/// characters is added.
		/// </summary>
		private void InsertLink()
		{
			using (LinkForm linkForm = new LinkForm(this, LinkType.Hyperlink))
			{
				linkForm.Description = bodyTextBox.SelectedText;
				linkForm.ShowDialog();
				if (linkForm.LinkAdded && linkForm.Link != null && linkForm.Link.Length > 7)
				{
					string linkId = String.Format("[{0}]", linkForm.Description);
					BlogEntry.Current.Links.Add(new Link(linkId, linkForm.Link, LinkType.Hyperlink));
					bodyTextBox.SelectedText = linkId;
				}
			}
		}

		/// <summary>
		/// Adds an image link through the same dialog and length rule. Here the bracketed id is
		/// built from the URL, so "[url]" is stored with the description as its name. The id is
		/// inserted at the caret, and the whole `Text` is reassigned.
		/// </summary>
		private void InsertImage()
		{
			using (LinkForm imageForm = new LinkForm(this, LinkType.Image))
			{
				imageForm.ShowDialog();
				if (imageForm.LinkAdded && imageForm.Link != null && imageForm.Link.Length > 7)
				{
					string linkId = String.Format("[{0}]", imageForm.Link);
					BlogEntry.Current.Links.Add(new Link(imageForm.Description, linkId, LinkType.Image));
					bodyTextBox.Text = bodyTextBox.Text.Insert(bodyTextBox.SelectionStart, linkId);
				}
			}
		}

		private void menuPost_Click(object sender, EventArgs e)
		{
			SendPost();
		}

		private void menuItemProperties_Click(object sender, EventArgs e)
		{
			ShowPostPropertiesDialog();
		}

		private void ShowPostPropertiesDialog()
		{
			using (PostPropertiesForm propertiesForm = new PostPropertiesForm(this))
			{
				propertiesForm.ShowDialog();
				this.isDirty = true;
			}
		}

		private void menuItemNew_Click(object sender, EventArgs e)
		{
			NewEntry();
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

		/// <summary>
		/// Requires `currentTextBox` to be non-null. The Edit menu enables copy, cut and select-all
		/// only while the title or body box has focus. Paste is enabled right away, since the
		/// clipboard now holds text.
		/// </summary>
		private void CopyText()
		{
			this.contextPaste.Enabled = this.menuItemPaste.Enabled = true;
			Clipboard.SetDataObject(this.currentTextBox.SelectedText);
			this.menuItemPaste.Enabled = true;
		}

		/// <summary>
		/// Cutting is a copy followed by clearing the selection, so the clipboard is written before
		/// the text is removed.
		/// </summary>
		private void CutText()
		{
			CopyText();
			this.currentTextBox.SelectedText = string.Empty;
			this.menuItemPaste.Enabled = true;
		}

		/// <summary>
		/// Replaces the selection in the focused box with the clipboard text, and does nothing when
		/// the clipboard holds no text.
		/// </summary>
		private void PasteText()
		{
			if (Clipboard.ContainsText())
			{
				this.currentTextBox.SelectedText = (string)Clipboard.GetDataObject().GetData(typeof(String));
			}
		}

		/// <summary>
		/// Wraps the body selection as "[p]text[/p]", or inserts "[p/]" when nothing is selected. A
		/// line break that directly follows either closing tag is then removed from the whole body.
		/// For example, "[/p]\r\nNext" becomes "[/p]Next".
		/// </summary>
		private void MakeParagraph()
		{
			string selectedText = bodyTextBox.SelectedText;
			if (selectedText.Length > 0)
			{
				bodyTextBox.SelectedText = "[p]" + selectedText + "[/p]";
			}
			else
			{
				bodyTextBox.SelectedText = "[p/]";
			}
			bodyTextBox.Text = bodyTextBox.Text.Replace("[/p]\r\n", "[/p]").Replace("[p/]\r\n", "[p/]");
		}

		/// <summary>
		/// Wraps the selection in a one-letter tag pair, such as "[b]" and "[/b]", or unwraps it
		/// when it already starts and ends with the pair. The three-character opening tag plus
		/// four-character closing tag give the 3 and 7 in `Substring`. For example, "[b]hi[/b]" (9
		/// characters) becomes `Substring(3, 2)` = "hi". A selection that starts with the tag but
		/// does not end with it is left unchanged.
		/// </summary>
		private void ToggleStyle(char style)
		{
			string styleStart = "[" + style + "]";
			string styleEnd = "[/" + style + "]";
			if (bodyTextBox.SelectedText.StartsWith(styleStart))
			{
				if (bodyTextBox.SelectedText.EndsWith(styleEnd))
				{
					bodyTextBox.SelectedText = bodyTextBox.SelectedText.Substring(3, bodyTextBox.SelectedText.Length-7);
				}
			}
			else
			{
				bodyTextBox.SelectedText = styleStart + bodyTextBox.SelectedText + styleEnd;
			}
		}

		private void menuEntries_Click(object sender, EventArgs e)
		{
			ReviewSavedEntries();
		}

		/// <summary>
		/// Shows the saved entries. When one is picked for editing, it becomes the bound current
		/// entry and the category checks and post caption are set to match. When entries were
		/// removed and the current one is gone, a fresh entry replaces it.
		/// </summary>
		private void ReviewSavedEntries()
		{
			using (SavedEntriesForm savedEntriesForm = new SavedEntriesForm(this))
			{
				savedEntriesForm.ShowDialog();
				if (savedEntriesForm.SelectedEntry != null)
				{
					if (savedEntriesForm.IsEditing)
					{
						BlogEntry.Current = savedEntriesForm.SelectedEntry;
						this.SetSelectedCategories();
						// Bare "\n" line breaks are turned into "\r\n" only when the content has
						// no "\r\n" yet, because a Windows multiline text box shows line breaks
						// only for the "\r\n" pair.
						if (BlogEntry.Current != null
							&& !string.IsNullOrEmpty(BlogEntry.Current.Content)
							&& BlogEntry.Current.Content.IndexOf("\r\n") <= -1
							&& BlogEntry.Current.Content.IndexOf("\n") > -1)
						{
							BlogEntry.Current.Content = BlogEntry.Current.Content.Replace("\n", "\r\n");
						}
						this.blogEntryBindingSource.DataSource = BlogEntry.Current;
						if (!string.IsNullOrEmpty(BlogEntry.Current.Id) && BlogClient.Current.CanEditLastPost)
						{
							this.menuPost.Text = "更新";
						}
						bodyTextBox.Focus();
					}
					else if (savedEntriesForm.EntriesRemoved && !Weblog.Current.Entries.Contains(BlogEntry.Current))
					{
						NewEntry();
					}
					this.isDirty = true;
				}
			}
		}
		
		private void menuInsertlink_Click(object sender, EventArgs e)
		{
			InsertLink();
		}

		private void menuInsertImageLink_Click(object sender, EventArgs e)
		{
			InsertImage();
		}

		private void menuInsertParagraph_Click(object sender, EventArgs e)
		{
			MakeParagraph();
		}

		private void menuItemBold_Click(object sender, EventArgs e)
		{
			ToggleStyle('b');
		}

		private void menuItemItalic_Click(object sender, EventArgs e)
		{
			ToggleStyle('i');
		}

		private void menuItemUnderline_Click(object sender, EventArgs e)
		{
			ToggleStyle('u');
		}

		private void menuItemEditSelectedSettings_Click(object sender, EventArgs e)
		{
			EditSelectedBlogSettings();
		}

		/// <summary>
		/// Edits the current weblog's settings in the configuration dialog; it runs only while the
		/// combo has a selection. The list is refreshed so a changed display name shows.
		/// </summary>
		private void EditSelectedBlogSettings()
		{
			if (comboBlog.SelectedIndex > -1)
			{
				using (ConfigurationForm form = new ConfigurationForm(this, Weblog.Current))
				{
					form.ShowDialog();
				}
				this.blogManagerBindingSource.CurrencyManager.Refresh();
				this.isDirty = true;
			}
		}

		private void menuItemDeleteSelectedSettings_Click(object sender, EventArgs e)
		{
			DeleteSelectedBlog();
		}

		/// <summary>
		/// After the user confirms, removes the current weblog and clears the current entry. The
		/// first remaining weblog becomes current, or none when the list is empty. Settings are
		/// saved right away, so the deletion persists even if the form is later closed without
		/// saving.
		/// </summary>
		private void DeleteSelectedBlog()
		{
			DialogResult result = MessageBox.Show("删除 " + Weblog.Current.DisplayName + "?", "删除所选的网络日志", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
			{
				manager.Weblogs.Remove(Weblog.Current);
				BlogEntry.Current = null;
				if (manager.Weblogs.Count > 0)
				{
					Weblog.Current = manager.Weblogs[0];
				}
				else
				{
					Weblog.Current = null;
				}
				this.blogManagerBindingSource.CurrencyManager.Refresh();
				manager.SaveSettings();
			}
			this.isDirty = true;
		}

		private void menuItemExit_Click(object sender, EventArgs e)
		{
			Quit();
		}

		private void menuItemSaveEntry_Click(object sender, EventArgs e)
		{
			SaveEntry();
		}

		private void SaveEntry()
		{
			if (BlogEntry.Current == null)
			{
				return;
			}
			BlogEntry.Current.Content = bodyTextBox.Text;
			BlogEntry.Current.Title = titleTextBox.Text;
			if (BlogEntry.Current != null && !Weblog.Current.Entries.Contains(BlogEntry.Current))
			{
				Weblog.Current.Entries.Add(BlogEntry.Current);
				this.menuEntries.Enabled = true;
			}
		}

		/// <summary>
		/// The save-entry item is enabled while either the title or the body has text. Only then is
		/// the form marked dirty, so clearing both boxes does not set the flag.
		/// </summary>
		private void titleTextBox_TextChanged(object sender, EventArgs e)
		{
			this.menuItemSaveEntry.Enabled = !string.IsNullOrEmpty(titleTextBox.Text) || !string.IsNullOrEmpty(bodyTextBox.Text);
			if (this.menuItemSaveEntry.Enabled)
			{
				this.isDirty = true;
			}
		}

		private void bodyTextBox_TextChanged(object sender, EventArgs e)
		{
			this.menuItemSaveEntry.Enabled = !string.IsNullOrEmpty(titleTextBox.Text) || !string.IsNullOrEmpty(bodyTextBox.Text);
			if (this.menuItemSaveEntry.Enabled)
			{
				this.isDirty = true;
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			successLabel.Visible = false;
			timer.Enabled = false;
		}

		private void ShowSuccess()
		{
			successLabel.Visible = true;
			timer.Enabled = true;
		}

		private void menuItemViewBlog_Click(object sender, EventArgs e)
		{
			// Opens the weblog's public URL in the device browser.
			Process.Start("IEXPLORE.exe", Weblog.Current.BlogUrl);
		}

		private void menuItemPing_Click(object sender, EventArgs e)
		{
			Ping();
		}

		private void Ping()
		{
			if (Weblog.Current != null && !string.IsNullOrEmpty(Weblog.Current.BlogUrl))
			{
				using (PingForm pingForm = new PingForm(this))
				{
					pingForm.ShowDialog();
				}
			}
		}



		private void menuItemAll_Click(object sender, EventArgs e)
		{
			currentTextBox.SelectAll();
		}

		private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Shows the main-form section of the help file installed in the Windows folder.
			Help.ShowHelp(this, @"\Windows\Diarist2.htm#mainform");
		}

		/// <summary>
		/// Sets the Edit menu just before it opens. Clipboard commands need a focused title or body
		/// box. Upload-from-file needs a client that can upload images. Insert commands need the
		/// body box focused, and bold, italic and underline also need a non-empty selection in it.
		/// </summary>
		private void menuEdit_Popup(object sender, EventArgs e)
		{
			this.menuItemPaste.Enabled = Clipboard.ContainsText();
			this.menuItemCopy.Enabled = this.menuItemCut.Enabled = this.menuItemAll.Enabled = this.titleTextBox.Focused | this.bodyTextBox.Focused;
			this.menuInsertImage.Enabled = Weblog.Current != null && BlogClient.Current != null && BlogClient.Current.CanUploadImages;

			if (!this.bodyTextBox.Focused)
			{
                this.menuItemBold.Enabled = this.menuItemUnderline.Enabled = this.menuItemItalic.Enabled = this.menuInsertImageLink.Enabled = this.menuInsertlink.Enabled = this.menuInsertParagraph.Enabled = false;
			}
			else
			{
                this.menuInsertImageLink.Enabled = this.menuInsertlink.Enabled = this.menuInsertParagraph.Enabled = true;
				if (bodyTextBox.SelectionLength == 0)
				{
					this.menuItemBold.Enabled = this.menuItemUnderline.Enabled = this.menuItemItalic.Enabled = false;
				}
				else
				{
					this.menuItemBold.Enabled = this.menuItemUnderline.Enabled = this.menuItemItalic.Enabled = true;
				}
			}
		}

		private void menuMenu_Popup(object sender, EventArgs e)
		{
			// Edit is enabled only while the title or body box has focus.
			this.menuEdit.Enabled = this.bodyTextBox.Focused | this.titleTextBox.Focused;
		}

		private void menuWeblog_Popup(object sender, EventArgs e)
		{
			if (Weblog.Current != null)
			{
				this.menuItemDeleteSelectedSettings.Enabled = this.menuItemEditSelectedSettings.Enabled = true;
				if (!string.IsNullOrEmpty(Weblog.Current.BlogUrl))
				{
					this.menuItemViewBlog.Enabled = true;
				}
				else
				{
					this.menuItemViewBlog.Enabled = false;
				}
			}
			else
			{
				this.menuItemDeleteSelectedSettings.Enabled = this.menuItemEditSelectedSettings.Enabled = this.menuItemViewBlog.Enabled = false;
			}
		}

		/// <summary>
		/// Applies the same focus and selection rules as the Edit menu to the shared context menu
		/// of the title and body boxes.
		/// </summary>
		private void contextMenu_Popup(object sender, EventArgs e)
		{
			this.contextPaste.Enabled = Clipboard.ContainsText();
			if (!this.bodyTextBox.Focused)
			{
				this.contextBold.Enabled = this.contextUnderline.Enabled = this.contextItalic.Enabled = this.contextParagraph.Enabled = false;
			}
			else
			{
				this.contextParagraph.Enabled = true;
				if (this.bodyTextBox.SelectionLength == 0)
				{
					this.contextBold.Enabled = this.contextUnderline.Enabled = this.contextItalic.Enabled = false;
				}
				else
				{
					this.contextBold.Enabled = this.contextUnderline.Enabled = this.contextItalic.Enabled = true;
				}
			}
		}

		private void menuAbout_Click(object sender, EventArgs e)
		{
			using (AboutForm aboutForm = new AboutForm(this))
			{
				aboutForm.ShowDialog();
			}
		}

		/// <summary>
		/// With no current weblog or no combo selection, every file command is disabled. Otherwise
		/// all are enabled, and then Ping is narrowed to weblogs that have a blog URL, so that
		/// assignment must stay after the group assignment.
		/// </summary>
		private void menuFile_Popup(object sender, EventArgs e)
		{
			if (Weblog.Current == null || this.comboBlog.SelectedIndex == -1)
			{
				this.menuEntries.Enabled =
					this.menuItemNew.Enabled =
					this.menuItemSaveEntry.Enabled =
					this.menuItemSaveConfig.Enabled =
					this.menuItemProperties.Enabled =
					this.menuItemCategories.Enabled =
					this.menuItemPing.Enabled = false;
				return;
			}

			this.menuEntries.Enabled = Weblog.Current.Entries.Count > 0;
			this.menuItemNew.Enabled =
				this.menuItemSaveEntry.Enabled =
				this.menuItemSaveConfig.Enabled =
				this.menuItemProperties.Enabled =
				this.menuItemCategories.Enabled =
				this.menuItemPing.Enabled = true;
			this.menuItemPing.Enabled = !string.IsNullOrEmpty(Weblog.Current.BlogUrl);
		}

		private void MainForm_Resize(object sender, EventArgs e)
		{
			CheckSip();
		}


		private void menuInsertImage_Click(object sender, EventArgs e)
		{
			InsertImageFromFile();
		}

		/// <summary>
		/// Uploads one image file and inserts a link to it. `Application.DoEvents` lets the picker
		/// dialog finish closing before the blocking work starts. The MIME type comes from the
		/// extension and defaults to JPEG; for example, "\My Documents\cat.PNG" gives the name
		/// "cat.PNG" and "image/png". On success, "[url]" is inserted at the caret and stored in
		/// the entry's links under the file name.
		/// </summary>
		private void InsertImageFromFile(string fileName)
		{
			Application.DoEvents();
			byte[] buffer = null;
			string localFileName = fileName.Substring((fileName.LastIndexOf(@"\") + 1));
			FileInfo fi = new FileInfo(fileName);
			string imageType = "image/jpeg";
			if (localFileName.EndsWith(".gif", StringComparison.OrdinalIgnoreCase))
			{
				imageType = "image/gif";
			}
			else if (localFileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
			{
				imageType = "image/png";
			}
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				// The buffer is sized from the file length cast to int, so the whole file is held
				// in memory for the upload.
				buffer = new byte[(int)fi.Length];
				fs.Read(buffer, 0, buffer.Length);
			}
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				BlogResult result = BlogClient.Current.UploadImage(Weblog.Current.Id, localFileName, buffer, imageType);
				if (result.Status == OperationStatus.Success)
				{
					string linkId = String.Format("[{0}]", result.Url);
					BlogEntry.Current.Links.Add(new Link(localFileName, linkId, LinkType.Image));
					bodyTextBox.Text = bodyTextBox.Text.Insert(bodyTextBox.SelectionStart, linkId);
				}
				else if (!string.IsNullOrEmpty(result.Error))
				{
					MessageBox.Show("所选的站点不支持此选项", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			}
			catch
			{
				MessageBox.Show("连接到您的博客站点发生问题。 \r\n 请检查您是否已连接到互联网", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns without doing anything when the picture dialog is not closed with OK.
		/// </summary>
		private void InsertImageFromFile()
		{
			using (SelectPictureDialog fileDialog = new SelectPictureDialog())
			{
				if (fileDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				this.InsertImageFromFile(fileDialog.FileName);
			}
		}

		/// <summary>
		/// Toggles confirm-before-publish and stores the new value in the saved configuration; the
		/// value reaches disk on the next settings save.
		/// </summary>
		private void menuConfirmPublish_Click(object sender, EventArgs e)
		{
			this.menuConfirmPublish.Checked = !this.menuConfirmPublish.Checked;
			this.manager.SavedConfig.ConfirmPublish = this.menuConfirmPublish.Checked;
			this.isDirty = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer components, which include the input panel added in the
			// constructor.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the menus, the shared context menu, the two binding sources and the docked
		/// layout. The title and body boxes are bound to the entry's Title and Content, and the
		/// combo box shows each weblog's DisplayName. Several context items reuse the main menu's
		/// click handlers. `KeyPreview` is enabled for the Ctrl+Q shortcut, and the success timer's
		/// interval is 2500 ms.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuPost = new System.Windows.Forms.MenuItem();
			this.menuMenu = new System.Windows.Forms.MenuItem();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemSaveConfig = new System.Windows.Forms.MenuItem();
			this.menuItemSaveEntry = new System.Windows.Forms.MenuItem();
			this.menuEntries = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemCategories = new System.Windows.Forms.MenuItem();
			this.menuItemProperties = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemPing = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuItemCut = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemAll = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemBold = new System.Windows.Forms.MenuItem();
			this.menuItemItalic = new System.Windows.Forms.MenuItem();
			this.menuItemUnderline = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuInsertParagraph = new System.Windows.Forms.MenuItem();
			this.menuInsertlink = new System.Windows.Forms.MenuItem();
			this.menuInsertImageLink = new System.Windows.Forms.MenuItem();
			this.menuInsertImage = new System.Windows.Forms.MenuItem();
			this.menuWeblog = new System.Windows.Forms.MenuItem();
			this.menuItemAddBlog = new System.Windows.Forms.MenuItem();
			this.menuItemCs = new System.Windows.Forms.MenuItem();
			this.menuItemSpaces = new System.Windows.Forms.MenuItem();
			this.menuItemDasBlog = new System.Windows.Forms.MenuItem();
			this.menuItemDotText = new System.Windows.Forms.MenuItem();
			this.menuItemBlogX = new System.Windows.Forms.MenuItem();
			this.menuItemGenericMetaWeblog = new System.Windows.Forms.MenuItem();
			this.menuItemEditSelectedSettings = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteSelectedSettings = new System.Windows.Forms.MenuItem();
			this.viewSep = new System.Windows.Forms.MenuItem();
			this.menuItemViewBlog = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.menuExitSep = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.blogEntryBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.contextCut = new System.Windows.Forms.MenuItem();
			this.contextCopy = new System.Windows.Forms.MenuItem();
			this.contextPaste = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.contextBold = new System.Windows.Forms.MenuItem();
			this.contextItalic = new System.Windows.Forms.MenuItem();
			this.contextUnderline = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.contextParagraph = new System.Windows.Forms.MenuItem();
			this.blogManagerBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.timer = new System.Windows.Forms.Timer();
			this.panelMain = new System.Windows.Forms.Panel();
			this.bodyTextBox = new System.Windows.Forms.TextBox();
			this.comboBlog = new System.Windows.Forms.ComboBox();
			this.titleTextBox = new System.Windows.Forms.TextBox();
			this.panelTop = new System.Windows.Forms.Panel();
			this.successLabel = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.openImageFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.menuConfirmPublish = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.panelMain.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuPost);
			this.mainMenu.MenuItems.Add(this.menuMenu);
			// 
			// menuPost
			// 
			this.menuPost.Enabled = false;
			this.menuPost.Text = "发布";
			this.menuPost.Click += new System.EventHandler(this.menuPost_Click);
			// 
			// menuMenu
			// 
			this.menuMenu.MenuItems.Add(this.menuFile);
			this.menuMenu.MenuItems.Add(this.menuEdit);
			this.menuMenu.MenuItems.Add(this.menuWeblog);
			this.menuMenu.MenuItems.Add(this.menuAbout);
			this.menuMenu.MenuItems.Add(this.menuExitSep);
			this.menuMenu.MenuItems.Add(this.menuConfirmPublish);
			this.menuMenu.MenuItems.Add(this.menuItem9);
			this.menuMenu.MenuItems.Add(this.menuItemExit);
			this.menuMenu.Text = "菜单";
			this.menuMenu.Popup += new System.EventHandler(this.menuMenu_Popup);
			// 
			// menuFile
			// 
			this.menuFile.MenuItems.Add(this.menuItemNew);
			this.menuFile.MenuItems.Add(this.menuItem3);
			this.menuFile.MenuItems.Add(this.menuItemSaveConfig);
			this.menuFile.MenuItems.Add(this.menuItemSaveEntry);
			this.menuFile.MenuItems.Add(this.menuEntries);
			this.menuFile.MenuItems.Add(this.menuItem5);
			this.menuFile.MenuItems.Add(this.menuItemCategories);
			this.menuFile.MenuItems.Add(this.menuItemProperties);
			this.menuFile.MenuItems.Add(this.menuItem1);
			this.menuFile.MenuItems.Add(this.menuItemPing);
			this.menuFile.Text = "文件(&F)";
			this.menuFile.Popup += new System.EventHandler(this.menuFile_Popup);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Enabled = false;
			this.menuItemNew.Text = "新建项目";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// menuItemSaveConfig
			// 
			this.menuItemSaveConfig.Text = "保存设置";
			this.menuItemSaveConfig.Click += new System.EventHandler(this.menuItemSaveConfig_Click);
			// 
			// menuItemSaveEntry
			// 
			this.menuItemSaveEntry.Enabled = false;
			this.menuItemSaveEntry.Text = "保存当前项目";
			this.menuItemSaveEntry.Click += new System.EventHandler(this.menuItemSaveEntry_Click);
			// 
			// menuEntries
			// 
			this.menuEntries.Enabled = false;
			this.menuEntries.Text = "保存项目视图";
			this.menuEntries.Click += new System.EventHandler(this.menuEntries_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// menuItemCategories
			// 
			this.menuItemCategories.Enabled = false;
			this.menuItemCategories.Text = "类别";
			// 
			// menuItemProperties
			// 
			this.menuItemProperties.Enabled = false;
			this.menuItemProperties.Text = "项目属性";
			this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// menuItemPing
			// 
			this.menuItemPing.Enabled = false;
			this.menuItemPing.Text = "Ping";
			this.menuItemPing.Click += new System.EventHandler(this.menuItemPing_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.MenuItems.Add(this.menuItemCut);
			this.menuEdit.MenuItems.Add(this.menuItemCopy);
			this.menuEdit.MenuItems.Add(this.menuItemPaste);
			this.menuEdit.MenuItems.Add(this.menuItem7);
			this.menuEdit.MenuItems.Add(this.menuItemAll);
			this.menuEdit.MenuItems.Add(this.menuItem4);
			this.menuEdit.MenuItems.Add(this.menuItemBold);
			this.menuEdit.MenuItems.Add(this.menuItemItalic);
			this.menuEdit.MenuItems.Add(this.menuItemUnderline);
			this.menuEdit.MenuItems.Add(this.menuItem2);
			this.menuEdit.MenuItems.Add(this.menuInsertParagraph);
			this.menuEdit.MenuItems.Add(this.menuInsertlink);
			this.menuEdit.MenuItems.Add(this.menuInsertImageLink);
			this.menuEdit.MenuItems.Add(this.menuInsertImage);
			this.menuEdit.Text = "编辑(&E)";
			this.menuEdit.Popup += new System.EventHandler(this.menuEdit_Popup);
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
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemAll
			// 
			this.menuItemAll.Text = "全选(&A)";
			this.menuItemAll.Click += new System.EventHandler(this.menuItemAll_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// menuItemBold
			// 
			this.menuItemBold.Text = "粗体(&B)";
			this.menuItemBold.Click += new System.EventHandler(this.menuItemBold_Click);
			// 
			// menuItemItalic
			// 
			this.menuItemItalic.Text = "斜体(&I)";
			this.menuItemItalic.Click += new System.EventHandler(this.menuItemItalic_Click);
			// 
			// menuItemUnderline
			// 
			this.menuItemUnderline.Text = "下划线(&U)";
			this.menuItemUnderline.Click += new System.EventHandler(this.menuItemUnderline_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// menuInsertParagraph
			// 
			this.menuInsertParagraph.Text = "段落";
			this.menuInsertParagraph.Click += new System.EventHandler(this.menuInsertParagraph_Click);
			// 
			// menuInsertlink
			// 
			this.menuInsertlink.Text = "插入链接";
			this.menuInsertlink.Click += new System.EventHandler(this.menuInsertlink_Click);
			// 
			// menuInsertImageLink
			// 
			this.menuInsertImageLink.Text = "插入图像链接";
			this.menuInsertImageLink.Click += new System.EventHandler(this.menuInsertImageLink_Click);
			// 
			// menuInsertImage
			// 
			this.menuInsertImage.Enabled = false;
			this.menuInsertImage.Text = "从文件中插入图像";
			this.menuInsertImage.Click += new System.EventHandler(this.menuInsertImage_Click);
			// 
			// menuWeblog
			// 
			this.menuWeblog.MenuItems.Add(this.menuItemAddBlog);
			this.menuWeblog.MenuItems.Add(this.menuItemEditSelectedSettings);
			this.menuWeblog.MenuItems.Add(this.menuItemDeleteSelectedSettings);
			this.menuWeblog.MenuItems.Add(this.viewSep);
			this.menuWeblog.MenuItems.Add(this.menuItemViewBlog);
			this.menuWeblog.Text = "网络日志(&W)";
			this.menuWeblog.Popup += new System.EventHandler(this.menuWeblog_Popup);
			// 
			// menuItemAddBlog
			// 
			this.menuItemAddBlog.MenuItems.Add(this.menuItemCs);
			this.menuItemAddBlog.MenuItems.Add(this.menuItemSpaces);
			this.menuItemAddBlog.MenuItems.Add(this.menuItemDasBlog);
			this.menuItemAddBlog.MenuItems.Add(this.menuItemDotText);
			this.menuItemAddBlog.MenuItems.Add(this.menuItemBlogX);
			this.menuItemAddBlog.MenuItems.Add(this.menuItemGenericMetaWeblog);
			this.menuItemAddBlog.Text = "添加(&A)";
			// 
			// menuItemCs
			// 
			this.menuItemCs.Text = "社区服务器";
			this.menuItemCs.Click += new System.EventHandler(this.menuItemCs_Click);
			// 
			// menuItemSpaces
			// 
			this.menuItemSpaces.Text = "Windows Live Spaces";
			this.menuItemSpaces.Click += new System.EventHandler(this.menuItemSpaces_Click);
			// 
			// menuItemDasBlog
			// 
			this.menuItemDasBlog.Text = "dasBlog";
			this.menuItemDasBlog.Click += new System.EventHandler(this.menuItemDasBlog_Click);
			// 
			// menuItemDotText
			// 
			this.menuItemDotText.Text = ".Text";
			this.menuItemDotText.Click += new System.EventHandler(this.menuItemDotText_Click);
			// 
			// menuItemBlogX
			// 
			this.menuItemBlogX.Text = "BlogX";
			this.menuItemBlogX.Click += new System.EventHandler(this.menuItemBlogX_Click);
			// 
			// menuItemGenericMetaWeblog
			// 
			this.menuItemGenericMetaWeblog.Text = "通用 MetaWeblog";
			this.menuItemGenericMetaWeblog.Click += new System.EventHandler(this.menuItemGenericMetaWeblog_Click);
			// 
			// menuItemEditSelectedSettings
			// 
			this.menuItemEditSelectedSettings.Text = "编辑所选的设置(&E)";
			this.menuItemEditSelectedSettings.Click += new System.EventHandler(this.menuItemEditSelectedSettings_Click);
			// 
			// menuItemDeleteSelectedSettings
			// 
			this.menuItemDeleteSelectedSettings.Text = "删除选定的设置(&D)";
			this.menuItemDeleteSelectedSettings.Click += new System.EventHandler(this.menuItemDeleteSelectedSettings_Click);
			// 
			// viewSep
			// 
			this.viewSep.Enabled = false;
			this.viewSep.Text = "-";
			// 
			// menuItemViewBlog
			// 
			this.menuItemViewBlog.Enabled = false;
			this.menuItemViewBlog.Text = "查看日志";
			this.menuItemViewBlog.Click += new System.EventHandler(this.menuItemViewBlog_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.Text = "关于(&A)";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// menuExitSep
			// 
			this.menuExitSep.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Text = "退出(&X)";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// inputPanel
			// 
			this.inputPanel.EnabledChanged += new System.EventHandler(this.inputPanel_EnabledChanged);
			// 
			// blogEntryBindingSource
			// 
			this.blogEntryBindingSource.DataSource = typeof(Syveren.Blogging.BlogEntry);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.Add(this.contextCut);
			this.contextMenu.MenuItems.Add(this.contextCopy);
			this.contextMenu.MenuItems.Add(this.contextPaste);
			this.contextMenu.MenuItems.Add(this.menuItem6);
			this.contextMenu.MenuItems.Add(this.contextBold);
			this.contextMenu.MenuItems.Add(this.contextItalic);
			this.contextMenu.MenuItems.Add(this.contextUnderline);
			this.contextMenu.MenuItems.Add(this.menuItem8);
			this.contextMenu.MenuItems.Add(this.contextParagraph);
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// contextCut
			// 
			this.contextCut.Text = "剪切(&T)";
			this.contextCut.Click += new System.EventHandler(this.menuItemCut_Click);
			// 
			// contextCopy
			// 
			this.contextCopy.Text = "复制(&C)";
			this.contextCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// contextPaste
			// 
			this.contextPaste.Enabled = false;
			this.contextPaste.Text = "粘贴(&P)";
			this.contextPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// contextBold
			// 
			this.contextBold.Text = "粗体";
			this.contextBold.Click += new System.EventHandler(this.menuItemBold_Click);
			// 
			// contextItalic
			// 
			this.contextItalic.Text = "斜体";
			this.contextItalic.Click += new System.EventHandler(this.menuItemItalic_Click);
			// 
			// contextUnderline
			// 
			this.contextUnderline.Text = "下划线";
			this.contextUnderline.Click += new System.EventHandler(this.menuItemUnderline_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
			// 
			// contextParagraph
			// 
			this.contextParagraph.Text = "段落";
			this.contextParagraph.Click += new System.EventHandler(this.menuInsertParagraph_Click);
			// 
			// blogManagerBindingSource
			// 
			this.blogManagerBindingSource.DataMember = "Weblogs";
			this.blogManagerBindingSource.DataSource = typeof(Syveren.Blogging.BlogManager);
			// 
			// timer
			// 
			this.timer.Interval = 2500;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.bodyTextBox);
			this.panelMain.Controls.Add(this.comboBlog);
			this.panelMain.Controls.Add(this.titleTextBox);
			this.panelMain.Controls.Add(this.panelTop);
			this.panelMain.Location = new System.Drawing.Point(0, 3);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(240, 262);
			// 
			// bodyTextBox
			// 
			this.bodyTextBox.ContextMenu = this.contextMenu;
			this.bodyTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.blogEntryBindingSource, "Content", true));
			this.bodyTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bodyTextBox.Location = new System.Drawing.Point(0, 71);
			this.bodyTextBox.Multiline = true;
			this.bodyTextBox.Name = "bodyTextBox";
			this.bodyTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.bodyTextBox.Size = new System.Drawing.Size(240, 191);
			this.bodyTextBox.TabIndex = 11;
			this.bodyTextBox.TextChanged += new System.EventHandler(this.bodyTextBox_TextChanged);
			// 
			// comboBlog
			// 
			this.comboBlog.DataSource = this.blogManagerBindingSource;
			this.comboBlog.DisplayMember = "DisplayName";
			this.comboBlog.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboBlog.Location = new System.Drawing.Point(0, 49);
			this.comboBlog.Name = "comboBlog";
			this.comboBlog.Size = new System.Drawing.Size(240, 22);
			this.comboBlog.TabIndex = 10;
			// 
			// titleTextBox
			// 
			this.titleTextBox.ContextMenu = this.contextMenu;
			this.titleTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.blogEntryBindingSource, "Title", true));
			this.titleTextBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleTextBox.Location = new System.Drawing.Point(0, 28);
			this.titleTextBox.Name = "titleTextBox";
			this.titleTextBox.Size = new System.Drawing.Size(240, 21);
			this.titleTextBox.TabIndex = 9;
			this.titleTextBox.TextChanged += new System.EventHandler(this.titleTextBox_TextChanged);
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.successLabel);
			this.panelTop.Controls.Add(this.labelTitle);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(240, 28);
			// 
			// successLabel
			// 
			this.successLabel.ForeColor = System.Drawing.Color.Blue;
			this.successLabel.Location = new System.Drawing.Point(40, 5);
			this.successLabel.Name = "successLabel";
			this.successLabel.Size = new System.Drawing.Size(99, 20);
			this.successLabel.Text = "** Published **";
			this.successLabel.Visible = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Location = new System.Drawing.Point(3, 5);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(31, 18);
			this.labelTitle.Text = "标题";
			// 
			// openImageFileDialog
			// 
			this.openImageFileDialog.Filter = "图像文件(*.JPG;*.GIF;*.PNG)|*.JPG;*.GIF;*.PNG";
			// 
			// menuConfirmPublish
			// 
			this.menuConfirmPublish.Text = "确认发布";
			this.menuConfirmPublish.Click += new System.EventHandler(this.menuConfirmPublish_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "-";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.panelMain);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "Diarist";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
			this.KeyPreview = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.panelMain.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
