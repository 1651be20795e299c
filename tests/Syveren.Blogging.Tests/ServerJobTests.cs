/*
 * Runs the program's jobs end to end against BlogServer, shared once through the "blog server"
 * collection: adding, editing, deleting and switching weblogs, publishing and updating,
 * properties, image upload, saved entries, pings and browser links. Each test starts the main
 * window with App.Start and answers dialogs from App.WhenShown callbacks queued before the opening
 * click. It then checks what the server recorded through BlogServer.State or BlogServer.Post.
 * Failing cases use a wrong password or port 9 on the loopback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Syveren.Blogging.Tests
{
    /// <summary>
    /// The jobs that talk to a server, driven through the program's forms against the stand-in
    /// server, each checked by what the server received.
    /// </summary>
    [Collection("blog server")]
    public class ServerJobTests
    {
        private static Weblog DotText()
        {
            return BlogServer.Weblog("dottext", BlogTool.DotText, "/services/metablogapi.aspx");
        }

        private static Weblog BlogX()
        {
            return BlogServer.Weblog("blogx", BlogTool.BlogX, "/BlogXEditing.asmx");
        }

        /// <summary>
        /// Fills both boxes at once; tests give each post a distinct title because BlogServer.Post
        /// finds posts by title.
        /// </summary>
        private static void Type(MainForm form, string title, string body)
        {
            App.Get<TextBox>(form, "titleTextBox").Text = title;
            App.Get<TextBox>(form, "bodyTextBox").Text = body;
        }

        /// <summary>
        /// Returns the texts of a menu's children in order, e.g. the category names loaded from the
        /// server.
        /// </summary>
        private static string[] SubMenu(MainForm form, string menuItem)
        {
            return App.Get<MenuItem>(form, menuItem).MenuItems.Cast<MenuItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// OK closes the one-button message boxes these clicks show; the box's text is returned for
        /// checking.
        /// </summary>
        private static string Show(Form form, string menuItem)
        {
            return App.Answer(form, menuItem, DialogResult.OK);
        }

        /// <summary>
        /// Deletes the old log first so a stale file can't pass the check. The stubs folder goes
        /// ahead of PATH only while open runs. The wait is up to about five seconds (100 × 50 ms),
        /// and a log still missing afterwards makes ReadAllText throw.
        /// </summary>
        private static string BrowserLog(Action open)
        {
            string log = Path.Combine(Path.GetTempPath(), "IEXPLORE.log");
            File.Delete(log);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", BlogServer.Stubs + ":" + path);
            try
            {
                open();
            }
            finally
            {
                // Restored in finally so a failing click can't leave later tests with the changed
                // PATH.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            for (int tries = 0; !File.Exists(log) && tries < 100; tries++)
            {
                Thread.Sleep(50);
            }
            return File.ReadAllText(log).Trim();
        }

        [Fact]
        public void AddWeblogTakesOneBlogAtOnceAndOffersSeveralInTheDropDown()
        {
            // No weblogs are saved, so the add-weblog flow starts from an empty list with nothing
            // current.
            using (MainForm form = App.Start(null))
            {
                string template = null;
                string[] offered = null;
                App.WhenShown(dialog =>
                {
                    TextBox url = App.Get<TextBox>(dialog, "urlTextBox");
                    template = url.Text;
                    // The URL box opens as a template with a [WEBLOG ADDRESS] placeholder; only
                    // that part is replaced with the server's host and port.
                    url.Text = url.Text.Replace("[WEBLOG ADDRESS]", "127.0.0.1:" + BlogServer.Port);
                    App.Get<TextBox>(dialog, "userNameTextBox").Text = "jane";
                    App.Get<TextBox>(dialog, "passwordTextBox").Text = "secret";
                    // Done checks the account with the server. As it knows two blogs, the dialog
                    // stays open and fills blogList for a choice.
                    App.Click(dialog, "menuDone");
                    ComboBox list = App.Get<ComboBox>(dialog, "blogList");
                    // Item 0 is skipped, so offered holds only the server's blog names.
                    // SelectedIndex 2 picks the second of them, whose id "2" the asserts expect.
                    offered = list.Items.Cast<string>().Skip(1).ToArray();
                    list.SelectedIndex = 2;
                });
                App.Click(form, "menuItemDotText");
                Assert.Equal("http://[WEBLOG ADDRESS]/services/metablogapi.aspx", template);
                Assert.Equal(new[] { "日记", "旅行" }, offered);
                Assert.Equal("旅行", Weblog.Current.Name);
                Assert.Equal("2", Weblog.Current.Id);
                Assert.Equal(BlogServer.Url("/services/metablogapi.aspx"), Weblog.Current.Url);
                Assert.Contains(Weblog.Current, BlogManager.Instance.Weblogs);
                Assert.Same(Weblog.Current, App.Get<ComboBox>(form, "comboBlog").SelectedItem);
                // Once the new weblog is current, its categories load into the menu in the
                // server's order.
                Assert.Equal(new[] { "生活", "技术", "旅行" }, SubMenu(form, "menuItemCategories"));

                App.WhenShown(dialog =>
                {
                    TextBox url = App.Get<TextBox>(dialog, "urlTextBox");
                    url.Text = url.Text.Replace("[WEBLOG ADDRESS]", "127.0.0.1:" + BlogServer.Port);
                    App.Get<TextBox>(dialog, "userNameTextBox").Text = "jane";
                    App.Get<TextBox>(dialog, "passwordTextBox").Text = "secret";
                    App.Click(dialog, "menuDone");
                });
                // The BlogX service reports one blog, named after the endpoint's host, so Done
                // completes without a choice in the drop-down.
                App.Click(form, "menuItemBlogX");
                Assert.Equal(BlogTool.BlogX, Weblog.Current.BlogTool);
                Assert.Equal("127.0.0.1", Weblog.Current.Name);
                Assert.IsType<BlogXClient>(BlogClient.Current);
                // The BlogX weblog is added next to the first, not in its place.
                Assert.Equal(2, BlogManager.Instance.Weblogs.Count);
            }
        }

        [Fact]
        public void AddWeblogWarnsOfIncompleteInputAWrongPasswordAndNoServer()
        {
            using (MainForm form = App.Start(null))
            {
                List<string> messages = new List<string>();
                // Three Done clicks each raise a message box: first with the URL box as the dialog
                // opened it, then the server URL with a wrong password, then port 9 with nothing
                // listening.
                App.WhenShown(dialog =>
                {
                    TextBox url = App.Get<TextBox>(dialog, "urlTextBox");
                    App.Get<TextBox>(dialog, "userNameTextBox").Text = "jane";
                    App.Get<TextBox>(dialog, "passwordTextBox").Text = "wrong";
                    messages.Add(Show(dialog, "menuDone"));
                    url.Text = BlogServer.Url("/blogs/metablog.ashx");
                    messages.Add(Show(dialog, "menuDone"));
                    url.Text = "http://127.0.0.1:9/blogs/metablog.ashx";
                    messages.Add(Show(dialog, "menuDone"));
                    // Cancel after the failures leaves the weblog list empty, as asserted below.
                    App.Click(dialog, "menuCancel");
                });
                App.Click(form, "menuItemCs");
                Assert.Equal(new[] { "常规选项卡上的所有字段必须都填写", "用户名或密码不正确", "连接到您的博客站点发生问题。 \r\n 请检查您的详细信息，并确保您已连接到互联网" }, messages);
                Assert.Empty(BlogManager.Instance.Weblogs);
            }
        }

        [Fact]
        public void FindApiReadsTheEndpointFromThePagesRsdLink()
        {
            using (MainForm form = App.Start(null))
            {
                string found = null, spaces = null;
                App.WhenShown(dialog =>
                {
                    // Only host and port are typed, with no scheme. Find reads the page's RSD link
                    // and puts the server's /xmlrpc address in the URL box.
                    App.Get<TextBox>(dialog, "blogUrlTextBox").Text = "127.0.0.1:" + BlogServer.Port;
                    App.Click(dialog, "menuItemFindEndPoint");
                    found = App.Get<TextBox>(dialog, "urlTextBox").Text;
                    App.Click(dialog, "menuCancel");
                });
                App.Click(form, "menuItemGenericMetaWeblog");
                App.WhenShown(dialog =>
                {
                    // For this tool Find fills even an emptied box with a fixed https address, as
                    // the assertion below shows.
                    App.Get<TextBox>(dialog, "urlTextBox").Text = "";
                    App.Click(dialog, "menuItemFindEndPoint");
                    spaces = App.Get<TextBox>(dialog, "urlTextBox").Text;
                    App.Click(dialog, "menuCancel");
                });
                App.Click(form, "menuItemSpaces");
                Assert.Equal(BlogServer.Url("/xmlrpc"), found);
                Assert.Equal("https://storage.msn.com/storageservice/MetaWeblog.rpc", spaces);
            }
        }

        [Fact]
        public void EditSettingsStoresTheChanges()
        {
            Weblog weblog = DotText();
            using (MainForm form = App.Start(weblog, weblog))
            {
                string shownUser = null;
                App.WhenShown(dialog =>
                {
                    // Read before any change, to show the dialog opens on the stored user name.
                    shownUser = App.Get<TextBox>(dialog, "userNameTextBox").Text;
                    App.Get<TextBox>(dialog, "blogTitleTextBox").Text = "我的日志";
                    App.Get<TextBox>(dialog, "passwordTextBox").Text = "secret2";
                    // Whole hours added to local time's offset from Greenwich; the properties test
                    // below uses 8.
                    App.Get<NumericUpDown>(dialog, "hourOffSetUpDown").Value = 8;
                    App.Click(dialog, "menuDone");
                });
                App.Click(form, "menuItemEditSelectedSettings");
                Assert.Equal("jane", shownUser);
                Assert.Equal("我的日志", Weblog.Current.DisplayName);
                Assert.Equal("secret2", Weblog.Current.Password);
                Assert.Equal(8, Weblog.Current.HourOffset);
                ComboBox combo = App.Get<ComboBox>(form, "comboBlog");
                // The combo shows DisplayName rather than Name and picks up the edit without being
                // reloaded.
                Assert.Equal("我的日志", combo.GetItemText(combo.SelectedItem));
            }
        }

        [Fact]
        public void DeleteRemovesTheWeblogAndTheNextBecomesCurrent()
        {
            Weblog dotText = DotText(), blogX = BlogX();
            using (MainForm form = App.Start(dotText, dotText, blogX))
            {
                // The confirmation names the weblog. Answering Yes deletes it, and the next
                // weblog, a BlogX one, becomes current with a matching client.
                Assert.Equal("删除 dottext?", App.Answer(form, "menuItemDeleteSelectedSettings", DialogResult.Yes));
                Assert.Equal(blogX.UniqueId, Weblog.Current.UniqueId);
                Assert.IsType<BlogXClient>(BlogClient.Current);
            }
            // After the form is disposed, Weblogs.xml already holds only the remaining weblog.
            Assert.Equal(blogX.UniqueId, Assert.Single(App.SavedWeblogs()).UniqueId);
        }

        [Fact]
        public void SwitchingWeblogMakesItsClientAndAFreshEntry()
        {
            // One DotText weblog and two BlogX ones, to test switching between tools and between
            // two weblogs of the same tool.
            using (MainForm form = App.Start(DotText(), DotText(), BlogX(), BlogServer.Weblog("blogx2", BlogTool.BlogX, "/BlogXEditing.asmx")))
            {
                BlogEntry first = BlogEntry.Current;
                ComboBox combo = App.Get<ComboBox>(form, "comboBlog");
                combo.SelectedIndex = 1;
                Application.DoEvents();
                Assert.IsType<BlogXClient>(BlogClient.Current);
                Assert.NotSame(first, BlogEntry.Current);
                // BlogX has no categories to load: the item opens the category dialog instead.
                Assert.Empty(SubMenu(form, "menuItemCategories"));
                Assert.True(App.Get<MenuItem>(form, "menuItemCategories").Enabled);

                // After a second BlogX weblog is selected, a click still opens one dialog.
                combo.SelectedIndex = 2;
                Application.DoEvents();
                // opened records each CategoryForm once. The timer closes any visible one so the
                // blocking click returns, and a second dialog would appear as a second entry.
                HashSet<Form> opened = new HashSet<Form>();
                using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
                {
                    closer.Interval = 50;
                    closer.Tick += delegate
                    {
                        foreach (CategoryForm dialog in Application.OpenForms.OfType<CategoryForm>().Where(open => open.Visible && opened.Add(open)).ToArray())
                        {
                            dialog.Close();
                        }
                    };
                    closer.Start();
                    App.Click(form, "menuItemCategories");
                }
                Assert.Single(opened);

                // Going back to the DotText weblog makes a MetaWeblog client again and reloads the
                // server's three categories.
                combo.SelectedIndex = 0;
                Application.DoEvents();
                Assert.IsType<MetaWeblogClient>(BlogClient.Current);
                Assert.Equal(3, SubMenu(form, "menuItemCategories").Length);
            }
        }

        [Fact]
        public void PublishSendsHtmlWithCategoriesAndUpdateEditsTheSamePost()
        {
            // The same flow runs for both tools, each on its own started form.
            foreach (Weblog weblog in new[] { DotText(), BlogX() })
            {
                using (MainForm form = App.Start(weblog, weblog))
                {
                    // The tool name in the title keeps the two posts apart, since BlogServer.Post
                    // looks posts up by title.
                    string title = "Post on " + weblog.BlogTool;
                    if (weblog.BlogTool == BlogTool.BlogX)
                    {
                        App.WhenShown(dialog =>
                        {
                            // BlogX takes categories as typed text; Done keeps "随笔", which the
                            // post must then carry.
                            App.Get<TextBox>(dialog, "categoryTextBox").Text = "随笔";
                            App.Click(dialog, "menuItemDone");
                        });
                        App.Click(form, "menuItemCategories");
                        // Cancel keeps the category taken with Done.
                        App.WhenShown(dialog =>
                        {
                            App.Get<TextBox>(dialog, "categoryTextBox").Text = "草稿";
                            App.Click(dialog, "menuItemCancel");
                        });
                        App.Click(form, "menuItemCategories");
                    }
                    else
                    {
                        // Item 1 is the second category the server sent. Clicking checks it, and
                        // the checked item is sent with the post.
                        MenuItem category = App.Get<MenuItem>(form, "menuItemCategories").MenuItems[1];
                        category.PerformClick();
                        Assert.True(category.Checked);
                    }
                    // The body traces to the expected HTML: [b]world[/b] becomes
                    // <strong>world</strong>, the CRLF becomes <br />, and <ok> is escaped.
                    Type(form, title, "Hello [b]world[/b]\r\n<ok>");
                    App.Click(form, "menuPost");

                    Dictionary<string, object> post = BlogServer.Post(title);
                    Assert.Equal("Hello <strong>world</strong><br />&lt;ok&gt;", post["description"]);
                    Assert.Equal(new object[] { weblog.BlogTool == BlogTool.BlogX ? "随笔" : "技术" }, post["categories"]);
                    // The id the server returned is stored on the entry, which is how the next
                    // click updates instead of creating.
                    Assert.Equal(post["postid"], BlogEntry.Current.Id);
                    Assert.True(App.Get<Label>(form, "successLabel").Visible);
                    // After a first publish the post item's text changes to the update wording,
                    // and the entry is kept among the weblog's entries.
                    Assert.Equal("更新", App.Get<MenuItem>(form, "menuPost").Text);
                    Assert.Contains(BlogEntry.Current, Weblog.Current.Entries);

                    App.Get<TextBox>(form, "bodyTextBox").Text = "Changed";
                    // The second click edits the same server post: its description changes and its
                    // edits counter reaches 1, with no new post under the title.
                    App.Click(form, "menuPost");
                    post = BlogServer.Post(title);
                    Assert.Equal("Changed", post["description"]);
                    Assert.Equal(1, post["edits"]);
                }
            }
        }

        [Fact]
        public void PublishRefusesABlankPostAndShowsTheServersFaultOrTheConnectionMessage()
        {
            Weblog wrongPassword = DotText();
            // The current weblog is DotText with a wrong password; the second, on port 9, has no
            // server behind it.
            wrongPassword.Password = "wrong";
            Weblog noServer = App.NewWeblog("none", BlogTool.DasBlog, "http://127.0.0.1:9/blogger.aspx");
            using (MainForm form = App.Start(wrongPassword, wrongPassword, noServer))
            {
                // An empty title is refused before any request, with the first message.
                Type(form, "", "Body");
                Assert.Equal("所需的标题和文本", Show(form, "menuPost"));
                Type(form, "Refused", "Body");
                // The server's fault text is shown, and nothing is stored: no Id and no saved
                // entry.
                Assert.Equal("用户名或密码不正确", Show(form, "menuPost"));
                Assert.Null(BlogEntry.Current.Id);
                Assert.Empty(Weblog.Current.Entries);

                // Switching to the port-9 weblog gives the connection message in place of a server
                // fault.
                App.Get<ComboBox>(form, "comboBlog").SelectedIndex = 1;
                Type(form, "Unsent", "Body");
                Assert.Equal("连接到您的博客站点发生问题。 \r\n 请检查您是否已连接到互联网", Show(form, "menuPost"));
            }
        }

        [Fact]
        public void PostPropertiesCarryThePublishTimeAndTagsIntoThePost()
        {
            Weblog weblog = BlogServer.Weblog("generic", BlogTool.GenericMetaWeblog, "/xmlrpc");
            weblog.HourOffset = 8;
            using (MainForm form = App.Start(weblog, weblog))
            {
                App.WhenShown(dialog =>
                {
                    App.Get<CheckBox>(dialog, "useDateTimePicker").Checked = true;
                    // With the picker on, this local time is sent as the post date after the
                    // weblog's hour offset is taken off.
                    App.Get<DateTimePicker>(dialog, "dateTimePicker").Value = new DateTime(2026, 1, 2, 10, 30, 0);
                    // Tags are split at commas and trimmed, so "web log" and "日记" become two tags
                    // in this order.
                    App.Get<TextBox>(dialog, "tagBox").Text = "web log, 日记";
                    App.Click(dialog, "menuDone");
                });
                App.Click(form, "menuItemProperties");
                Type(form, "With properties", "Body");
                App.Click(form, "menuPost");

                // The server records the date in the compact XML-RPC form yyyyMMddTHH:mm:ss.
                Dictionary<string, object> post = BlogServer.Post("With properties");
                // Greenwich time: local time less the weblog's hour offset.
                Assert.Equal("20260102T02:30:00", post["dateCreated"]);
                Assert.Equal("Body<br /><br /><div>Technorati tags: <a href=\"http://technorati.com/tag/web+log\" rel=\"tag\">web log</a>, "
                    + "<a href=\"http://technorati.com/tag/日记\" rel=\"tag\">日记</a></div>", post["description"]);
            }
        }

        /// <summary>
        /// Picks the file in the picture dialog.
        /// </summary>
        private static void ChoosePicture(Form dialog, string path)
        {
            // Finds the file name box as the only plain ComboBox with empty text, sets the path,
            // and presses the button titled Open. Single throws if the dialog's controls don't
            // give exactly one of each.
            dialog.Controls.OfType<ComboBox>().Single(combo => combo.GetType() == typeof(ComboBox) && combo.Text == "").Text = path;
            dialog.Controls.OfType<Button>().Single(button => button.Text == "Open").PerformClick();
        }

        [Fact]
        public void InsertImageFromFileUploadsItAndInsertsItsUrl()
        {
            string picture = Path.Combine(Path.GetTempPath(), "picture.png");
            // A small file whose exact bytes are compared after the download below.
            File.WriteAllBytes(picture, new byte[] { 137, 80, 78, 71, 1, 2, 3 });
            using (MainForm form = App.Start(DotText(), DotText()))
            {
                TextBox body = App.Get<TextBox>(form, "bodyTextBox");
                body.Focus();
                Application.DoEvents();
                // Invoking OnPopup runs the Edit menu's enabling logic with the body box focused,
                // as opening the menu would, so the Enabled check sees the result.
                typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(App.Get<MenuItem>(form, "menuEdit"), new object[] { EventArgs.Empty });
                Assert.True(App.Get<MenuItem>(form, "menuInsertImage").Enabled);

                App.WhenShown(dialog => ChoosePicture(dialog, picture));
                App.Click(form, "menuInsertImage");

                // The server keys uploaded media by stored path; the one ending in the file's name
                // is this upload.
                string url = ((Dictionary<string, object>)BlogServer.State()["media"]).Keys.Single(path => path.EndsWith("picture.png"));
                // The body receives the absolute URL in brackets, and downloading it returns the
                // same bytes.
                Assert.Equal("[" + BlogServer.Url(url) + "]", body.Text);
                using (WebClient client = new WebClient())
                {
                    Assert.Equal(File.ReadAllBytes(picture), client.DownloadData(BlogServer.Url(url)));
                }
            }

            // A site that refuses the upload.
            Weblog refusing = DotText();
            // With the wrong password the upload is refused.
            refusing.Password = "wrong";
            using (MainForm form = App.Start(refusing, refusing))
            {
                string message = null;
                App.WhenShown(dialog =>
                {
                    // Queued inside the picture dialog's callback, before Open is pressed, so the
                    // refusal's message box is the next form caught.
                    App.WhenShown(box =>
                    {
                        message = App.MessageText(box);
                        box.Close();
                    });
                    ChoosePicture(dialog, picture);
                });
                App.Click(form, "menuInsertImage");
                // The message is the same text BlogXClient uses for unsupported operations, and
                // the body stays empty.
                Assert.Equal("所选的站点不支持此选项", message);
                Assert.Equal("", App.Get<TextBox>(form, "bodyTextBox").Text);
            }
        }

        [Fact]
        public void SavedEntriesReopenRemoveAndClearAndKeepTheRemovals()
        {
            using (MainForm form = App.Start(DotText(), DotText()))
            {
                Type(form, "First", "First body");
                // Two entries are saved, each followed by New, so the list holds First then Second
                // and the boxes start empty.
                App.Click(form, "menuItemSaveEntry");
                App.Click(form, "menuItemNew");
                Type(form, "Second", "Second body");
                App.Click(form, "menuItemSaveEntry");
                App.Click(form, "menuItemNew");

                App.WhenShown(dialog =>
                {
                    // Index 0 is First, since the list keeps save order; Edit loads it back into
                    // the main window's boxes.
                    App.Get<ListBox>(dialog, "entryList").SelectedIndex = 0;
                    App.Click(dialog, "menuItemEdit");
                });
                App.Click(form, "menuEntries");
                Assert.Equal("First", App.Get<TextBox>(form, "titleTextBox").Text);
                Assert.Equal("First body", App.Get<TextBox>(form, "bodyTextBox").Text);

                App.WhenShown(dialog =>
                {
                    App.Get<ListBox>(dialog, "entryList").SelectedIndex = 1;
                    // Deleting index 1 removes Second, and Done writes the removal to Weblogs.xml.
                    App.Click(dialog, "menuItemDelete");
                    App.Click(dialog, "menuDone");
                });
                App.Click(form, "menuEntries");
                Assert.Equal("First", Assert.Single(App.SavedWeblogs()[0].Entries).Title);

                App.WhenShown(dialog =>
                {
                    // Clear empties the list; after Done the saved weblog has no entries.
                    App.Click(dialog, "menuClear");
                    App.Click(dialog, "menuDone");
                });
                App.Click(form, "menuEntries");
                Assert.Empty(App.SavedWeblogs()[0].Entries);
            }
        }

        [Fact]
        public void PingSendsTheWeblogToEachCheckedServerAndReportsAFailedOne()
        {
            Weblog weblog = DotText();
            // A non-ASCII name checks that the name reaches the ping servers unchanged.
            weblog.Name = "日记";
            using (MainForm form = App.Start(weblog, weblog))
            {
                // DefaultWebProxy is process-wide, so the old value is put back in finally
                // whatever happens in the dialog.
                IWebProxy proxy = WebRequest.DefaultWebProxy;
                string progress = null, failure = null;
                try
                {
                    App.WhenShown(dialog =>
                    {
                        foreach (string box in new[] { "checkTechnorati", "checkWeblogsCom", "checkYahoo", "checkFeedster" })
                        {
                            App.Get<CheckBox>(dialog, box).Checked = true;
                        }
                        // As the start command's http_proxy does, the fixed ping hosts reach the server.
                        WebRequest.DefaultWebProxy = new WebProxy(BlogServer.Url("/"));
                        // Four checked servers give four pings in this order, after which the
                        // progress label reads the text asserted below.
                        App.Click(dialog, "menuItemPing");
                        progress = App.Get<Label>(dialog, "labelPingProgress").Text;

                        // The URL as edited in the box is the one announced.
                        App.Get<CheckBox>(dialog, "checkWeblogsCom").Checked = false;
                        App.Get<CheckBox>(dialog, "checkYahoo").Checked = false;
                        App.Get<CheckBox>(dialog, "checkFeedster").Checked = false;
                        App.Get<TextBox>(dialog, "urlTextBox").Text = BlogServer.Url("/edited/");
                        App.Click(dialog, "menuItemPing");

                        App.Get<CheckBox>(dialog, "checkTechnorati").Checked = false;
                        App.Get<CheckBox>(dialog, "checkFeedster").Checked = true;
                        // A proxy on port 9 makes the remaining checked ping fail with the
                        // connection message, and no ping is recorded for it.
                        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9/");
                        failure = Show(dialog, "menuItemPing");
                        App.Click(dialog, "menuItemCancel");
                    });
                    App.Click(form, "menuItemPing");
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                }
                Assert.Equal("  Servers pinged", progress);
                Assert.Equal("连接到您的博客站点发生问题。 \r\n 请检查您是否已连接到互联网", failure);
                var pings = ((object[])BlogServer.State()["pings"]).Cast<Dictionary<string, object>>().ToArray();
                // Five pings: the four from the first round, then the one left checked in the
                // second; the failed third round adds none.
                Assert.Equal(new[] { "rpc.technorati.com", "rpc.weblogs.com", "api.my.yahoo.com", "api.feedster.com", "rpc.technorati.com" }, pings.Select(ping => (string)ping["host"]));
                // The first four carry the weblog's name and BlogUrl; the fifth carries the edited
                // URL.
                Assert.All(pings.Take(4), ping => Assert.Equal(new object[] { "日记", weblog.BlogUrl }, new[] { ping["name"], ping["url"] }));
                Assert.Equal(BlogServer.Url("/edited/"), pings[4]["url"]);
            }

            // Pings to one server, one after another, each get through.
            for (int round = 0; round < 3; round++)
            {
                new XmlRpcPinger(BlogServer.Url("/RPC2"), "日记", weblog.BlogUrl).Ping();
            }
            Assert.Equal(8, ((object[])BlogServer.State()["pings"]).Length);
        }

        [Fact]
        public void ViewBlogAndAboutsLinksOpenTheBrowser()
        {
            Weblog weblog = DotText();
            using (MainForm form = App.Start(weblog, weblog))
            {
                // View blog opens the weblog's BlogUrl, read back from the browser log.
                Assert.Equal(weblog.BlogUrl, BrowserLog(() => App.Click(form, "menuItemViewBlog")));

                string version = null, site = null;
                App.WhenShown(about =>
                {
                    version = App.Get<Label>(about, "labelVersion").Text;
                    // OnClick is invoked by reflection to fire the link label's click handler
                    // without a real mouse click.
                    site = BrowserLog(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(App.Get<LinkLabel>(about, "siteLink"), new object[] { EventArgs.Empty }));
                    about.Close();
                });
                App.Click(form, "menuAbout");
                // The version label shows the main assembly's version in full.
                Assert.Equal(typeof(MainForm).Assembly.GetName().Version.ToString(), version);
                Assert.Equal("http://www.author-site.example", site);
            }
        }
    }
}
