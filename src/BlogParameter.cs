/*
 * Holds one typed blog argument for callers to read and set, and which fields are filled depends
 * on the constructor used: a plain value, a post with title, description and optional date and
 * categories, or a named media payload of bytes. Fields a constructor does not set keep their
 * defaults, null or DateTime.MinValue for the date.
 */
using System;

namespace Syveren.Blogging {
	public class BlogParameter {
		private string type;
		private string parameterValue;
		private string[] categories;
		private string description;
		private string title;
		private DateTime dateCreated;
		private string name;
		private string mediaType;
		private byte[] bits;

		public string Type {
			get { return type; }
			set { type = value; }
		}

		public string Value {
			get { return parameterValue; }
			set { parameterValue = value; }
		}


		/// <summary>
		/// Description, Title and Categories have no setters, so only the post constructors can
		/// fill them.
		/// </summary>
		public string Description {
			get { return description; }
		}

		public string Title {
			get { return title; }
		}

		public DateTime DateCreated {
			get { return dateCreated; }
			set { dateCreated = value; } 
		}

		public string [] Categories {
			get { return categories; }
		}

		public string Name {
			get { return name; }
			set {  name  = value; }
		}

		public string MediaType {
			get { return mediaType; }
			set { mediaType = value; }
		}

		public byte[] Bits {
			get { return bits; }
			set { bits = value; }
		}



		public BlogParameter(string type, string parameterValue) {
			this.type = type;
			this.parameterValue = parameterValue;
		}
		public BlogParameter(string type, string title, string description) {
			this.type = type;
			this.title = title;
			this.description = description;
		}
		public BlogParameter(string type, string title, string description, DateTime dateCreated) {
			this.type = type;
			this.title = title;
			this.description = description;
			this.dateCreated = dateCreated;
		}
		/// <summary>
		/// Chaining to the three-argument constructor leaves dateCreated at DateTime.MinValue.
		/// </summary>
		public BlogParameter(string type, string title, string description, string[] categories)
			: this(type, title, description) {
			this.categories = categories;
		}
		public BlogParameter(string type, string title, string description, DateTime dateCreated, string[] categories) 
			: this(type, title, description,dateCreated) {
			this.categories = categories;
		}

		/// <summary>
		/// Differs from the categories overload only in its last parameter type, so a literal null
		/// there is ambiguous without a cast.
		/// </summary>
		public BlogParameter(string type, string name, string mediaType, byte[] bits) {
			this.type = type;
			this.name = name;
			this.mediaType = mediaType;
			this.bits = bits;
		}


	}
}
