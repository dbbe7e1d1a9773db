/*
 * Integer column: an empty post becomes null, and validation requires the trimmed text to parse as
 * an int. Values go into the statement unquoted, with an empty value written as NULL.
 */
namespace ProEdit2.Columns
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;	

	/// <summary>
	///		Summary description for Int.
	/// </summary>
	public class Int : Column
	{
		internal	override void GetPostBackData()
		{
			base.GetPostBackData();
			// An empty field is stored as null, so that Validate reports it as missing rather than
			// as a parse failure.
			if (this.Value=="") this.Value=null;
		}
        
		internal	override bool Validate()
		{
			if (AllowEdit == false) return true;
			
			bool success = true;
			// Columns that are not stored in the database skip all checks.
			if (!this.IsInDB) return true;
			if (this.Value==null)
			{
				if (this.AllowNull) return true;
				Editor.Errors.Add(string.Format(Editor.GetSentence("Err_Required"), Title));
				return false;
			}
			try
			{
				// Only the format is checked: "12a", or a number beyond the Int32 range, adds
				// Err_Int.
				int x = int.Parse(this.Value.Trim());
			}
			catch 
			{
				Editor.Errors.Add(string.Format(Editor.GetSentence("Err_Int"), Title));
				success = false;
			}
			return success;
		}
		internal	override void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			base.OnUpdateInsert(ea);
			// Quoting is switched off before the Ignore check, so it holds either way, and ""
			// becomes the literal NULL.
			ea.AddApostroph = false;
			if (ea.Ignore) return ;
			if (ea.Value=="") ea.Value="NULL";
		}
		public Int()
		{
			this.AddApostroph = false;
			this.ListAlign = HorisontalPositions.Right;
		}
		internal override Column Duplicate()
		{
			ProEdit2.Columns.Int retVal = new ProEdit2.Columns.Int(this.Name, this.Editor);
			this.CopyTo(retVal);
			return retVal;
		}
		internal override Column CreateColumn()
		{
			return new ProEdit2.Columns.Int(this.Name, this.Editor);
		}
		public	Int(string columnName, Editor editor): base(columnName, editor)
		{
			this.AddApostroph = false;
			this.Editor = editor;
			Name = columnName;
			this.ListAlign = HorisontalPositions.Right;
		}		
	}
}
