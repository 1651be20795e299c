#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Syveren.Blogging
{
	#region XmlRpcPinger
	/// <summary>
	/// Passes pings to XML-RPC ping servers
	/// </summary>
	[XmlRoot("methodCall")]
	public class XmlRpcPinger
	{
		/// <summary>
		/// The serialized object is itself the XML-RPC body: methodCall, then methodName, then
		/// params, each param holding one value.
		/// </summary>
		private string methodName = "weblogUpdates.ping";
		/// <summary>
		/// Ping Server's RPC method name in dotted notation
		/// </summary>
		[XmlElement("methodName")]
		public string MethodName
		{
			get { return methodName; }
			set { methodName = value; }
		}

		/// <summary>
		/// XmlIgnore keeps the server URL out of the request body.
		/// </summary>
		private string hostName;
		/// <summary>
		/// URL of the ping server
		/// </summary>
		[XmlIgnore]
		public string HostName
		{
			get { return hostName; }
			set { hostName = value; }
		}

		/// <summary>
		/// Two parameters in this order: index 0 is the weblog name and index 1 is its URL.
		/// </summary>
		private XmlRpcPingParameter[] parameters = new XmlRpcPingParameter[2];
		/// <summary>
		/// Array of parameters to be passed with method call. Always two items.
		/// </summary>
		[XmlArray("params")]
		[XmlArrayItem("param")]
		public XmlRpcPingParameter[] Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		/// <summary>
		/// Creates a simple two-parameter ping
		/// </summary>
		public XmlRpcPinger()
		{
			// Initialise 2 ping parameters
			parameters[0] = new XmlRpcPingParameter();
			parameters[1] = new XmlRpcPingParameter();
		}

		/// <summary>
		/// Creates a ping parameter with given hostname, site name and URL.
		/// </summary>
		/// <param name="hostName"></param>
		/// <param name="siteName"></param>
		/// <param name="urlString"></param>
		public XmlRpcPinger(string hostName, string siteName, string urlString)
			:this()
		{
			this.hostName = hostName;
			parameters[0].Value = siteName;
			parameters[1].Value = urlString;
		}

		/// <summary>
		/// Sends the ping via HTTP POST.
		/// </summary>
		public void Ping()
		{
			MemoryStream ms = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(ms, new UTF8Encoding(false));

			// Initialise POST request
			HttpWebRequest request = (HttpWebRequest) HttpWebRequest.Create(hostName);
			request.Method = "POST";
			request.ContentType = "text/xml";
			request.ProtocolVersion = new Version("1.0");

			// Serialise Ping object
			XmlSerializer serializer = new XmlSerializer(typeof(XmlRpcPinger));
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// Mapping the empty prefix stops the serializer from adding xsi and xsd namespace
			// declarations to methodCall.
			ns.Add("","");
			serializer.Serialize(writer, this, ns);
			// The writer must be flushed before ms.Length is read, or ContentLength would miss
			// buffered bytes.
			writer.Flush();

			// Set request content length
			request.ContentLength = ms.Length;

			// Send request data
			Stream stream = request.GetRequestStream();
			// GetBuffer can be longer than the data it holds, so only ms.Length bytes are written.
			stream.Write(ms.GetBuffer(), 0, (int)ms.Length);
			stream.Close();
			ms.Close();
			writer.Close();

			// Reading the response frees the connection for the next ping and lets a server error
			// throw to the caller.
			request.GetResponse().Close();
		}

		/// <summary>
		/// Convenience method if you need to call in another thread
		/// </summary>
		/// <param name="state"></param>
		public void Ping(object state)
		{
			// Matches the WaitCallback signature so it can be queued on the thread pool. The state
			// argument is ignored.
			Ping();
		}
	}
	#endregion

	#region XmlRpcPingParameter
	/// <summary>
	/// Its value is written as plain text with no type element, which XML-RPC reads as a string.
	/// </summary>
	public class XmlRpcPingParameter
	{
		private string value;
		[XmlElement("value")]
		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
	#endregion
}
