/*
 * Typed list of ManyToManyItem that can be indexed by position or by item ID. ID lookups scan in
 * order and use the first match.
 */
namespace ProEdit2.Columns
{
	using System.Collections;

	/// <summary>
	///		Summary description for ManyToManyItemCollection.
	/// </summary>
	public class ManyToManyItemCollection : CollectionBase
	{
		public int Add(ProEdit2.Columns.ManyToManyItem item)
		{
			return List.Add(item);
		}
		public void Remove(int index)
		{
			// An out-of-range index is ignored instead of throwing.
			if ( index > (Count - 1) || index < 0)
			{
				return;
			}
			List.RemoveAt(index);
		}
		public		ProEdit2.Columns.ManyToManyItem this[int index] 
		{
			get  
			{   
				return (ProEdit2.Columns.ManyToManyItem)List[index];
			}
			set  
			{
				List[index] = value;
			}
		}
		internal  int FindByID(string ID) 
		{
			if (this.List .Count == 0) return -1;
			for(int c=0; c<this.List .Count; c++) 
			{
					if(  ((ProEdit2.Columns.ManyToManyItem)this.List [c] ).ID== ID) return c;
			}
			return -1;
		}
		public		ProEdit2.Columns.ManyToManyItem this[string ID] 
		{
			// Returns null for an unknown ID. Setting replaces the item that has value's own ID,
			// or appends value, whatever ID was used as the index.
			get  
			{   
				int index = this.FindByID(ID);
				if (index==-1) return null;
				return (ProEdit2.Columns.ManyToManyItem)List[index];
			}
			set  
			{
				int index = this.FindByID(value.ID);
				if (index==-1)  this.List.Add(value);  else List[index] = value;
			}
		}

	}
}
