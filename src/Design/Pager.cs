/*
 * Renders a record pager for an Editor as a web control: an optional All entry, a window of
 * numbered page links or a drop-down list, and First/Previous/Next/Last buttons around them. The
 * constructors set default configuration through InitProperties. Render then computes the page
 * count and adds the children in display order, and the base class writes them. Each link posts
 * back a PagerClick event to the editor, with a page number or ALL as its argument.
 */
namespace ProEdit2.Design
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	
	
	public class Pager : Control 
	{		
		// PROPERTIES
		string _PageBarTemplate;
		string _PageDropDownTemplate;
		string _PreviousTemplate;
		string _NextTemplate;
		string _FirstTemplate;
		string _LastTemplate;
		int _RecordCount;
		int _PageLength;
		int _CurrentPage;
		int _PagerWidth;
		/// <summary>
		/// Page count, assigned only in Render. Until then it is 0, so PageNumberDigits, the window
		/// clamps and the Next and Last targets read 0 if they are used earlier.
		/// </summary>
		int Pages;
		bool _ShowAll;
		bool _ShowPreviousNext;
		bool _ShowFirstLast;
		bool _CompactDropDown;
		PagerTypes _PagerType;
		NavigateStyles _NavigateStyle;
		/// <summary>
		/// InitProperties appends file names directly to this path, so it needs a trailing slash.
		/// </summary>
		string _ImagePath="/images/";
		
		public int RecordCount
		{
			get { return (_RecordCount); }
			set { _RecordCount = value; }
		}

		public string ImagePath
		{
			get { return _ImagePath; }
			set { _ImagePath = value; }
		}
		
		Editor Parent;
		int _PageNumberDigits;
		string _SelectedPageBarTemplate;
		/// <summary>
		/// The default of -1 pads to the width of the page count: with 120 pages, page 7 shows as
		/// 007 in the bar pager. Any other value of 0 or less turns padding off.
		/// </summary>
		public int PageNumberDigits
		{
			get 
			{ 
				if(_PageNumberDigits==-1) return Pages.ToString().Length; 
				else return _PageNumberDigits; 
			}
			set { _PageNumberDigits = value; }
		}
		
		public int PageLength
		{
			get { return _PageLength;}
			set { _PageLength = value;}
		}

		/// <summary>
		/// Must contain {0} where the page number goes, because CreateBarPager splits the template
		/// there into before and after text instead of calling String.Format.
		/// </summary>
		public string PageBarTemplate
		{
			get { return _PageBarTemplate; }
			set { _PageBarTemplate = value; }
		}

		public string SelectedPageBarTemplate
		{
			get { return _SelectedPageBarTemplate; }
			set { _SelectedPageBarTemplate = value; }
		}

		public string PageDropDownTemplate
		{
			get {return _PageDropDownTemplate; }
			set {_PageDropDownTemplate = value; }
		}

		public string NextTemplate
		{
			get { return _NextTemplate;}
			set { _NextTemplate = value;}
		}

		public string PreviousTemplate
		{
			get { return _PreviousTemplate; }
			set { _PreviousTemplate = value; }
		}

		public string FirstTemplate
		{
			get { return _FirstTemplate; }
			set { _FirstTemplate = value; }
		}

		public string LastTemplate
		{
			get { return _LastTemplate; }
			set { _LastTemplate = value; }
		}

		public int CurrentPage
		{
			get { return _CurrentPage; }
			set { _CurrentPage = value; }
		}
		
		public bool ShowAll
		{
			get { return _ShowAll; }
			set { _ShowAll = value; }
		}

		public bool CompactDropDown
		{
			get { return _CompactDropDown; }
			set { _CompactDropDown = value; }
		}

		public bool ShowPreviousNext
		{
			get { return _ShowPreviousNext; }
			set { _ShowPreviousNext = value; }			
		}

		public bool ShowFirstLast
		{
			get { return _ShowFirstLast; }
			set { _ShowFirstLast = value; }			
		}

		public PagerTypes PagerType
		{
			get { return _PagerType; }
			set { _PagerType = value; }
		}

		public NavigateStyles NavigateStyle
		{
			get { return _NavigateStyle; }
			set { _NavigateStyle = value; }
		}

		public enum NavigateStyles
		{
			Center,
			Paging
		}

		public int PagerWidth 
		{ 
			get {return _PagerWidth; }
			set {_PagerWidth = value; }
		}

		/// <summary>
		/// Gives the 1-based block that CurrentPage falls in. With width 10 and page 13, Paging
		/// gives floor(12/10)+1 = 2 and Center gives ceil(13/10) = 2. In Paging the all-records
		/// view (CurrentPage 0) falls in block 1. A PagerWidth of 0 throws in the Paging branch.
		/// </summary>
		private int PagerSequence 
		{
			get 
			{
				if (NavigateStyle == NavigateStyles.Paging)
					return (Convert.ToInt32(Math.Floor((decimal) (Math.Max(CurrentPage, 1) - 1) / PagerWidth)) + 1);
				else
					return (Convert.ToInt32(Math.Ceiling((double) CurrentPage / PagerWidth)));
			}
		}


		/// <summary>
		/// Used as the loop's upper bound, so this is the highest page number the window may show,
		/// not a count. In Paging it is the end of the current block: block 2 at width 10 gives 20.
		/// In Center it is width/2 past CurrentPage, or floor(width/2)*2+1 near the start so the
		/// window still fills. With width 10, page 3 gives 11 and page 13 gives 18.
		/// </summary>
		internal int NumberOfPagersToGenerate
		{
			get 
			{
				if (NavigateStyle == NavigateStyles.Paging)
					return (PagerSequence * PagerWidth);
				else
				{
					if (CurrentPage <= PagerWidth / 2)
						return ((Convert.ToInt32(Math.Floor((double) (PagerWidth / 2f))) * 2) + 1);
					else
						return ((PagerWidth / 2) + CurrentPage);
				}
			}
		}

		// CONSTRUCTOR

		public Pager(Editor parent, int recordCount) {
			InitProperties(parent);
			RecordCount = recordCount;
		}

		public Pager(Editor parent) {
			InitProperties(parent);
		}

		public Pager(Editor parent, int recordCount, string imagePath) {
			ImagePath = imagePath;
			InitProperties(parent);
			RecordCount = recordCount;
		}

		public Pager(Editor parent, string imagePath) 
		{
			ImagePath = imagePath;
			InitProperties(parent);
		}

		/// <summary>
		/// Reads ImagePath and calls Parent.GetSentence while it builds the image templates. Parent
		/// must therefore be non-null and ImagePath must already be final, which is why two
		/// constructors set ImagePath first. Later changes to ImagePath do not rebuild these
		/// templates.
		/// </summary>
		private void InitProperties(Editor parent)
		{
			Parent = parent;
			PageBarTemplate = @" [{0}] ";
			SelectedPageBarTemplate = " [<b>{0}</b>] ";
			PageDropDownTemplate = "{0} / {1}";
			PreviousTemplate=@"<img alt=""" + Parent.GetSentence("Prev") + @""" border=0 src=""" + ImagePath + @"button_previous.gif"">";
			NextTemplate=@"<img alt=""" + Parent.GetSentence("Next") + @""" border=0 src=""" + ImagePath + @"button_next.gif"">";
			FirstTemplate=@"<img alt=""" + Parent.GetSentence("First") + @""" border=0 src=""" + ImagePath + @"first.gif"">";
			LastTemplate=@"<img alt=""" + Parent.GetSentence("Last") + @""" border=0 src=""" + ImagePath + @"last.gif"">";
			PageLength = 10;
			PagerType = PagerTypes.Standard;
			NavigateStyle = NavigateStyles.Center;
			ShowAll = true;
			ShowPreviousNext = true;
			ShowFirstLast = true;
			PagerWidth = 10;
			CompactDropDown = false;
			PageNumberDigits = -1;
		}

		// METHODS

		private PlaceHolder CreateBarPager(bool all, int pageLength, int pagerWidth) {
			PlaceHolder ph = new PlaceHolder();
			ph.Page = Page;
			// The +3 skips the three characters of {0}. A template without {0} makes IndexOf
			// return -1, and Substring then throws.
			string beforeTemplate=PageBarTemplate.Substring(0,PageBarTemplate.IndexOf("{0}"));
			string afterTemplate=PageBarTemplate.Substring(PageBarTemplate.IndexOf("{0}")+3);
			string selectedBeforeTemplate=SelectedPageBarTemplate.Substring(0,SelectedPageBarTemplate.IndexOf("{0}"));
			string selectedAfterTemplate=SelectedPageBarTemplate.Substring(SelectedPageBarTemplate.IndexOf("{0}")+3);

			// PagerSequence and NumberOfPagersToGenerate read PagerWidth through the property, so
			// the argument must be stored before the window is computed.
			PageLength = pageLength;
			PagerWidth = pagerWidth;

			if (all) 
			{
				// CurrentPage 0 is the all-records view, so All is drawn as the selected entry
				// instead of as a link.
				if(CurrentPage==0)
				{
					ph.Controls.Add(new LiteralControl(selectedBeforeTemplate));
					ph.Controls.Add(new LiteralControl("<span class=\"NfPagerSelected\">"+Parent.GetSentence("All")+"</span>"));
					ph.Controls.Add(new LiteralControl(selectedAfterTemplate));
				}
				else
				{
					ph.Controls.Add(new LiteralControl(beforeTemplate));				
					ph.Controls.Add(new LiteralControl(Buttons.Anchor(Parent,Parent.GetSentence("All"), "PagerClick", new string[] {"ALL"},null,null,"nfPagerAll")));
					ph.Controls.Add(new LiteralControl(afterTemplate));
				}
				
			}

			int StartPoint;
			
			// Center example with width 10 and 30 pages: page 13 starts at 8 and runs to 18. Page
			// 28 would start at 23, but 23+10 exceeds 30, so the start moves back to 21 and the
			// window runs to 30. Page 3 goes negative and is clamped to 1.
			if (NavigateStyle == NavigateStyles.Paging) 
				StartPoint = ((PagerSequence - 1) * PagerWidth) + 1;
			else 
			{
				StartPoint = CurrentPage - (PagerWidth / 2); 
				if (StartPoint + PagerWidth > Pages) 
					StartPoint = Pages - PagerWidth + 1;
				if (StartPoint < 1) 
					StartPoint = 1;
			}
			
			for (int i = StartPoint; i <= (NumberOfPagersToGenerate) && i <= Pages ;i++) 
			{
				string sText = i.ToString();
				if(PageNumberDigits>0) sText = sText.PadLeft(PageNumberDigits,Convert.ToChar("0"));
				if (i != CurrentPage) {
					ph.Controls.Add(new LiteralControl(beforeTemplate));
					ph.Controls.Add(new LiteralControl(Buttons.Anchor(Parent,sText,"PagerClick",new string[] {i.ToString()},null,null,"nfPagerUnselected")));
					ph.Controls.Add(new LiteralControl(afterTemplate));
				}
				else
				{
					ph.Controls.Add(new LiteralControl(selectedBeforeTemplate));
					ph.Controls.Add(new LiteralControl("<span class=\"NfPagerSelected\">"+sText+"</span>"));
					ph.Controls.Add(new LiteralControl(selectedAfterTemplate));
				}
			}

			return ph;
		}

		/// <summary>
		/// Builds the whole select element as one literal string. In compact mode the First, Prev,
		/// Next and Last entries become options around the page options, and that is why Render
		/// skips its separate anchors then.
		/// </summary>
		internal LiteralControl CreateDropDownPager(bool all, int pageLength, int pagerWidth ) {
			PageLength = pageLength;
			PagerWidth = pagerWidth;

			// The postback script is generated with [JS] inside its string argument. Replacing
			// [JS] with ' + this.value + ' joins the chosen option's value into that argument on
			// the client, so the selected page number is posted.
			string PagerClick=Page.GetPostBackClientEvent(Parent,"PagerClick\b[JS]");
			PagerClick=PagerClick.Replace("[JS]",@"' + this.value + '");

			string Template = 
				"<SELECT OnChange=\"" + PagerClick + "\" Name=\"" + ID + "\">";
			
			if (all) {
				Template += "<OPTION value=ALL>" + Parent.GetSentence("All") + "</OPTION>";
			}

			if (CompactDropDown && ShowFirstLast) {
				Template += "<OPTION value=1>" + Parent.GetSentence("First") + "</OPTION>";
			}

			if (CompactDropDown && ShowPreviousNext) {
				Template += "<OPTION value=" + (CurrentPage - 1) + ">" + Parent.GetSentence("Prev") + "</OPTION>";
			}

			int StartPoint;
			
			if (NavigateStyle == NavigateStyles.Paging) 
				StartPoint = ((PagerSequence - 1) * PagerWidth) + 1;
			else 
			{
				StartPoint = CurrentPage - (PagerWidth / 2); 
				if (StartPoint + PagerWidth > Pages) 
					StartPoint = Pages - PagerWidth + 1;
				if (StartPoint < 1) 
					StartPoint = 1;
			}
			
			for (int i = StartPoint; i <= (NumberOfPagersToGenerate) && i <= Pages ;i++) 
			{
				string SELECTED = "";
				if (i == CurrentPage) SELECTED = "SELECTED";
				// PageDropDownTemplate gets the page as {0} and the page count as {1}, so the
				// default shows 4 / 12.
				Template += "<OPTION " + SELECTED + " value=\"" + i.ToString() + "\">" + String.Format(PageDropDownTemplate,i.ToString(),Pages.ToString()) + "</OPTION>"; 
			}

			if (CompactDropDown && ShowPreviousNext) {
				// Clamped so that Next on the last page stays on that page.
				int n = CurrentPage + 1;
				if (n > Pages) {
					n = Pages;
				}
				Template += "<OPTION value=" + n + ">" + Parent.GetSentence("Next") + "</OPTION>";
			}

			if (CompactDropDown && ShowFirstLast) {
				Template += "<OPTION value=" + Pages + ">" + Parent.GetSentence("Last") + "</OPTION>";
			}

			Template += "</SELECT>";

			return (new LiteralControl(Template));
		}

		protected override void Render (System.Web.UI.HtmlTextWriter writer) {

			// PagerTypes.None writes nothing at all, not even base output.
			if (PagerType == PagerTypes.None)
				return;

			// This must run before any child is built, because the window, Last and Next all read
			// Pages. RecordCount holds the last zero-based record index, so 25 records at 10 per
			// page give 24/10+1 = 3, and 20 records give 19/10+1 = 2. A PageLength of 0 throws.
			Pages = RecordCount / PageLength + 1;

			// The separate First/Prev/Next/Last anchors appear only outside compact drop-down
			// mode. Children render in the order they are added, so these blocks give the on-page
			// order.
			if (ShowFirstLast==true && !(PagerType == PagerTypes.DropDown && CompactDropDown==true)) {
				Controls.Add(new LiteralControl(Buttons.Anchor(Parent,FirstTemplate, "PagerClick", new string[] {"1"},null,Parent.GetSentence("First"),"nfPagerFirstTemplate")+" "));
			}

			if (ShowPreviousNext==true && !(PagerType == PagerTypes.DropDown && CompactDropDown==true)){
				Controls.Add(new LiteralControl(Buttons.Anchor(Parent,PreviousTemplate, "PagerClick", new string[] {((CurrentPage-1).ToString())},null,Parent.GetSentence("Prev"),"nfPagerPreviousTemplate")));
			}

			// Any type other than Standard, which here includes DropDown, takes the drop-down
			// branch.
			if (PagerType == PagerTypes.Standard) 
				Controls.Add(CreateBarPager(ShowAll, PageLength, PagerWidth));
			else 
				Controls.Add(CreateDropDownPager(ShowAll, PageLength, PagerWidth));

			if (ShowPreviousNext==true && !(PagerType == PagerTypes.DropDown && CompactDropDown==true)) {
				int n = (CurrentPage + 1); 
				if (n > Pages) { 
					n = Pages; 
				}
				Controls.Add(new LiteralControl(Buttons.Anchor(Parent,NextTemplate, "PagerClick", new string[] {n.ToString()},null,Parent.GetSentence("Next"),"nfPagerNextTemplate")));
			}

			if (ShowFirstLast==true && !(PagerType == PagerTypes.DropDown && CompactDropDown==true)) {
				Controls.Add(new LiteralControl(" "+Buttons.Anchor(Parent,LastTemplate,"PagerClick", new string[] { (this.Pages).ToString() },null,Parent.GetSentence("Last"),"nfPagerLastTemplate")));
			}

			// Writes the children added above; nothing is written to writer directly.
			base.Render(writer);
		}

	}
}
