using System;
using System.Windows.Forms;

namespace Syveren.Blogging
{
	/// <summary>
	/// Configuration form.
	/// </summary>
	public partial class ConfigurationForm : Form
	{
        /// <summary>
        /// Set only by SetParent; the Closing handler dereferences it, so a form built with the
        /// parameterless constructor must not be closed this way.
        /// </summary>
        private MainForm          parentForm;
        /// <summary>
        /// True only for the new-blog constructor; ProcessDone uses it to choose between fetching
        /// the blog list and updating Weblog.Current in place.
        /// </summary>
        private bool              newBlog = false;
        private BlogManager       manager = BlogManager.Instance;
        /// <summary>
        /// Null until GetWeblogList has run; blogList_SelectedIndexChanged and SelectBlog read its
        /// BlogList, and Closing resets it to null.
        /// </summary>
        private BlogResult        blogResult;
        /// <summary>
        /// Whichever text box last had focus; the cut, copy, paste and select-all handlers act on
        /// it, and it stays null until one of the five boxes gets focus.
        /// </summary>
        private TextBox           currentTextBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationForm"/> class.
        /// </summary>
        public ConfigurationForm()
		{
			InitializeComponent();

			// The input panel is added to components so that Dispose releases it along with the
			// rest; the container has to exist first.
			if( components == null )
				components = new System.ComponentModel.Container();

			components.Add( configInputPanel );

            Setup();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationForm"/> class.
		/// </summary>
		/// <param name="parentForm">The parent form.</param>
		public ConfigurationForm( MainForm parentForm )
			: this()
		{
			// The URL is prefilled with a template whose bracketed part the user must replace;
			// SetGeneralTabFocus selects that part, and ProcessDone refuses a URL that still
			// contains "[".
			switch( manager.CurrentBlogTool )
			{
				case BlogTool.DotText:
					urlTextBox.Text = "http://[WEBLOG ADDRESS]/services/metablogapi.aspx";
					break;

				case BlogTool.CommunityServer:
					urlTextBox.Text = "http://[HOST SITE]/blogs/metablog.ashx";
					break;

				case BlogTool.DasBlog:
					urlTextBox.Text = "http://[WEBLOG ADDRESS]/blogger.aspx";
					break;

                case BlogTool.BlogX:
					urlTextBox.Text = "http://[WEBLOG ADDRESS]/BlogXEditing.asmx";
					break;

                // This is the same fixed endpoint that DeriveEndPoint writes for this tool.
                case BlogTool.SpacesMetaWeblog:
                    urlTextBox.Text = "https://storage.msn.com/storageservice/MetaWeblog.rpc";
                    break;
			}

			newBlog = true;
			SetParent( parentForm );

			SetGeneralTabFocus();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationForm"/> class.
		/// </summary>
		/// <param name="parentForm">The parent form.</param>
		public ConfigurationForm( MainForm parentForm, Weblog blog )
			: this()
		{
			// This changes the shared manager's current tool, so the blog list lookup and the
			// hour-offset visibility follow the blog being edited.
			manager.CurrentBlogTool   = blog.BlogTool;
			userNameTextBox.Text      = blog.UserName;
			passwordTextBox.Text      = blog.Password;
			blogTitleTextBox.Text     = blog.DisplayName;
			urlTextBox.Text           = blog.Url;
            blogUrlTextBox.Text       = blog.BlogUrl;
			// The cast to decimal throws if HourOffset lies outside the up-down's range of -25 to
			// 25.
			hourOffSetUpDown.Value    = (decimal)blog.HourOffset;

			SetParent( parentForm );

			SetGeneralTabFocus();
		}

		/// <summary>
		/// Sets the focus of the General tab.
		/// </summary>
		private void SetGeneralTabFocus()
		{
			int pos = urlTextBox.Text.IndexOf( "[" );
			if( pos > -1 )
			{
				urlTextBox.Focus();
				urlTextBox.Select( pos, urlTextBox.Text.IndexOf( "]" ) - pos + 1 );
			}
			else
			{
				userNameTextBox.Focus();
			}
		}

        /// <summary>
        /// Sets up the text boxes.
        /// </summary>
        private void Setup()
        {
            // Paste starts enabled only when the clipboard already holds a string.
            contextPaste.Enabled = menuItemPaste.Enabled = Clipboard.ContainsText();

            // Each box records itself on focus; the edit menu works on whichever box was focused
            // last.
            urlTextBox.GotFocus += delegate { currentTextBox = urlTextBox; };
            blogUrlTextBox.GotFocus += delegate { currentTextBox = blogUrlTextBox; };
            userNameTextBox.GotFocus += delegate { currentTextBox = userNameTextBox; };
            passwordTextBox.GotFocus += delegate { currentTextBox = passwordTextBox; };
            blogTitleTextBox.GotFocus += delegate { currentTextBox = blogTitleTextBox; };

            // Sizes the tab control against the input panel's current state before the form first
            // appears.
            CheckSip();
        }

		/// <summary>
		/// Gets the list of weblogs as made available by the blog client object.
		/// </summary>
		private void GetWeblogList()
		{
			blogList.Items.Clear();
			blogList.Items.Add( "请选择博客" );
			blogResult = null;

			if( !urlTextBox.Text.ToLower().StartsWith( "http" ) )
			{
				urlTextBox.Text = string.Format( "http://{0}", urlTextBox.Text );
			}

			Cursor.Current = Cursors.WaitCursor;

			// The client is kept in the shared BlogClient.Current, not in this form.
			BlogClient.Current = BlogClientFactory.CreateBlogClient( manager.CurrentBlogTool,
				userNameTextBox.Text, passwordTextBox.Text, urlTextBox.Text );

			try
			{
				blogResult = BlogClient.Current.GetBlogList();
				if( blogResult.Status == OperationStatus.Failed )
				{
					MessageBox.Show( blogResult.Error, "ERROR", MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
				}
			}
			catch
			{
				MessageBox.Show( "连接到您的博客站点发生问题。 \r\n 请检查您的详细信息，并确保您已连接到互联网", "ERROR",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
			}
			finally
			{
				// This runs even after a failure or an exception. blogResult was cleared above, so
				// a list from an earlier attempt is not shown again.
				if( blogResult != null && blogResult.BlogList.Count > 0 )
				{
					foreach( string key in blogResult.BlogList.Keys )
					{
						blogList.Items.Add( key );
					}

                    // With several blogs the user has to pick one from the drop-down. With exactly
                    // one, it is chosen at once: item 0 is the prompt, so item 1 is that blog.
                    if( blogResult.BlogList.Count > 1 )
                        blogList.Visible = true;
                    else
                    {
                        blogList.SelectedItem = blogList.Items[ 1 ];
                        SelectBlog();
                    }
				}

				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Stores the details of the selected weblog.
		/// </summary>
		private void SelectBlog()
		{
			// A blog stored earlier is reused only if the URL, user name, name and id all match.
			// If it is reused, the password, title and offset typed here are not applied to it.
			var blog = manager.Weblogs.Find( delegate( Weblog weblog )
			{
				return weblog.Url == urlTextBox.Text &&
					   weblog.UserName == userNameTextBox.Text &&
					   weblog.Name == ( string )blogList.SelectedItem &&
					   weblog.Id == blogResult.BlogList[ ( string )blogList.SelectedItem ];
			} );

			if( blog == null )
			{
				// An empty display title defaults to the blog's name from the server.
				if( string.IsNullOrEmpty( blogTitleTextBox.Text ) )
				{
					blogTitleTextBox.Text = ( string )blogList.SelectedItem;
				}

				blog = new Weblog();
				blog.Name        = ( string )blogList.SelectedItem;
				blog.Id          = blogResult.BlogList[ blog.Name ];
				blog.BlogTool    = manager.CurrentBlogTool;
				blog.UserName    = userNameTextBox.Text;
				blog.Password    = passwordTextBox.Text;
				blog.DisplayName = blogTitleTextBox.Text;
                blog.Url         = urlTextBox.Text;
                if( !string.IsNullOrEmpty( blogUrlTextBox.Text ) && !blogUrlTextBox.Text.ToLower().StartsWith( "http" ) )
				{
					blogUrlTextBox.Text = string.Format( "http://{0}", blogUrlTextBox.Text );
				}
                blog.BlogUrl = blogUrlTextBox.Text;
				blog.HourOffset = (double)hourOffSetUpDown.Value;

				manager.Weblogs.Add( blog );
			}

			Weblog.Current = blog;
			blog = null;
			// Choosing a blog finishes the whole setup.
			Close();
		}

		/// <summary>
		/// Setup the parent' form.
		/// </summary>
		/// <param name="parentForm">The parent form.</param>
		private void SetParent( MainForm parentForm )
		{
			this.parentForm = parentForm;
			// The title moves from the parent to this form while it is open and is handed back in
			// ConfigurationForm_Closing.
			this.Text       = parentForm.Text;
			parentForm.Text = string.Empty;
			// Activating the parent brings this form back on top, so it stays in front until
			// closed; Closing removes the handler.
			parentForm.Activated += new EventHandler( parentForm_Activated );
		}

		/// <summary>
		/// Handles the Click event of the menuDone control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuDone_Click(object sender, System.EventArgs e)
		{
			ProcessDone();
		}

		/// <summary>
		/// Carry out work depending on whether this is a new blog ot not.
		/// </summary>
		private void ProcessDone()
		{
            // All three conditions are required: no "[" placeholder left in the URL, and a
            // non-empty user name and password. The blog URL and title are not required.
            if( urlTextBox.Text.IndexOf( "[" ) == -1 &&
                !string.IsNullOrEmpty( userNameTextBox.Text ) &&
                !string.IsNullOrEmpty( passwordTextBox.Text ) )
            {
                if( newBlog )
                    GetWeblogList();
                else
                    UpdateBlog();
            }
            else
            {
                MessageBox.Show( "常规选项卡上的所有字段必须都填写", "不完整的输入",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );
            }
		}

		/// <summary>
		/// Updates the currently selected blog.
		/// </summary>
		private void UpdateBlog()
		{
			// Changes the current blog's stored fields directly, with no server check. The list of
			// blogs is not touched.
			var blog         = Weblog.Current;
			blog.UserName    = userNameTextBox.Text;
			blog.Password    = passwordTextBox.Text;
			blog.DisplayName = blogTitleTextBox.Text;
			blog.Url         = urlTextBox.Text;
            if( !string.IsNullOrEmpty( blogUrlTextBox.Text ) && !blogUrlTextBox.Text.ToLower().StartsWith( "http" ) )
			{
				blogUrlTextBox.Text = string.Format( "http://{0}", blogUrlTextBox.Text );
			}
            blog.BlogUrl = blogUrlTextBox.Text;
            blog.HourOffset = (double)hourOffSetUpDown.Value;

			Close();
		}

		#region Event handlers

		/// <summary>
		/// Handles the Activated event of the parent form control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void parentForm_Activated( object sender, EventArgs e )
		{
			this.BringToFront();
		}

		/// <summary>
		/// Handles the Closing event of the ConfigurationForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void ConfigurationForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			Cursor.Current                 = Cursors.Default;
			// This reverses SetParent. Cancel, Done and a blog selection all pass through here, so
			// the parent always gets its title back.
			parentForm.Text                = this.Text;
			parentForm.Activated          -= new EventHandler( parentForm_Activated );
			parentForm.BringToFront();

			parentForm     = null;
			// The field stays null from here on, and ConfigurationForm_Load checks it for null.
			manager        = null;
			blogResult     = null;
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the blogList control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void blogList_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			// With a single blog, GetWeblogList already calls SelectBlog. Index 0 is the prompt
			// and is never treated as a choice.
			if( blogResult.BlogList.Count > 1 && blogList.SelectedIndex > 0 )
				SelectBlog();
		}

		/// <summary>
		/// Handles the Click event of the menuItemCut control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemCut_Click( object sender, EventArgs e )
		{
			CutText();
		}

		/// <summary>
		/// Handles the Click event of the menuItemCopy control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemCopy_Click( object sender, EventArgs e )
		{
			CopyText();
		}

		/// <summary>
		/// Handles the Click event of the menuItemPaste control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemPaste_Click( object sender, EventArgs e )
		{
			PasteText();
		}

		/// <summary>
		/// Copies the selected text.
		/// </summary>
		private void CopyText()
		{
			Clipboard.SetDataObject( currentTextBox.SelectedText );
		}

		/// <summary>
		/// Cuts the selected text.
		/// </summary>
		private void CutText()
		{
			CopyText();
			currentTextBox.SelectedText = string.Empty;
			// The clipboard now holds a string, so paste is enabled on the main menu. The context
			// menu item is updated each time it pops up.
			menuItemPaste.Enabled = true;
		}

		/// <summary>
		/// Pastes in the clipboard content.
		/// </summary>
		private void PasteText()
		{
			// Paste does nothing unless the clipboard holds a string.
			if( Clipboard.ContainsText() )
				currentTextBox.SelectedText = (string)Clipboard.GetDataObject().GetData( typeof( string ) );
		}

		/// <summary>
		/// Handles the EnabledChanged event of the configInputPanel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void configInputPanel_EnabledChanged(object sender, System.EventArgs e)
		{
			CheckSip();
		}

		/// <summary>
		/// Checks the SIP.
		/// </summary>
		private void CheckSip()
		{
			// When the soft input panel is up, the tabs shrink by its height so that fields aren't
			// hidden behind it.
			if (configInputPanel.Enabled)
				tabControl.Height = this.ClientRectangle.Height - configInputPanel.Bounds.Height;
			else
				tabControl.Height = this.ClientRectangle.Height;
		}

        /// <summary>
        /// Handles the Load event of the ConfigurationForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ConfigurationForm_Load( object sender, EventArgs e)
        {
			// BlogX blogs have no hour offset, so the offset control is hidden for them.
			if( manager != null && manager.CurrentBlogTool != BlogTool.BlogX )
			{
				hourOffSetUpDown.Visible = true;
				hourOffsetLabel.Visible  = true;
			}
			else
			{
				hourOffSetUpDown.Visible = false;
				hourOffsetLabel.Visible  = false;
			}
		}

		/// <summary>
		/// Handles the Click event of the menuItemGeneral control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemGeneral_Click(object sender, System.EventArgs e)
		{
			tabControl.SelectedIndex = 0;
		}

		/// <summary>
		/// Handles the Click event of the menuItemDetails control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemDetails_Click(object sender, System.EventArgs e)
		{
			tabControl.SelectedIndex = 1;
		}

        /// <summary>
        /// Handles the SelectedIndexChanged event of the tabControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( tabControl.SelectedIndex == 1 )
				blogTitleTextBox.Focus();
			else if( !string.IsNullOrEmpty( userNameTextBox.Text ) )
				SetGeneralTabFocus();
        }

		/// <summary>
		/// Handles the Click event of the menuItemAll control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemAll_Click(object sender, System.EventArgs e)
		{
			currentTextBox.SelectAll();
		}

		/// <summary>
		/// Handles the HelpRequested event of the ConfigurationForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="hlpevent">The <see cref="System.Windows.Forms.HelpEventArgs"/> instance containing the event data.</param>
		private void ConfigurationForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelp( this, "\\windows\\Diarist2.htm#config" );
		}

		/// <summary>
		/// Handles the Popup event of the contextMenu control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
            contextPaste.Enabled = Clipboard.ContainsText();
		}

		/// <summary>
		/// Handles the Click event of the menuCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Handles the Popup event of the menuMenu control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuMenu_Popup(object sender, System.EventArgs e)
		{
			// Discovery is offered only while the endpoint is empty or still holds a template
			// placeholder.
			menuItemFindEndPoint.Enabled = string.IsNullOrEmpty( urlTextBox.Text ) || urlTextBox.Text.IndexOf( "[" ) > -1;
		}

		/// <summary>
		/// Handles the Click event of the menuItemFindEndPoint control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void menuItemFindEndPoint_Click(object sender, System.EventArgs e)
		{
			DeriveEndPoint();
		}

		/// <summary>
        /// Searches the page at the 'Blog URL' for the location of the API end-point.
		/// </summary>
		private void DeriveEndPoint()
        {
            // This tool always uses one fixed endpoint, so no page lookup is done.
            if(  manager.CurrentBlogTool == BlogTool.SpacesMetaWeblog )
            {
                urlTextBox.Text = "https://storage.msn.com/storageservice/MetaWeblog.rpc";
                return;
            }

			Cursor.Current = Cursors.WaitCursor;

			try
			{
                // A null or empty result leaves the endpoint as it was. An exception still resets
                // the cursor and then reaches the caller.
                string url = BlogManager.DeriveEndPoint( blogUrlTextBox.Text );
                if ( !string.IsNullOrEmpty( url ) )
                {
                    urlTextBox.Text = url;
                }
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

        #endregion

    }
}
