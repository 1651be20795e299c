/*
 * Checks rules with no forms or server: BlogEntry's markup-to-HTML conversion and its handling of
 * typed <br> tags, Weblog's change events, the client and flags BlogClientFactory gives each
 * BlogTool, and BlogXClient answering unsupported calls locally.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Syveren.Blogging.Tests
{
    /// <summary>
    /// The rules the publishing jobs rest on: the markup sent as HTML and the client each tool
    /// gets.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ContentToHtmlEscapesAngleBracketsAndTurnsMarkupAndLineBreaksIntoHtml()
        {
            // Angle brackets become entities. A single CRLF becomes <br />, a double CRLF <p />,
            // [u] turns into <u>, and a [p]...[/p] pair into a <p> element.
            BlogEntry entry = new BlogEntry("t", "a<b>\r\nc\r\n\r\n[u]d[/u] [p]e[/p]");
            Assert.Equal("a&lt;b&gt;<br />c<p /><u>d</u> <p>e</p>", entry.ContentToHtml());

            // Breaks typed as HTML are kept as the user's own line breaks.
            entry.Content = "a<br>b<br/>c<br />d";
            // Assigning Content rewrites each of the three <br> spellings to CRLF, so the stored
            // text differs from what was assigned.
            Assert.Equal("a\r\nb\r\nc\r\nd", entry.Content);
        }

        [Fact]
        public void ContentToHtmlAppendsATechnoratiLinkForEachTag()
        {
            // Two <br /> follow the body, then one div with a link per tag in the order added. A
            // space becomes '+' in the URL and the apostrophe is dropped there, but it stays in
            // the link text.
            BlogEntry entry = new BlogEntry("t", "[b]x[/b]");
            entry.Tags.Add("web log");
            entry.Tags.Add("it's");
            Assert.Equal("<strong>x</strong><br /><br /><div>Technorati tags: "
                + "<a href=\"http://technorati.com/tag/web+log\" rel=\"tag\">web log</a>, "
                + "<a href=\"http://technorati.com/tag/its\" rel=\"tag\">it's</a></div>", entry.ContentToHtml());
        }

        [Fact]
        public void WeblogRaisesPropertyChangedWithTheNewValueInPlace()
        {
            // A listener reads the property by the name the event carries, as a binding does.
            Weblog weblog = new Weblog();
            List<string> seen = new List<string>();
            // Reading the property by reflection inside the handler proves the new value is
            // already stored when the event fires.
            weblog.PropertyChanged += (sender, e) => seen.Add(e.PropertyName + "=" + sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null));
            weblog.DisplayName = "日记";
            weblog.Url = "http://127.0.0.1:9/";
            Assert.Equal(new[] { "DisplayName=日记", "Url=http://127.0.0.1:9/" }, seen);
        }

        [Fact]
        public void EachToolGetsItsClient()
        {
            MetaWeblogClient communityServer = (MetaWeblogClient)BlogClientFactory.CreateBlogClient(BlogTool.CommunityServer, "u", "p", "http://127.0.0.1:9/");
            // CommunityServer keys categories by title and sends local time; DasBlog sends
            // universal time, keeps the entry's own date and can upload images.
            Assert.True(communityServer.UseTitleAsCategoryKey);
            Assert.False(communityServer.UseUniversalDate);

            MetaWeblogClient dasBlog = (MetaWeblogClient)BlogClientFactory.CreateBlogClient(BlogTool.DasBlog, "u", "p", "http://127.0.0.1:9/");
            Assert.True(dasBlog.UseUniversalDate);
            Assert.False(dasBlog.AlwaysInsertCurrentDateTime);
            Assert.True(dasBlog.CanUploadImages);

            Assert.IsType<MetaWeblogClient>(BlogClientFactory.CreateBlogClient(BlogTool.GenericMetaWeblog, "u", "p", "http://127.0.0.1:9/"));
            Assert.IsType<MetaWeblogClient>(BlogClientFactory.CreateBlogClient(BlogTool.SpacesMetaWeblog, "u", "p", "http://127.0.0.1:9/"));
            // BlogX is the only tool here checked through CanRetrieveCategories; its client type
            // is checked in the test below.
            Assert.False(BlogClientFactory.CreateBlogClient(BlogTool.BlogX, "u", "p", "http://127.0.0.1:9/").CanRetrieveCategories);
        }

        [Fact]
        public void BlogXAnswersWhatItsServiceLacksWithoutAskingIt()
        {
            // The endpoint is a closed port: none of these calls may reach it.
            BlogClient client = new BlogXClient("u", "p", "http://127.0.0.1:9/BlogXEditing.asmx");
            // The one-byte image is never sent; each call must come back Failed with the same
            // text.
            foreach (BlogResult result in new[] { client.GetCategories("b"), client.GetPost("1"), client.GetRecentPosts("b", 5), client.UploadImage("b", "a.png", new byte[1], "image/png") })
            {
                Assert.Equal(OperationStatus.Failed, result.Status);
                Assert.Equal("所选的站点不支持此选项", result.Error);
            }
        }
    }
}
