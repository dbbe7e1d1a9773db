using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace ProEdit2.Tests
{
	[Serializable]
	public class Reply
	{
		public string ContentType = "";
		public string Headers = "";
		public byte[] Body;
		public string Text { get { return Encoding.UTF8.GetString(Body); } }
	}

	/// <summary>Runs requests through the ASP.NET runtime inside the site's application domain.</summary>
	public class Host : MarshalByRefObject
	{
		public Reply Process(string page, string query, string method, byte[] body, string contentType, string cookie)
		{
			Worker worker = new Worker(page, query, method, body, contentType, cookie);
			HttpRuntime.ProcessRequest(worker);
			worker.Done.WaitOne(60000);
			return worker.Reply;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	class Worker : SimpleWorkerRequest
	{
		string Method, ContentType, Cookie;
		byte[] Body;
		MemoryStream Output = new MemoryStream();
		internal Reply Reply = new Reply();
		internal ManualResetEvent Done = new ManualResetEvent(false);

		public Worker(string page, string query, string method, byte[] body, string contentType, string cookie) : base(page, query, TextWriter.Null)
		{
			Method = method;
			Body = body ?? new byte[0];
			ContentType = contentType;
			Cookie = cookie;
		}

		public override string GetHttpVerbName() { return Method; }
		public override byte[] GetPreloadedEntityBody() { return Body; }
		public override int GetPreloadedEntityBodyLength() { return Body.Length; }
		public override int GetTotalEntityBodyLength() { return Body.Length; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

		public override string GetKnownRequestHeader(int index)
		{
			if(index == HeaderContentType) return ContentType;
			if(index == HeaderContentLength) return Body.Length.ToString();
			if(index == HeaderCookie) return Cookie;
			return base.GetKnownRequestHeader(index);
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			if(index == HeaderContentType) Reply.ContentType = value;
			Reply.Headers += GetKnownResponseHeaderName(index) + ": " + value + "\n";
		}

		public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers += name + ": " + value + "\n"; }
		public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

		public override void EndOfRequest()
		{
			Reply.Body = Output.ToArray();
			Done.Set();
		}
	}

	/// <summary>
	/// A copy of example/ in a folder of its own, with the build in bin/ and every page inheriting
	/// TestPage, served by its own application domain. Pages and web.config can be changed first.
	/// </summary>
	public class Site
	{
		static Dictionary<string, Site> Sites = new Dictionary<string, Site>();
		public string Dir;
		Host Host;

		public static string Example
		{
			get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../example")); }
		}

		public static Site Get(string name = "example", Action<string> change = null)
		{
			lock(Sites)
			{
				if(!Sites.ContainsKey(name))
					Sites[name] = new Site(name, change);
				return Sites[name];
			}
		}

		Site(string name, Action<string> change)
		{
			Dir = Path.Combine(Path.GetTempPath(), "proedit2-tests-" + name);
			if(Directory.Exists(Dir))
				Directory.Delete(Dir, true);
			Directory.CreateDirectory(Path.Combine(Dir, "bin"));
			Directory.CreateDirectory(Path.Combine(Dir, "images"));
			foreach(string file in Directory.GetFiles(Example))
				File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
			foreach(string file in Directory.GetFiles(Path.Combine(Example, "images")))
				File.Copy(file, Path.Combine(Dir, "images", Path.GetFileName(file)));
			foreach(string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
				File.Copy(file, Path.Combine(Dir, "bin", Path.GetFileName(file)));
			foreach(string page in Directory.GetFiles(Dir, "*.aspx"))
				File.WriteAllText(page, File.ReadAllText(page).Replace("<%@ Page Language=\"C#\" %>", "<%@ Page Language=\"C#\" Inherits=\"ProEdit2.Tests.TestPage\" %>"));
			if(change != null)
				change(Dir);
			Host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Dir);
		}

		/// <summary>Adds a page; a page is written once, since a changed page restarts the application.</summary>
		public void Write(string page, string text)
		{
			if(!File.Exists(Path.Combine(Dir, page)))
				File.WriteAllText(Path.Combine(Dir, page), text);
		}

		public Reply Process(string page, string query, string method, byte[] body, string contentType, string cookie)
		{
			return Host.Process(page, query, method, body, contentType, cookie);
		}
	}

	/// <summary>
	/// Keeps the session cookie and the last page, and posts back as the page's links do.
	/// </summary>
	public class Browser
	{
		public Site Site;
		public string Page, Query, Html;
		string Cookie;
		public string FileName = "upload.png";

		public Browser(string page = "Default.aspx", Site site = null)
		{
			Site = site ?? Site.Get();
			Page = page;
		}

		/// <summary>Gets the page and opens a row of the editor in edit mode.</summary>
		public static Browser Open(string page, string editor, string id)
		{
			Browser b = new Browser(page);
			b.Get();
			b.Event(editor, "RecordClick", "", id);
			return b;
		}

		void Send(string query, string method, byte[] body, string contentType)
		{
			Reply reply = Site.Process(Page, query, method, body, contentType, Cookie);
			Match cookie = Regex.Match(reply.Headers, "Set-Cookie: (ASP.NET_SessionId=[^;\\n]*)");
			if(cookie.Success)
				Cookie = cookie.Groups[1].Value;
			if(reply.ContentType.StartsWith("text/html"))
				Html = reply.Text;
		}

		public string Get(string query = "")
		{
			Query = query;
			Send(query, "GET", null, null);
			return Html;
		}

		/// <summary>Fetches another URL of the site in the same session, keeping the page.</summary>
		public Reply Fetch(string query)
		{
			return Site.Process(Page, query, "GET", null, null, Cookie);
		}

		/// <summary>
		/// Posts the page's hidden fields, the given fields (name, value, ...) and the event.
		/// A value that is a byte[] is sent as an uploaded file.
		/// </summary>
		public string Post(string target, string argument, params object[] fields)
		{
			List<KeyValuePair<string, object>> form = new List<KeyValuePair<string, object>>();
			foreach(Match input in Regex.Matches(Html, "<input[^>]*type=\"?hidden[^>]*>", RegexOptions.IgnoreCase))
			{
				string name = Regex.Match(input.Value, "name=[\"']([^\"']*)").Groups[1].Value;
				if(name != "__EVENTTARGET" && name != "__EVENTARGUMENT")
					form.Add(new KeyValuePair<string, object>(name, HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=[\"']([^\"']*)").Groups[1].Value)));
			}
			form.Add(new KeyValuePair<string, object>("__EVENTTARGET", target));
			form.Add(new KeyValuePair<string, object>("__EVENTARGUMENT", argument));
			for(int i = 0; i < fields.Length; i += 2)
			{
				form.RemoveAll(f => f.Key == (string)fields[i]);
				form.Add(new KeyValuePair<string, object>((string)fields[i], fields[i + 1]));
			}

			if(!form.Any(f => f.Value is byte[]))
			{
				string body = string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode((string)f.Value)));
				Send(Query, "POST", Encoding.UTF8.GetBytes(body), "application/x-www-form-urlencoded");
				return Html;
			}

			MemoryStream multipart = new MemoryStream();
			foreach(KeyValuePair<string, object> f in form)
			{
				string head = "--XyZ\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"" + (f.Value is byte[] ? "; filename=\"" + FileName + "\"\r\nContent-Type: image/png" : "") + "\r\n\r\n";
				byte[] data = f.Value as byte[] ?? Encoding.UTF8.GetBytes((string)f.Value);
				multipart.Write(Encoding.UTF8.GetBytes(head), 0, Encoding.UTF8.GetByteCount(head));
				multipart.Write(data, 0, data.Length);
				multipart.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
			}
			multipart.Write(Encoding.UTF8.GetBytes("--XyZ--\r\n"), 0, 9);
			Send(Query, "POST", multipart.ToArray(), "multipart/form-data; boundary=XyZ");
			return Html;
		}

		/// <summary>Posts an event of the Editor's links: the event and its arguments joined by char 8.</summary>
		public string Event(string editor, params string[] args)
		{
			return Post(editor, string.Join("\b", args));
		}

		/// <summary>The rows or fields rendered behind the trial check for an editor (see TestPage).</summary>
		public string Behind(string editor)
		{
			Match m = Regex.Match(Html, "<!--BEHIND " + editor + "-->(.*?)<!--/BEHIND-->", RegexOptions.Singleline);
			return m.Success ? m.Groups[1].Value : null;
		}
	}
}
