using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ProEdit2.Columns;

namespace ProEdit2.Collections
{
	/// <summary>
	/// Columns of one Table. When a parent table is set, every integer-indexed read or write first
	/// calls Table.GetSchema.
	/// </summary>
	public class ColumnCollection : System.Collections.CollectionBase
	{
		private Table Table;

		public int Add(Column column)
		{
			return this.List.Add(column);
		}

		public void Remove(int index) 
		{
			// Check to see if there is a column at the supplied index.
			if (index < this.Count && index >= 0)
				this.List.RemoveAt(index);
		}
		public Column this[int index] 
		{
			get 
			{ 
				// The schema call runs on every indexed access, so this is not a plain list read;
				// NoDB reads the list without it.
				if (Table!=null) Table.GetSchema();
				return ((Column)(this.List[index])); 
			}
			set 
			{
				if (Table!=null) Table.GetSchema();
				this.List[index] = value;
			}
		}
		internal int PrimaryKeyCount()
		{
			if (this.List == null)
				return 0;
			if (this.List.Count == 0)
				return 0;
			int Count=0;
			for (int x=0; x<this.List.Count; x++)
				if (((Column)this.List[x]).Primarykey) Count ++;
			return Count;
		}
		/// <summary>
		/// The result has no parent table, so indexing it never calls GetSchema.
		/// </summary>
		public ColumnCollection GetPrimarykeys()
		{
			ColumnCollection cols = new ColumnCollection();
			for (int x=0; x<this.Count; x++)
			{
				if (this[x].Primarykey==false)
					continue;
				cols.Add(this[x]);
			}
			return cols;
		}
		internal Column GetPrimarykey()
		{
			for (int x=0; x<this.Count; x++)
			{
				if (this[x].Primarykey==false)
					continue;
				return this[x];
			}
			return null;
		}
		public string GetPrimarykeysNames()
		{
			string strRet="";
			for (int x=0; x<this.Count; x++)
			{
				if (this[x].Primarykey==false)
					continue;

				if (strRet!="") strRet += ", ";
				// Commas inside a name are doubled so they differ from the ", " separator; key
				// names "a,b" and "c" give "a,,b, c".
				strRet += this[x].Name.Replace(",", ",,");
			}
			return strRet;
		}
		public string GetPrimarykeysValues()
		{
			string strRet="";
			for (int x=0; x<this.Count; x++)
			{
				if (this[x].Primarykey==false)
					continue;

				// Every key column must have a non-null Value here.
				string value = this[x].Value;
				if (strRet!="") strRet += ", ";
				strRet += value.Replace(",", ",,");
			}
			return strRet;
		}
		internal Column NoDB(int Index)
		{
			return ((Column)(this.List[Index]));
		}
		internal int GetIndex(string ColumnName)
		{
			// Matching ignores case; ColumnName must not be null.
			ColumnName = ColumnName.ToUpper();
			if (this.List == null)
				return -1;
			if (this.List.Count == 0)
				return -1;
			for (int x=0; x<this.List.Count; x++)
				if (((Column)this.List[x]).Name.ToUpper() == ColumnName) return x;
			return -1;

		}
		public Column this[string ColumnName]
		{
			get 
			{ 
				try
				{
					int index = GetIndex(ColumnName);
					if (index!=-1) return ((Column)(this.List[index])); 
					// An unknown name adds an UnknownColumn and returns it, so reading a missing
					// name grows the collection. This needs a parent table.
					return this[Add(new ProEdit2.Columns.UnknownColumn(ColumnName, Table.ParentEditor))];
				}
				catch (Exception ex)
				{
					throw new Exception(ex.ToString());
				}
			}
			set 
			{
				try
				{
					int index = GetIndex(ColumnName);
					// A known name is replaced in place; an unknown name is appended.
					if (index!=-1) this.List[index] = value;
					else	this.List.Add(value);
				}
				catch (Exception ex)
				{
					throw new Exception(ex.ToString());
				}
			}
		}
		public ColumnCollection() {}
		public ColumnCollection(Table parent) 
		{ 
			Table = parent;
		} 
	}
}
