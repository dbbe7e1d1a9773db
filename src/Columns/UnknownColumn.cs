using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2.Columns
{
	/// <summary>
	/// Fallback for names or types with no specific class; it adds nothing to the base behaviour.
	/// </summary>
	public class UnknownColumn : Column
	{
		internal override Column Duplicate()
		{
			UnknownColumn column = new UnknownColumn(Name, Editor);
			CopyTo(column);
			return column;
		}
		internal override Column CreateColumn()
		{
			return new UnknownColumn(Name, Editor);
		}
		public UnknownColumn() {}
		public UnknownColumn(string columnName, Editor editor) : base(columnName, editor)
		{
			Editor=editor;
			Name = columnName;
		}
	}
}
