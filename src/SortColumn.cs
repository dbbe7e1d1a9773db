/*
 * One ORDER BY entry: column name, descending flag and priority, where 0 is the primary column and
 * -1 marks an unused slot in SortList.
 */
using System.Web.UI.WebControls;


namespace ProEdit2
{
	/// <summary>
	/// Summary description for SortColumn.
	/// </summary>
	internal class SortColumn
	{
		internal string ColumnName;
		internal bool Desc;
		internal int Pri;

		internal SortColumn(string colname)
		{
			ColumnName = colname;
			Desc = false;
			Pri=0;
		}

		internal SortColumn()
		{
			ColumnName = "";
			Desc = false;
			Pri=-1;
		}

	}
}
