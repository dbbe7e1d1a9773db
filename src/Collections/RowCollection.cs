using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ProEdit2;
using ProEdit2.Columns;

namespace ProEdit2.Collections
{
	public class RowCollection : System.Collections.CollectionBase
	{
		private Table table;
		public Row Add(Row row)
		{
			// The editor may refuse the row; then the row is not stored and null is returned. The
			// table and its ParentEditor must be set.
			if (!table.ParentEditor.AddRow(row)) return null;
			return (Row)this.List[this.List.Add(row)];
		}

		public void Remove(int index) 
		{
			// Check to see if there is a row at the supplied index.
			if (index < this.Count && index >= 0)
				this.List.RemoveAt(index);
		}
		public Row this[int Index] 
		{
			get { return ((Row)(this.List[Index])); }
			set { this.List[Index] = value; }
		}

		
		public RowCollection(Table table)
		{
			this.table = table;
		}
	}
}
