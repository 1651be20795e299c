using System.Collections.Generic;

namespace Syveren.Blogging
{
	public enum OperationStatus { Success, Failed };

	/// <summary>
	/// The BlogClient call that produced a result.
	/// </summary>
	public enum Operation { GetBlogList, GetRecentPosts, GetCategories, InsertNewPost, EditPost, UploadImage, GetPost };

	/// <summary>
	/// Holds the result of a blog request.
	/// </summary>
	public class BlogResult
	{
		/// <summary>
		/// Maps the blog name shown in the list to its id. It is never null unless set to null, so
		/// Count can be read even on a failed result.
		/// </summary>
		private Dictionary<string, string>    blogList  = new Dictionary<string, string>();
		private string blogId;
		private string postId;
		private string title;
		private string description;
		private string[] categories;
		private string error;
		private string url;
		private Operation operation;
		/// <summary>
		/// Holds Failed when the request failed, in which case Error carries the message.
		/// </summary>
		private OperationStatus status;

		/// <summary>
		/// Gets or sets the blog ID.
		/// </summary>
		/// <value>The blog ID.</value>
		public string BlogId
		{
			get{ return blogId; }
			set{ blogId = value; }
		}

		/// <summary>
		/// Gets or sets the post ID.
		/// </summary>
		/// <value>The post ID.</value>
		public string PostId
		{
			get{ return postId; }
			set{ postId = value; }
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get{ return title; }
			set{ title = value; }
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get{ return description; }
			set{ description = value; }
		}

		/// <summary>
		/// Gets or sets the categories.
		/// </summary>
		/// <value>The categories.</value>
		public string[] Categories
		{
			get{ return categories; }
			set{ categories = value; }
		}

		/// <summary>
		/// Gets or sets the blog list.
		/// </summary>
		/// <value>The blog list.</value>
		public Dictionary<string, string> BlogList
		{
			get{ return blogList; }
			set{ blogList = value; }
		}

		/// <summary>
		/// Gets or sets the status of the request.
		/// </summary>
		/// <value>The status.</value>
		public OperationStatus Status
		{
			get{ return status; }
			set{ status = value; }
		}

		/// <summary>
		/// Gets or sets the error.
		/// </summary>
		/// <value>The error.</value>
		public string Error
		{
			get{ return error; }
			set{ error = value; }
		}

		/// <summary>
		/// Gets or sets the operation.
		/// </summary>
		/// <value>The operation.</value>
		public Operation Operation
		{
			get{ return operation; }
			set{ operation = value; }
		}

		/// <summary>
		/// Gets or sets the URL.
		/// </summary>
		/// <value>The URL.</value>
		public string Url
		{
			get{ return url; }
			set{ url = value; }
		}
	}
}
