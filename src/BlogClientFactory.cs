using System.Text;

namespace Syveren.Blogging
{
	/// <summary>
	/// Provides methods for obtaining instances of BlogClient subclasses.
	/// </summary>
	public class BlogClientFactory
	{
		/// <summary>
		/// The constructor is private, so the class can't be instantiated; only the static method
		/// is used.
		/// </summary>
		private BlogClientFactory()
		{
		}

		/// <summary>
		/// Returns an instance of the BlogClient class appropriate for the metaweblog client with
		/// the given URL.
		/// </summary>
		/// <param name="blogTool">The name of the blog tool to which the given URL pertains.</param>
		/// <param name="userName">The user's user name.</param>
		/// <param name="password">The user's password.</param>
		/// <param name="blogUrl">The blog's URL.</param>
		/// <returns>An instance of a BlogClient subclass.</returns>
		public static BlogClient CreateBlogClient( BlogTool blogTool,
			string userName, string password, string blogUrl )
		{
			// Stays null for any BlogTool not listed below, and callers receive that null.
			BlogClient blogClient = null;

			switch( blogTool )
			{
				case BlogTool.DotText:
					// Unicode encoding with local time; the date and time are always sent with a
					// post.
					blogClient = new MetaWeblogClient( userName, password, blogUrl, Encoding.Unicode );
					( blogClient as MetaWeblogClient ).UseUniversalDate           = false;
					( blogClient as MetaWeblogClient ).AlwaysInsertCurrentDateTime = true;
					break;

				case BlogTool.CommunityServer:
					blogClient = new MetaWeblogClient( userName, password, blogUrl, Encoding.Unicode );
					( blogClient as MetaWeblogClient ).UseTitleAsCategoryKey      = true;
					( blogClient as MetaWeblogClient ).UseUniversalDate           = false;
					( blogClient as MetaWeblogClient ).AlwaysInsertCurrentDateTime = true;
					break;

				case BlogTool.DasBlog:
					blogClient = new MetaWeblogClient( userName, password, blogUrl, Encoding.Unicode );
					break;

				case BlogTool.GenericMetaWeblog:
					// These tools use UTF-8, while the named server products above use Unicode.
					blogClient = new MetaWeblogClient( userName, password, blogUrl, Encoding.UTF8 );
					break;

                case BlogTool.BlogX:
					blogClient = new BlogXClient( userName, password, blogUrl );
					break;

                case BlogTool.SpacesMetaWeblog:
                    blogClient = new MetaWeblogClient( userName, password, blogUrl, Encoding.UTF8 );
                    break;
			}

			return blogClient;
		}
	}
}
