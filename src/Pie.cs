using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2
{
	/// <summary>
	/// Summary description for Pie.
	/// </summary>
	public class Pie : Control
	{

		private string _ValueColumn = null;
		private string _NameColumn = null;
		private string _RequiredProEdit = null; 
		private int _Width = 150;
			
		public int Width 
		{
			get 
			{
				return _Width;
			}
			set
			{
				_Width = value;
			}
		}

		public string ValueColumn
		{
			get
			{
				return _ValueColumn;
			}
			set
			{
				_ValueColumn = value;
			}
		}


		public string NameColumn
		{
			get
			{
				return _NameColumn;
			}
			set
			{
				_NameColumn = value;
			}
		}


		public string RequiredProEdit
		{
			get
			{
				return _RequiredProEdit;
			}
			set
			{
				_RequiredProEdit = value;
			}
		}
		
		protected override void OnPreRender(EventArgs e)
		{

			// Each of the three parameters must be set and non-empty, otherwise a message is shown
			// instead of a chart.
			if(_RequiredProEdit == null || _RequiredProEdit == "" ||_ValueColumn == null || _ValueColumn == "" || _NameColumn == null || _NameColumn == "" )
				Controls.Add(new LiteralControl("Missing parameter!"));
			else
			{
				Editor ed = (Editor) Page.FindControl(_RequiredProEdit);
				if( ed == null )
					Controls.Add(new LiteralControl("Could not find required editor!"));
				else
				{
					// Only list mode produces a chart; other modes add nothing.
					if( ed.Mode != Modes.List )
						return;

					string Values = "";
					string Names = "";
					for(int i = 0; i<ed.DefaultTable.Rows.Count; i++)
					{
						if( Values != "" )
							Values += ",";
						// Values are parsed as floats and truncated toward zero, so "12.7" is sent
						// as 12. A non-numeric value makes Single.Parse throw.
						int p = (int) Single.Parse(ed.DefaultTable.Rows[i].Columns[_ValueColumn].Value);
						Values += p.ToString();

						if( Names != "" )
							Names += ",";
						// Names are URL-encoded so commas and ampersands inside a name cannot
						// break the comma list or the query string.
						Names += HttpUtility.UrlEncode(ed.DefaultTable.Rows[i].Columns[_NameColumn].Value);
					}

					// The query keys must match what Render reads: values, names and width.
					// QueryString lookups ignore case, so "width" is found as "Width".
					string s = "<img src=\"?NfPieChart=" + UniqueID + "&values=" + Values + "&names=" + Names + "&width=" + _Width.ToString() + "\">";
					Controls.Add(new LiteralControl(s));
					base.OnPreRender (e);
				}
			}
		}


		/// <summary>
		/// Expects values[i] and Names[i] at the same index, so the names list must have at least
		/// as many entries as the values list.
		/// </summary>
		internal static void Render(System.Web.UI.Page page)
		{
			System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> values = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
			string[] Values = page.Request["values"].Split(',');
			// Each name comes URL-encoded, so the names are split before they are decoded.
			string[] Names = System.Text.RegularExpressions.Regex.Match(page.Request.RawUrl, "[?&]names=([^&]*)").Groups[1].Value.Split(',');
			for( int i = 0; i<Values.Length; i++)
			{
				values.Add(new System.Collections.Generic.KeyValuePair<string, string>(HttpUtility.UrlDecode(Names[i]), Values[i]));
			}

			// A missing or unparsable width falls back to 200, and any width is clamped to 1..2000
			// pixels.
			int width = 200;
			try
			{
				width = int.Parse(page.Request.QueryString["Width"]);
			}
			catch{}
			width = Math.Max(1, Math.Min(width, 2000));
			CreatePieChart(page, ref values, width);
		}
		
		
		private static void CreatePieChart(System.Web.UI.Page page, ref System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> values, int width)
		{
			//retrieve the sum of values in the collection and store in the variable total
			float total = 0;
			for ( int i = 0; i < values.Count; i++ )
			{
				float val = Convert.ToSingle(values[i].Value);
				total += val;
			}

			System.Drawing.Font legendFont = new System.Drawing.Font("Verdana", 10);
			// One legend line per value plus one for the total, plus padding. With font height 16
			// and 3 values: 16*4+15 = 79.
			int legendHeight = legendFont.Height * (values.Count + 1) + 15;
			int height = width + legendHeight + 15;
			int d = width;

			//set the area of the outer rectangle for the pie chart
			System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, width, d);
			
			System.Collections.ArrayList brushes = new System.Collections.ArrayList();
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Red));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Blue));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Green));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Purple));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Yellow));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Gray));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Aqua));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.DarkBlue));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.DarkRed));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.DarkGreen));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.DarkCyan));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Wheat));
			brushes.Add(new System.Drawing.SolidBrush(System.Drawing.Color.Black));

			//startingAngle is the startingAngle of the current wedge of the chart
			float startingAngle = 0;

			//create an instance of the bitmap class called bitmap
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
			
			//create an instance of the graphics class called 'objGraphics'
			System.Drawing.Graphics objGraphics = System.Drawing.Graphics.FromImage(bitmap);
			
			//create a solid black brush
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			
			//draw a filled rectangle spanning the width of the image to provide a white background
			objGraphics.FillRectangle(System.Drawing.Brushes.White, 0, 0, width, height);

			//counter is used in the for loop
			int counter = 0;

			// A zero total would divide by zero, so no wedges are drawn then; the legend is still
			// drawn. Sweep is value/total*360, so values 1 and 3 give 90 and 270 degrees.
			for ( counter = 0; total != 0 && counter < values.Count; counter++ )
			{
				//define a pie wedge and set its beginning angle, ending angle, and brush (color)
				objGraphics.FillPie(
									(System.Drawing.SolidBrush)brushes[counter%brushes.Count], 
									r, 
									startingAngle, 
									System.Convert.ToSingle(values[counter].Value)/total*360
									);
				//set the beginning angle of the next wedge of the pie chart
				startingAngle += System.Convert.ToSingle(values[counter].Value) / total * 360;
			}

			//format the text for any additional text
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			format.Alignment = System.Drawing.StringAlignment.Center;
			format.LineAlignment = System.Drawing.StringAlignment.Center;

			//draw frame around legend
			using(System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2))
				objGraphics.DrawRectangle(pen, 0, height - legendHeight, width, legendHeight);

			//draw legend
			for ( counter = 0; counter < values.Count; counter++ )
			{
				objGraphics.FillRectangle(
										(System.Drawing.SolidBrush)brushes[counter%brushes.Count], 
										5, 
										height - legendHeight + legendFont.Height * counter + 5, 
										10, 
										10
										);
				objGraphics.DrawString(values[counter].Key + " - " + Convert.ToString(values[counter].Value), legendFont, brush, 20, height - legendHeight + legendFont.Height * counter + 1);
			}

			//draw total
			objGraphics.DrawString("Total: " + Convert.ToString(total), legendFont, brush, 5, height - legendFont.Height - 5);

			//set the response to have a content-type of 'image/jpeg', this is an image file of the type 'jpeg'
			page.Response.Clear();
			page.Response.ContentType = "image/jpeg";

			//save the bitmap to the output stream of page's response, saving it as a jpeg image
			bitmap.Save(page.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);

			//dispose of Graphics and Bitmap class instances and of the drawing tools
			objGraphics.Dispose();
			bitmap.Dispose();
			foreach(System.Drawing.SolidBrush b in brushes)
				b.Dispose();
			brush.Dispose();
			legendFont.Dispose();
			format.Dispose();

			//stop page rendering
			page.Response.End();

		}
		
		
	}
}
