/*
 * Represents one record of a Table as an ordered collection of columns, with display settings for
 * highlighting and selection. It turns its primary key columns into the key string that
 * MySQL.BuildPKWhere decodes: values in column order, joined by commas, with commas inside a value
 * doubled, null written as NULL and empty written as [emptystring]. There are two forms, one from
 * the current values and one from the values as loaded.
 */
using System;
using System.Drawing;
using ProEdit2.Columns;
using ProEdit2.Collections;

namespace ProEdit2
{
	/// <summary>
	/// Summary description for Row.
	/// </summary>
	public class Row
	{
		internal Table ParentTable;

		public ColumnCollection Columns
		{
			get { return _Columns; }
			set { _Columns = value; }
		}

		public Column this[int index]
		{
			get { return this.Columns[index]; }
			set { this.Columns[index] = value; }
		}

		public Color RowHighLight
		{
			get { return _RowHighLight; }
			set { _RowHighLight = value; }
		}

		public bool SelectableRow
		{
			get
			{
				// Falls back to the editor's SelectableRows setting when the row has none of its
				// own; otherwise the stored value is converted, with false as the default.
				if (_SelectableRow == TristateBool.Undefined && ParentTable.ParentEditor.SelectableRows)
					return true;
				return TristateBoolType.ToBool(_SelectableRow, false);
			}
			set { _SelectableRow = TristateBoolType.Parse(value); }
		}

		public Color MultiSelectHighLight
		{
			get
			{
				return (_MultiSelectHighLight);
			}

			set
			{
				_MultiSelectHighLight = value;
			}
		}

		private ColumnCollection _Columns = new ColumnCollection();
		private Color _MultiSelectHighLight;
		private Color _RowHighLight = Color.Aqua;
		private TristateBool _SelectableRow = TristateBool.Undefined;

		public Row(Table parentTable)
		{
			this.ParentTable = parentTable;
		}

		//Henter ut primærnøkkelkolonnene.
		public ColumnCollection GetPrimarykeys()
		{
			ColumnCollection PrimarykeyColumns = new ColumnCollection();
			for(int counter = 0; counter < Columns.Count; counter++)
			{
				if(!Columns[counter].Primarykey)
					continue;
				PrimarykeyColumns.Add(Columns[counter]);
			}
			return PrimarykeyColumns;
		}

		//Gir alle primærnøkkelverdiene for rad
		internal string GetPrimarykeysUpdateValues()
		{
			// For example, keys id=5 and code="a,b" give "5,a,,b". A null key gives NULL, which
			// BuildPKWhere writes unquoted unless the key requires quotes.
			string result = "";
			for(int counter = 0; counter < Columns.Count; counter++)
			{
				if(!Columns[counter].Primarykey)
					continue;
				string tmpValue = Columns[counter].Value;

				if(tmpValue == null)
					tmpValue = "NULL";
				else
					if(tmpValue == "")
					tmpValue = "[emptystring]";
				if(result != "")
					result += ",";

				result += tmpValue.Replace(",",",,");
			}
			return result;
		}

		//Gir alle primærnøkkelverdiene for rad
		internal string GetPrimarykeysInitialValues()
		{
			// Uses _OldValue, the value as loaded, so a record whose key is being changed can
			// still be found by the key it has in the database.
			string result = "";
			for(int counter = 0; counter < Columns.Count; counter++)
			{
				if(!Columns[counter].Primarykey)
					continue;
				string tmpValue = Columns[counter]._OldValue;

				if(tmpValue == null)
					tmpValue = "NULL";
				else
					if(tmpValue == "")
					tmpValue = "[emptystring]";
				if(result != "")
					result += ",";

				result += tmpValue.Replace(",",",,");
			}
			return result;
		}
	}
}
