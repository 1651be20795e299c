/*
 * Keeps the blog client's shared state in one object: the weblog list, the saved program config
 * and the last chosen blog tool. Building the instance loads both XML files from a subfolder of
 * the user's application data folder, and creates that folder when a file is missing and the
 * folder is absent. SaveSettings rebuilds the config from the currently selected weblog and writes
 * both files back with XmlSerializer. The save methods do not create the folder, so they rely on
 * the load at construction having run first. DeriveEndPoint is static and touches none of this
 * state; it fetches the blog page and its RSD file over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;

namespace Syveren.Blogging
{
    /// <summary>
    /// Maintains blog client program state.
    /// </summary>
    public sealed class BlogManager
    {
        #region data members

        /// <summary>
        /// Both files sit in the same application data subfolder; LoadWeblogs and SaveWeblogs use
        /// the first, LoadConfig and SaveConfig the second.
        /// </summary>
        private const string weblogFileName = "Weblogs.xml";
        private const string configFileName = "Config.xml";

        BlogTool currentBlogTool;
        /// <summary>
        /// Starts empty, so callers see an empty list when no weblog file exists. LoadWeblogs
        /// assigns a new list object, so references taken before a load keep pointing at the old
        /// list.
        /// </summary>
        List<Weblog> weblogs = new List<Weblog>();
        /// <summary>
        /// Replaced by LoadConfig when a config file exists, and rebuilt from scratch each time
        /// SaveSettings runs.
        /// </summary>
        Config savedConfig = new Config();

        #endregion

        #region construction/final

        /// <summary>
        /// Built by the static field initializer, so the settings files are read before Instance
        /// first returns. An exception thrown while reading them surfaces as a
        /// TypeInitializationException on that access.
        /// </summary>
        private static readonly BlogManager instance = new BlogManager();

        /// <summary>
        /// Gets the singleton instance of this object.
        /// </summary>
        public static BlogManager Instance
        {
            get { return BlogManager.instance; }
        }

        /// <summary>
        /// Constucts a BlogManager.
        /// </summary>
        private BlogManager()
        {
            // Runs both loads, which also create the application data subfolder when it is
            // missing; SaveConfig and SaveWeblogs open their files without creating it.
            LoadSettings();
        }

        #endregion

        #region accessors

        /// <summary>
        /// Gets or sets the BlogTool last selected by the user.
        /// </summary>
        public BlogTool CurrentBlogTool
        {
            get { return this.currentBlogTool; }
            set { this.currentBlogTool = value; }
        }

        /// <summary>
        /// Gets or sets the list of Weblogs known to the blog client.
        /// </summary>
        public List<Weblog> Weblogs
        {
            get { return this.weblogs; }
            set { this.weblogs = value; }
        }

        /// <summary>
        /// Gets or sets values saved in config files.
        /// </summary>
        public Config SavedConfig
        {
            get { return this.savedConfig; }
            set { this.savedConfig = value; }
        }

	    #endregion

        #region methods

        /// <summary>
        /// Replaces the weblog list with the one deserialized from the weblog file and returns
        /// whether a list was read. Without a file, it leaves the current list untouched, creates
        /// the subfolder if needed and returns false. A malformed file makes Deserialize throw, and
        /// the exception passes to the caller.
        /// </summary>
        public bool LoadWeblogs()
        {
            string applicationDataFolderPath = System.IO.Path.Combine(
                                                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                    "Diarist2");

            string filePath = System.IO.Path.Combine(applicationDataFolderPath, weblogFileName);

            // if configuration file exists
            if (System.IO.File.Exists(filePath))
            {
                // deserialize
                XmlSerializer serializer = new XmlSerializer(typeof(List<Weblog>));

                using (FileStream fs = new FileStream(filePath, System.IO.FileMode.Open))
                {
                    using (XmlReader reader = XmlReader.Create(fs))
                    {
                        weblogs = (List<Weblog>)serializer.Deserialize(reader);
                    }
                }

                return weblogs != null;
            }
            else
            {
                // if the configuration file folder doesn't exist
                if (!System.IO.Directory.Exists(applicationDataFolderPath))
                {
                    System.IO.Directory.CreateDirectory(applicationDataFolderPath);
                }

                return false;
            }
        }


        public void SaveWeblogs()
        {
            if (weblogs != null)
            {
                string configFilePath = System.IO.Path.Combine(
                            System.IO.Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                "Diarist2"),
                            weblogFileName);

                XmlSerializer serializer = new XmlSerializer(typeof(List<Weblog>));

                // FileMode.Create truncates an existing file, so the old contents are gone even if
                // serialization then fails partway through.
                using (System.IO.Stream stream = new FileStream(configFilePath, System.IO.FileMode.Create))
                {
                    // Written as UTF-16; LoadWeblogs reads it back through XmlReader, which takes
                    // the encoding from the document itself.
                    using (XmlWriter xmlWriter = new XmlTextWriter(stream, Encoding.Unicode))
                    {
                        serializer.Serialize(xmlWriter, weblogs);
                    }
                }
            }
        }

        /// <summary>
        /// Save program config to file.
        /// </summary>
        private void SaveConfig()
        {
            string configFilePath = System.IO.Path.Combine(
                        System.IO.Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            "Diarist2"),
                        configFileName);

            XmlSerializer serializer = new XmlSerializer(typeof(Config));

            using (System.IO.Stream stream = new FileStream(configFilePath, System.IO.FileMode.Create))
            {
                using (XmlWriter xmlWriter = new XmlTextWriter(stream, Encoding.Unicode))
                {
                    // Writes whatever SavedConfig currently holds, which is why SaveSettings
                    // builds the new Config before calling this.
                    serializer.Serialize(xmlWriter, this.SavedConfig);
                }
            }
        }

        /// <summary>
        /// Load config from file.
        /// </summary>
        private void LoadConfig()
        {
            string applicationDataFolderPath = System.IO.Path.Combine(
                                                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                    "Diarist2");

            string configFilePath = System.IO.Path.Combine(applicationDataFolderPath, configFileName);

            // if configuration file exists
            if (System.IO.File.Exists(configFilePath))
            {
                // deserialize
                XmlSerializer serializer = new XmlSerializer(typeof(Config));

                using (FileStream fs = new FileStream(configFilePath, System.IO.FileMode.Open))
                {
                    using (XmlReader reader = XmlReader.Create(fs))
                    {
                        // Replaces SavedConfig outright; members absent from the file keep the
                        // Config defaults, a null ConfirmPublish and an empty selected id.
                        this.SavedConfig = (Config)serializer.Deserialize(reader);
                    }
                }
            }
            else
            {
                // if the configuration file folder doesn't exist
                if (!System.IO.Directory.Exists(applicationDataFolderPath))
                {
                    System.IO.Directory.CreateDirectory(applicationDataFolderPath);
                }
            }
        }

        /// <summary>
        /// Saves some client application settings.
        /// </summary>
        public void SaveSettings()
        {
            // Defaults to false, so a config whose ConfirmPublish was never set is written with
            // false from then on.
            bool confirmPublish = false;

            // keep the bool request if a config is loaded
            if (this.savedConfig != null && this.savedConfig.ConfirmPublish.HasValue)
            {
                confirmPublish = this.savedConfig.ConfirmPublish.Value;
            }
            
            // The selected weblog's UniqueId is what gets stored; with no current weblog the saved
            // id is Guid.Empty.
            if (Weblog.Current != null)
            {
                this.savedConfig = new Config(Weblog.Current.UniqueId);
            }
            else
            {
                this.savedConfig = new Config();
            }

            // restore the persisted bool request
            this.savedConfig.ConfirmPublish = confirmPublish;

            // Config is written before the weblog list; if SaveConfig throws, the weblog file is
            // not written.
            SaveConfig();
            SaveWeblogs();
        }

        /// <summary>
        /// Loads previously saved settings.
        /// </summary>
        public void LoadSettings()
        {
            // The boolean from LoadWeblogs is ignored; a missing weblog file just leaves the empty
            // list in place.
            LoadWeblogs();
            LoadConfig();
        }

        /// <summary>
        /// Finds a blog's MetaWeblog endpoint by RSD discovery. It fetches the page at blogUrl,
        /// finds a link tag whose type is application/rsd+xml, fetches the file named by its href,
        /// and returns the apiLink of the api element named MetaWeblog. A step that finds nothing
        /// leaves the empty string as the result.
        /// </summary>
        public static string DeriveEndPoint(string blogUrl)
        {
            if (string.IsNullOrEmpty(blogUrl))
            {
                return string.Empty;
            }

            if (!blogUrl.ToLower().StartsWith("http"))
            {
                blogUrl = string.Format("http://{0}", blogUrl);
            }

            // get the HTML file at blog.url
            //
            string htmlBlogPage = string.Empty;
            string endPoint = string.Empty;

            // The request is created before the try block, so a URL that cannot be parsed throws
            // to the caller instead of yielding an empty string.
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(blogUrl);
            request.Method = "GET";

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        htmlBlogPage = reader.ReadToEnd();
                    }
                }

                if (!string.IsNullOrEmpty(htmlBlogPage))
                {
                    // look for <link type="application/rsd+xml" ...
                    Regex linkRegex = new Regex(
                        @"(?<rsdLink><link[^>]*type=""application\/rsd\+xml""[^>]*>)",
                        RegexOptions.IgnoreCase);

                    // look for href="file[.rsd]"
                    Regex hrefRegex = new Regex(
                        @"href=""(?<rsdFile>\S*)""",
                        RegexOptions.IgnoreCase);

                    // Only the first RSD link in the page is used. Both patterns need
                    // double-quoted attribute values. The href is searched only inside the matched
                    // link tag, so an href on another tag is never picked up.
                    Match linkMatch = linkRegex.Match(htmlBlogPage);

                    if (linkMatch.Success)
                    {
                        Match hrefMatch = hrefRegex.Match(
                                                        linkMatch.Groups["rsdLink"].Value);

                        if (hrefMatch.Success)
                        {
                            // get the rsd file
                            //
                            string rsdPageContents = string.Empty;

                            // A relative RSD path is resolved against the blog URL.
                            request = (HttpWebRequest)HttpWebRequest.Create(new Uri(new Uri(blogUrl), hrefMatch.Groups["rsdFile"].Value));
                            request.Method = "GET";

                            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            {
                                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                                {
                                    rsdPageContents = reader.ReadToEnd();

                                    // look for <api name="MetaWeblog" ... >
                                    Regex apiRegex = new Regex(
                                        @"(?<api><api[^>]*name=""MetaWeblog""[^>]*>)",
                                        RegexOptions.IgnoreCase);

                                    // Only the first api element named MetaWeblog counts, and the
                                    // name comparison ignores case.
                                    Match apiMatch = apiRegex.Match(rsdPageContents);
                                    if (apiMatch.Success)
                                    {
                                        Regex endPointRegex = new Regex(
                                            @"apiLink=""(?<endpoint>\S*)""",
                                            RegexOptions.IgnoreCase);

                                        Match endPointMatch = endPointRegex.Match(apiMatch.Groups["api"].Value);
                                        // If the api tag has no apiLink attribute, the failed
                                        // match's group value is the empty string, so the result
                                        // stays empty.
                                        endPoint = endPointMatch.Groups["endpoint"].Value;
                                    }
                                    //
                                    // end scan for <api name="MetaWeblog" ... />
                                }
                            }
                            //
                            // end get the rsd file
                        }
                    }
                }
            }
            catch
            {
                // Network errors, HTTP error statuses and RSD address errors raised inside the try
                // all end here and give the empty string, the same result as a page with no
                // discovery link.
                endPoint = string.Empty;
            }

            return endPoint;
        }

	    #endregion
    }
}
