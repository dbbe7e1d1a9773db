/*
 * Collects Error objects for a control and renders them as one message box. Each Add overload
 * builds an Error, writes its message as a trace warning through the collection's Parent page and
 * appends it, returning the new index. Render wraps every stored error in a titled table inside a
 * fresh container control, points each error at that container, and inserts the container first in
 * Panel, which has to be assigned beforehand.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using ProEdit2;

namespace ProEdit2.Collections
{
	/// <summary>
	/// Summary description for ErrorCollection.
	/// </summary>
	public class ErrorCollection : CollectionBase
	{
		private Control Parent;
		private ErrorStyles ErrorStyle;
		internal Panel Panel;


		private int AddError(Control parent, string errorMessage, bool critical,  ErrorStyles errorStyle)
		{
			// Parent must be set, or the trace call throws.
			Error e = new Error(parent,errorMessage,critical,errorStyle);
			// The trace goes through the collection's own Parent, not the parent argument, so that
			// control's Page must be non-null for every overload.
			Parent.Page.Trace.Warn(e.Message);
			return List.Add( e );
		}

		public int Add( Control parent,string errorMessage)
		{
			// Only this overload takes the collection's default style; the overloads without a
			// style argument use ProEdit instead.
			return AddError(parent, errorMessage, false, ErrorStyle);
		}
		
		public int Add( Control parent,string errorMessage, bool critical,  ErrorStyles errorStyle)
		{
			return AddError(parent,errorMessage,critical,errorStyle);
		}

		public int Add( Control parent, string errorMessage,  ErrorStyles errorStyle)
		{
			return AddError(parent,errorMessage,false,errorStyle);
		}
		
		public int Add( string errorMessage,  ErrorStyles errorStyle)
		{
			return AddError(Parent,errorMessage,false,errorStyle);
		}
		
		public int Add( string errorMessage, bool critical, ErrorStyles errorStyle)
		{
			return AddError(Parent, errorMessage,critical, errorStyle);
		}

		public int Add( Control parent, string errorMessage, bool critical )
		{
			return AddError(parent, errorMessage, critical, ErrorStyles.ProEdit);
		}
		
		public int Add( string errorMessage, bool critical )
		{
			return AddError(Parent, errorMessage, critical, ErrorStyles.ProEdit);
		}

		public int Add( string errorMessage )
		{
			return AddError(Parent, errorMessage, false, ErrorStyles.ProEdit);
		}
        
		public void Remove( int index )
		{
			// Remove the item only if it exists at the supplied index.
			if ( index < Count && index >= 0 )
				List.RemoveAt( index );
		}
     
		// For a given index return an Error object.
		public Error this[ int index ]  
		{
			get
			{
				return( (Error) List[index] );
			}
			set
			{
				List[index] = value;
			}
		}
		
		public int CriticalCount
		{
			get
			{
				if( Count==0)
					return 0;
				else
				{
					int sum=0;
					for(int i=0; i<this.Count; i++)
					{
						if(this[i].Critical)
							sum++;
					}
					return sum;
				}
			}
		}
		
		internal void Render()
		{
			if(this.List.Count==0)
				return;

			// Parent is replaced by the wrapper, so later Add calls without a parent attach to it.
			// Messages styled ColumnLeft or ColumnTop are inserted at index 0 and so land before
			// the opening table markup.
			Parent = new Control();
			Parent.Controls.Add(new LiteralControl("<table cellspacing=0 cellpadding=0 Width=100% class=\"nfMainEdit\"><tr><td class=\"nfEdit nfErrorTitle\">System message</td></tr>"));
			Parent.Controls.Add(new LiteralControl("<tr><td class=\"nfEdit nfRow\">"));

			for(int i=0; i<List.Count;i++)
			{
				((Error)List[i]).Parent = Parent;
				((Error)List[i]).Render();
			}
			
			Parent.Controls.Add(new LiteralControl("</td></tr></table><br>"));
			
			Panel.Controls.AddAt(0,Parent);
		}
		

		public ErrorCollection(Control parent, ErrorStyles defaultErrorStyle)
		{
			Parent = parent;
			ErrorStyle = defaultErrorStyle;
		}
	}
}
