namespace ProEdit2.Columns
{
	using System;

	/// <summary>
	/// Summary description for UnknownColumn.
	/// </summary>
	public class UnknownColumn : Column
	{
		internal  override Column Duplicate()
		{
			ProEdit2.Columns.UnknownColumn retVal = new ProEdit2.Columns.UnknownColumn(this.Name, this.Editor);
			this.CopyTo(retVal);
			return retVal;
		}
		internal  override Column CreateColumn()
		{
			ProEdit2.Columns.UnknownColumn retVal = new ProEdit2.Columns.UnknownColumn(this.Name, this.Editor);
			return retVal;
		}
		public UnknownColumn(string columnName, Editor editor): base(columnName, editor)
		{
			this.Editor = editor;
			Name = columnName;
		}
		public UnknownColumn()
		{

		}
	}
}
