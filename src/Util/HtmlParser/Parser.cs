using System.Collections;
using System.Collections.Specialized;

namespace ProEdit2.Util.HtmlParser
{
	/// <summary>
	/// Parses markup with HtmlAgilityPack into a tree of HtmlElement, starting at Body.
	/// </summary>
	public class Parser
	{
		public HtmlElement Body;

		public Parser(string html)
		{
			HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
			doc.LoadHtml(html == null ? "" : html);
			Body = new HtmlElement(doc.DocumentNode);
		}
	}

	/// <summary>
	/// One node of the parsed markup: an element with its attributes as written, or a text node
	/// (Name null) with its Literal.
	/// </summary>
	public class HtmlElement
	{
		public string Name;
		public string Literal;
		public NameValueCollection Attributes = new NameValueCollection();
		private ArrayList Children = new ArrayList();

		public int Count
		{
			get { return Children.Count; }
		}

		public HtmlElement this[int index]
		{
			get { return (HtmlElement)Children[index]; }
		}

		internal HtmlElement(HtmlAgilityPack.HtmlNode node)
		{
			if(node.NodeType == HtmlAgilityPack.HtmlNodeType.Element)
				Name = node.OriginalName;
			else if(node.NodeType != HtmlAgilityPack.HtmlNodeType.Document)
				Literal = node.InnerText;

			foreach(HtmlAgilityPack.HtmlAttribute attribute in node.Attributes)
				Attributes.Add(attribute.OriginalName, System.Web.HttpUtility.HtmlDecode(attribute.Value));
			foreach(HtmlAgilityPack.HtmlNode child in node.ChildNodes)
				Children.Add(new HtmlElement(child));
		}
	}
}
