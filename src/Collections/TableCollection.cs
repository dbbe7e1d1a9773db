using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2.Collections
{
	/// <summary>
	/// Typed list of Table items; Remove ignores an index outside 0..Count-1.
	/// </summary>
	public class TableCollection : System.Collections.CollectionBase
	{
		public int Add(Table table)
		{
			return this.List.Add(table);
		}

		public void Remove(int index) 
		{
			// Check to see if there is a table at the supplied index.
			if (index < this.Count && index >= 0)
				this.List.RemoveAt(index);
		}
		public Table this[int index] 
		{
			get { return ((Table)(this.List[index])); }
			set { this.List[index] = value; }
		}
		public TableCollection() {}
	}
}
