/*
 * Drives the main window through its menu items and dialogs with no reachable server. Each test
 * starts from settings written and read back by App.Start. Dialogs are answered from App.WhenShown
 * callbacks queued before the click that opens them, because that click blocks in the dialog's
 * modal loop until the callback ends it. Checks read the forms' private fields, the static
 * Weblog.Current and BlogEntry.Current, and the saved settings files.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Xunit;

namespace Syveren.Blogging.Tests
{
    /// <summary>
    /// The jobs that need no server, driven through the main window and its dialogs. The
    /// weblogs point at a closed port.
    /// </summary>
    public class LocalJobTests
    {
        private static Weblog DotText()
        {
            return App.NewWeblog("dottext", BlogTool.DotText, "http://127.0.0.1:9/services/metablogapi.aspx");
        }

        [Fact]
        public void StartShowsTheSavedWeblogAsCurrentWithAClientForItsTool()
        {
            Weblog blogX = App.NewWeblog("blogx", BlogTool.BlogX, "http://127.0.0.1:9/BlogXEditing.asmx");
            Weblog dotText = DotText();
            // dotText is both the selected weblog and the second one saved, so this checks that
            // the saved selection wins after reload, not list order.
            using (MainForm form = App.Start(dotText, blogX, dotText))
            {
                // UniqueId is compared rather than the object, since LoadSettings builds new
                // Weblog instances from the files.
                Assert.Equal(dotText.UniqueId, Weblog.Current.UniqueId);
                Assert.Same(Weblog.Current, App.Get<ComboBox>(form, "comboBlog").SelectedItem);
                MetaWeblogClient client = Assert.IsType<MetaWeblogClient>(BlogClient.Current);
                Assert.Equal(dotText.Url, client.EndPoint);
                // These two flags are what the DotText tool gets from the factory; no server is
                // needed to read them.
                Assert.False(client.UseUniversalDate);
                Assert.True(client.AlwaysInsertCurrentDateTime);
                // No server answers, so the categories menu offers to try again.
                Assert.Equal("< 加载类别 >", App.Get<MenuItem>(form, "menuItemCategories").MenuItems[0].Text);
            }
        }

        [Fact]
        public void EditMenusToggleMarkupAndInsertLinks()
        {
            using (MainForm form = App.Start(DotText(), DotText()))
            {
                TextBox body = App.Get<TextBox>(form, "bodyTextBox");
                body.Text = "hello world";
                body.Focus();
                Application.DoEvents();

                // Select(6, 5) covers "world", which the bold item wraps. Select(6, 12) then
                // covers "[b]world[/b]" (5 letters plus 7 tag characters), and the context bold
                // item removes the tags, so the same action toggles.
                body.Select(6, 5);
                App.Click(form, "menuItemBold");
                Assert.Equal("hello [b]world[/b]", body.Text);
                body.Select(6, 12);
                App.Click(form, "contextBold");
                Assert.Equal("hello world", body.Text);
                body.Select(0, 5);
                App.Click(form, "menuItemItalic");
                // With no selection, the paragraph item inserts [p/] at the caret; the expected
                // text shows it lands right after [/i].
                body.SelectionLength = 0;
                App.Click(form, "menuInsertParagraph");
                Assert.Equal("[i]hello[/i][p/] world", body.Text);

                body.Select(body.Text.Length - 5, 5);
                // The link typed contains an apostrophe. The box keeps only the selected word in
                // brackets, while the HTML check below shows the apostrophe dropped from the href.
                App.WhenShown(dialog =>
                {
                    App.Get<TextBox>(dialog, "linkTextBox").Text = "http://example.org/it's";
                    App.Click(dialog, "menuDone");
                });
                App.Click(form, "menuInsertlink");
                Assert.Equal("[i]hello[/i][p/] [world]", body.Text);

                // With an empty selection at 0, the image link goes in brackets at the very start.
                // Its description appears only in the HTML, as alt and title.
                body.Select(0, 0);
                App.WhenShown(dialog =>
                {
                    App.Get<TextBox>(dialog, "linkTextBox").Text = "http://example.org/a.png";
                    App.Get<TextBox>(dialog, "descriptionTextBox").Text = "a picture";
                    App.Click(dialog, "menuDone");
                });
                App.Click(form, "menuInsertImageLink");
                Assert.Equal("[http://example.org/a.png][i]hello[/i][p/] [world]", body.Text);

                // The box text is copied into the current entry so ContentToHtml works on exactly
                // what was typed.
                BlogEntry.Current.Content = body.Text;
                Assert.Equal("<img src=\"http://example.org/a.png\" style=\"border: 0 none inherit\" alt=\"a picture\" title=\"a picture\" /> "
                    + "<em>hello</em><p /> <a href=\"http://example.org/its\">world</a>", BlogEntry.Current.ContentToHtml());

                // Cut, copy, paste and select all act on the box that last had focus.
                TextBox title = App.Get<TextBox>(form, "titleTextBox");
                title.Text = "My title";
                title.Focus();
                Application.DoEvents();
                // Select all and Cut empty the title and leave "My title" on the clipboard. The
                // context Paste and the menu Paste each insert it, giving the text twice.
                App.Click(form, "menuItemAll");
                App.Click(form, "menuItemCut");
                Assert.Equal("", title.Text);
                App.Click(form, "contextPaste");
                App.Click(form, "menuItemPaste");
                Assert.Equal("My titleMy title", title.Text);

                // The link dialog pastes from the same clipboard.
                string pasted = null;
                App.WhenShown(dialog =>
                {
                    TextBox link = App.Get<TextBox>(dialog, "linkTextBox");
                    link.Focus();
                    Application.DoEvents();
                    App.Click(dialog, "menuItemAll");
                    // The dialog's own Paste gets the clipboard text left by the cut above, so
                    // both forms share one clipboard.
                    App.Click(dialog, "menuItemPaste");
                    pasted = link.Text;
                    // Closing without Done ends the modal loop so the main window's click returns.
                    dialog.Close();
                });
                App.Click(form, "menuInsertlink");
                Assert.Equal("My title", pasted);
            }
        }

        [Fact]
        public void SaveSettingsWritesWhatTheNextStartReads()
        {
            Weblog weblog = DotText();
            using (MainForm form = App.Start(weblog, weblog))
            {
                App.Get<TextBox>(form, "titleTextBox").Text = "Kept";
                App.Get<TextBox>(form, "bodyTextBox").Text = "Kept body";
                // The entry is stored in the weblog first; menuItemSaveConfig then writes the
                // settings, checked by Config.xml existing.
                App.Click(form, "menuItemSaveEntry");
                App.Click(form, "menuItemSaveConfig");
            }
            Assert.True(File.Exists(Path.Combine(App.SettingsFolder, "Config.xml")));

            // Emptying the list before loading means anything found afterwards came from the
            // files.
            BlogManager.Instance.Weblogs.Clear();
            BlogManager.Instance.LoadSettings();
            // The form is built but not shown; the asserts read the static state left by
            // LoadSettings.
            using (MainForm form = new MainForm())
            {
                Assert.Equal(weblog.UniqueId, Weblog.Current.UniqueId);
                Assert.Equal("dottext", Weblog.Current.Name);
                BlogEntry saved = Assert.Single(Weblog.Current.Entries);
                Assert.Equal("Kept body", saved.Content);
            }
        }

        [Fact]
        public void ConfirmPublishAsksFirstAndIsKept()
        {
            using (MainForm form = App.Start(DotText(), DotText()))
            {
                // One click turns the option on; the Checked mark is what SaveConfig later stores.
                App.Click(form, "menuConfirmPublish");
                Assert.True(App.Get<MenuItem>(form, "menuConfirmPublish").Checked);
                App.Get<TextBox>(form, "titleTextBox").Text = "Title";
                App.Get<TextBox>(form, "bodyTextBox").Text = "Body";

                // Answering No stops the publish before any request, so the entry keeps a null Id.
                Assert.Equal("现在发布？", App.Answer(form, "menuPost", DialogResult.No));
                Assert.Null(BlogEntry.Current.Id);
                App.Click(form, "menuItemSaveConfig");
            }

            // Only the saved files carry the option into this second form, so the check below
            // proves it was written.
            BlogManager.Instance.LoadSettings();
            using (MainForm form = new MainForm())
            {
                Assert.True(App.Get<MenuItem>(form, "menuConfirmPublish").Checked);
            }
        }

        [Fact]
        public void NewEntryClearsTheBoxesAndExitSavesUnsavedChanges()
        {
            Weblog weblog = DotText();
            // No using block here, because Exit disposes the form itself, which the test checks.
            MainForm form = App.Start(weblog, weblog);
            BlogEntry first = BlogEntry.Current;
            App.Get<TextBox>(form, "titleTextBox").Text = "Draft";
            App.Get<TextBox>(form, "bodyTextBox").Text = "Draft body";

            // New replaces the current entry with one tied to the same weblog through
            // WeblogUniqueId and empties both boxes.
            App.Click(form, "menuItemNew");
            Assert.NotSame(first, BlogEntry.Current);
            Assert.Equal(weblog.UniqueId, BlogEntry.Current.WeblogUniqueId);
            Assert.Equal("", App.Get<TextBox>(form, "titleTextBox").Text);
            Assert.Equal("", App.Get<TextBox>(form, "bodyTextBox").Text);

            App.Get<TextBox>(form, "bodyTextBox").Text = "Unsaved body";
            // Exit writes the unsaved body into Weblogs.xml, read back through SavedWeblogs.
            App.Click(form, "menuItemExit");
            Assert.True(form.IsDisposed);
            Assert.Equal("Unsaved body", Assert.Single(App.SavedWeblogs()[0].Entries).Content);
        }

        [Fact]
        public void InputPanelResizesTheMainPanelAndTheConfigurationTabs()
        {
            using (MainForm form = App.Start(DotText(), DotText()))
            {
                InputPanel panel = App.Get<InputPanel>(form, "inputPanel");
                Panel panelMain = App.Get<Panel>(form, "panelMain");
                // With the panel shown, panelMain fills the client height less the panel's
                // 80-pixel Bounds, e.g. 300 gives 220. Hidden, it takes the client height less
                // half the title box's height.
                panel.Enabled = true;
                Assert.Equal(form.ClientRectangle.Height - panel.Bounds.Height, panelMain.Height);
                panel.Enabled = false;
                Assert.Equal(form.ClientRectangle.Height - App.Get<TextBox>(form, "titleTextBox").Height / 2, panelMain.Height);

                int tabsHeight = 0, expected = -1;
                // The settings dialog has its own input panel; enabling it shrinks the tab control
                // the same way. The values are read inside the callback before Cancel closes the
                // dialog.
                App.WhenShown(dialog =>
                {
                    InputPanel configPanel = App.Get<InputPanel>(dialog, "configInputPanel");
                    configPanel.Enabled = true;
                    tabsHeight = App.Get<TabControl>(dialog, "tabControl").Height;
                    expected = dialog.ClientRectangle.Height - configPanel.Bounds.Height;
                    App.Click(dialog, "menuCancel");
                });
                App.Click(form, "menuItemEditSelectedSettings");
                Assert.Equal(expected, tabsHeight);
            }
        }
    }
}
