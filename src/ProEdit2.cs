using System;
using System.IO;
using System.Collections;
using System.Data;
namespace ProEdit2
{
	/// <summary>Event arguments in the rowclick delegate</summary>
	public class ClickEventArgs:System.EventArgs
	{
		/// <summary>
		/// Set by the control before a handler runs. Row and both indexers look up the row through
		/// CurrentID on every access, so a handler that changes CurrentID changes which row they
		/// return.
		/// </summary>
		internal Table Table;
		/// <summary>The row of the current index (see CurrentID)</summary>
		public Row Row{get{return Table[CurrentID];}}
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="index">The index of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[int index]{get{return Row[index];}set{Row[index]=value;}}
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="columnName">The name of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public Columns.Column this[string columnName]{get{return Row.Columns[columnName];}set{Row.Columns[columnName]=value;}}
		/// <summary>The value of the column where the link have been clicked</summary>
		public string CurrentID=null;
		/// <summary>The name of the column where the link have been clicked</summary>
		public string ColumnName=null;
		/// <summary>Specify false here if you want to preserve the text in the filter boxes over the list</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the AddExcelClicked delegate</summary>
	public class ExcelExportClickEventArgs:System.EventArgs
	{
		/// <summary>Set yourself the file name of the final export file. By default it's the name of the list file, if this is a list, and Export.xls if it's an edit file</summary>
		public string FileName;
		/// <summary>Set this to true, to export all rows, even those on other pages</summary>
		public bool ExportAllRows=false;
		/// <summary>Set this to false if you handle the save methods yourself and want to abort execution of any further.</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the UpdateClicked delegate</summary>
	public class UpdateClickEventArgs:System.EventArgs
	{
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the CancelClicked delegate</summary>
	public class CancelClickEventArgs:System.EventArgs
	{
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}

	/// <summary>Event arguments in the NewRecordClicked delegate</summary>
	public class NewRecordClickEventArgs : System.EventArgs
	{
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	
	/// <summary>Event arguments in the HeaderClicked delegate</summary>
	public class HeaderClickEventArgs : System.EventArgs
	{
		/// <summary>The name of the column where the link have been clicked</summary>
		public string ColumnName=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the ColumnPostBack delegate</summary>
	public class ColumnPostBackEventArgs:System.EventArgs
	{
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>The name of the column that changed</summary>
		public string ColumnName=null;
	}
	/// <summary>Event arguments in the SearchChanged delegate</summary>
	public class SearchChangedEventArgs : System.EventArgs
	{
		/// <summary>The search criteria old value (before being changed)</summary>
		public string OldSearchString;
		/// <summary>The search criteria new value (after being changed)</summary>
		public string SearchString;
	}
	/// <summary>Event arguments in the PagerClicked delegate</summary>
	public class PagerClickEventArgs : System.EventArgs
	{
		/// <summary>The page number being clicked when entered into the delegate</summary>
		public int OldPageNumber;
		/// <summary>The page number you can change to tell where ProEdit shall go</summary>
		public int NewPageNumber;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the BeforeUpdateInsert delegate</summary>
	public class BeforeUpdateInsertEventArgs:System.EventArgs
	{
		/// <summary>Set this to true if you set this to false in the preceding validate event, or do an update yourself</summary>
		public bool Update=false;
		/// <summary>Set this to true if you set this to false in the preceding validate event, or do an insert yourself</summary>
		public bool Insert=false;
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the AfterDelete delegate</summary>
	public class AfterDeleteEventArgs:System.EventArgs
	{
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
	}
	/// <summary>Event arguments in the BeforeValidate delegate</summary>
	public class BeforeValidateEventArgs:System.EventArgs
	{
		/// <summary>The row being validated</summary>
		public Row Row;
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="index">The index of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[int index]{get{return Row[index];}set{Row[index]=value;}}
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="columnName">The name of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[string columnName]{get{return Row.Columns[columnName];}set{Row.Columns[columnName]=value;}}
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the ListRow delegate</summary>
	public class ListRowEventArgs:System.EventArgs
	{
		/// <summary>The instance of the Row containing errors for particular columns in the row</summary>
		public Row Row;
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="index">The index of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[int index]{get{return Row[index];}set{Row[index]=value;}}
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="columnName">The name of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[string columnName]{get{return Row.Columns[columnName];}set{Row.Columns[columnName]=value;}}
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the AfterUpdateInsert delegate</summary>
	public class AfterUpdateInsertEventArgs:System.EventArgs
	{
		/// <summary>A collection of columns where update/insert failed</summary>
		public ProEdit2.Collections.ColumnCollection Columns;
		/// <summary>Gets a column in the collection of columns which are failed execution of SQL</summary>
		/// <param name="index">The index of the column in the collection</param>
		public ProEdit2.Columns.Column this[int index]{get{return Columns[index];}set{Columns[index]=value;}}
		/// <summary>Gets a column in the collection of columns which are failed execution of SQL</summary>
		/// <param name="columnName">The name of the column in the collection</param>
		public ProEdit2.Columns.Column this[string columnName]{get{return Columns[columnName];}set{Columns[columnName]=value;}}
		/// <summary>True if an update was executed</summary>
		public bool Update=false;
		/// <summary>True if an insert was executed</summary>
		public bool Insert=false;
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
	}
	/// <summary>Event arguments in the BeforeDelete delegate</summary>
	public class BeforeDeleteEventArgs:System.EventArgs
	{
		/// <summary>The value of the primary key column in the row being deleted</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the EditRow delegate</summary>
	public class EditRowEventArgs:System.EventArgs
	{
		/// <summary>The instance of the Row containing errors for particular columns in the row</summary>
		public Row Row;
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="index">The index of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[int index]{get{return Row[index];}set{Row[index]=value;}}
		/// <summary>Gets or sets a column in the current row</summary>
		/// <param name="columnName">The name of the column in the underlying search</param>
		/// <remarks>This value can be any column of the database, provided the foreign key columns are correct, since the database is asked whether or not is a foreign key or not. No schema files are needed</remarks>
		public ProEdit2.Columns.Column this[string columnName]{get{return Row.Columns[columnName];}set{Row.Columns[columnName]=value;}}
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
	/// <summary>Event arguments in the Error delegate</summary>
	public class ErrorEventArgs:System.EventArgs
	{
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
		/// <summary>Specify false here if you want no further events to fire</summary>
		public bool Resume=true;
	}
}
namespace ProEdit2
{
	/// <summary>Event arguments structure used by the columns in the the List of Edit events</summary>
	public class ColumnUpdateInsertEventArgs
	{
		/// <summary>The name of the column</summary>
		public string Name;
		/// <summary>The instance of the column</summary>
		public ProEdit2.Columns.Column Column;
		/// <summary>Set this to true if you do not desire any SQL escalation of this column</summary>
		public bool Ignore=false;
		/// <summary>If SQL parameters is not used, ProEdit will by default add apostrophs around your value. Set this to false for a number, which then goes to the database as a parameter; NULL and getdate() stay in the SQL as they are</summary>
		public bool AddApostroph=true;
		/// <summary>This value is the value sent to the database server. Changing this value will not have any effect on the record being edited. This value is always ignored, 
		/// however, if you specify the parameter object property</summary>
		public string Value=null;
		/// <summary>The old value given from the database. This property does not show anything if edit-list checking is not specified</summary>
		public string OldValue=null;
		/// <summary>If you insert a OleDbParameter-, SqlParameter-, or MySqlParameter-instance here, ProEdit will add your values as parameters. 
		/// This is not the fastest way to update/insert the values, but in special cases it is needed. The Value property will be ignored
		/// if this property is specified</summary>
		public object Parameter=null;
		/// <summary>
		/// Internal, so handlers cannot see or set it. Only the assembly's own code reads these
		/// flags for each column.
		/// </summary>
		internal bool Update=false;
		/// <summary>
		/// Internal like Update above, and kept as a separate flag, so the two are not tied to each
		/// other by anything shown.
		/// </summary>
		internal bool Insert=false;
	}
	/// <summary>Event arguments structure used by the columns in the the List of Edit events</summary>
	public class ColumnUpdateInsertEventArgsCollection:System.Collections.CollectionBase
	{
		/// <summary>
		/// Set inside the assembly and exposed read-only through Update. Handlers can see whether
		/// the operation is an update but cannot change it here. Nothing shown keeps _Update and
		/// _Insert from both being true or both false.
		/// </summary>
		internal bool _Update=false;
		/// <summary>True if this is an Update, false if this is an Insert, see also Resume</summary>
		public bool Update{get{return _Update;}}
		/// <summary>
		/// Set inside the assembly and exposed read-only through Insert, the counterpart of
		/// _Update.
		/// </summary>
		internal bool _Insert=false;
		/// <summary>True if this is an Insert, false if this is an Update, see also Resume</summary>
		public bool Insert{get{return _Insert;}}

		/// <summary>
		/// Internal, so handlers receiving this collection can read and change its entries but
		/// cannot add new ones through this method.
		/// </summary>
		internal void Add(ColumnUpdateInsertEventArgs columnEventArgs)
		{
			// CollectionBase.List accepts duplicates and keeps insertion order. That order decides
			// which entry the string indexer finds first when two entries share a name.
			List.Add(columnEventArgs);
		}

		/// <summary>Returns a column in the collection of columns</summary>
		/// <param name="index">The index of the ColumnUpdateInsertEventArgs structure in the collection</param>
		public ColumnUpdateInsertEventArgs this[int index]
		{
			// The cast assumes every item is a ColumnUpdateInsertEventArgs. An index outside
			// 0..Count-1 throws ArgumentOutOfRangeException from CollectionBase.
			get{return ((ColumnUpdateInsertEventArgs)List[index]);}
		}
		/// <summary>Returns a column in the collection of columns</summary>
		/// <param name="columnName">The name of the columns</param>
		public ColumnUpdateInsertEventArgs this[string columnName]
		{
			// There is no setter, so a handler cannot replace an entry by name. It can still
			// change fields such as Value, Ignore or Parameter on the returned object.
			get
			{
				// The name match ignores case because both sides are upper-cased, so "Name" and
				// "NAME" find the same entry. The scan is linear and returns the first match, so
				// with duplicate names only the earliest added entry can be reached by name. A
				// null columnName, or an entry whose Name is null, throws a NullReferenceException
				// here.
				for(int nCol=0;nCol<List.Count;nCol++)
					if(((ColumnUpdateInsertEventArgs)List[nCol]).Name.ToUpper()==columnName.ToUpper())return ((ColumnUpdateInsertEventArgs)List[nCol]);
				// A name that is not found gives null rather than an exception. Callers must check
				// for null, unlike the int indexer, which throws ArgumentOutOfRangeException when
				// the index is out of range.
				return null;
			}
		}
		/// <summary>Set this to true if you handle SQL escalation yourself</summary>
		public bool Resume=false;
		/// <summary>The value of the primary key column in the edited record</summary>
		public string CurrentID=null;
	}
}
/// <summary>
/// Declared outside any namespace, so it lives in the global namespace of this assembly.
/// </summary>
internal class SharedTables
{
	/// <summary>
	/// Static, so a single instance is shared by every control and every request in the application
	/// domain, and it stays null until some code assigns it. Hashtable supports many readers
	/// alongside one writer. More than one concurrent writer needs outside locking.
	/// </summary>
	internal static System.Collections.Hashtable FirstTable;
	/// <summary>
	/// Shared and initially null in the same way as FirstTable.
	/// </summary>
	internal static System.Collections.Hashtable SecondTable;
}
namespace ProEdit2
{
	/// <summary>A click event handler in rows</summary>
	public delegate void RowClickEventHandler(object sender,ClickEventArgs e);
	/// <summary>A click event handler in list header columns</summary>
	public delegate void HeaderClickEventHandler(object sender,HeaderClickEventArgs e);
	/// <summary>A postback event handler</summary>
	public delegate void ColumnPostBackEventHandler(object sender,ColumnPostBackEventArgs e);
	/// <summary>An update click event handler (edit mode)</summary>
	public delegate void UpdateClickEventHandler(object sender,UpdateClickEventArgs e);
	/// <summary>A search criteria changed event handler</summary>
	public delegate void SearchChangedEventHandler(object sender,SearchChangedEventArgs e);
	/// <summary>A pager clicked event handler</summary>
	public delegate void PagerClickEventHandler(object sender,PagerClickEventArgs e);
	/// <summary>A before update or insert event handler</summary>
	public delegate void BeforeUpdateInsertEventHandler(object sender,ColumnUpdateInsertEventArgsCollection e);
	/// <summary>A cancel click event handler (edit mode)</summary>
	public delegate void CancelClickEventHandler(object sender,CancelClickEventArgs e);
	/// <summary>An delete click event handler (edit mode)</summary>
	public delegate void DeleteClickEventHandler(object sender,ClickEventArgs e);
	/// <summary>After delete event</summary>
	public delegate void AfterDeleteEventHandler(object sender,AfterDeleteEventArgs e);
	/// <summary>A new record icon click event handler (list mode)</summary>
	public delegate void NewRecordClickEventHandler(object sender,NewRecordClickEventArgs e);
	/// <summary>A Excel export click event handler</summary>
	public delegate void ExcelExportClickEventHandler(object sender,ExcelExportClickEventArgs e);
	/// <summary>A done event (deleated to developer to fire</summary>
	public delegate void DoneEventHandler(object sender);
	/// <summary>A before validate event handler</summary>
	public delegate void BeforeValidateEventHandler(object sender,BeforeValidateEventArgs e);
	/// <summary>A list row event handler</summary>
	public delegate void ListRowEventHandler(object sender,ListRowEventArgs e);
	/// <summary>A row event handler</summary>
	public delegate void EditRowEventHandler(object sender,EditRowEventArgs e);
	/// <summary>A before delete event handler (edit mode)</summary>
	public delegate void BeforeDeleteEventHandler(object sender,BeforeDeleteEventArgs e);
	/// <summary>A after save update or insert event handler (edit mode)</summary>
	public delegate void AfterUpdateInsertEventHandler(object sender,AfterUpdateInsertEventArgs e);
	/// <summary>An exception event handler (Global ProEdit event)</summary>
	public delegate void ErrorEventHandler(object sender,Error e);

}
namespace ProEdit2
{
	/// <summary>Expection enumeration properties</summary>
	public enum ErrorStyles{
/// <summary>Default error reporting</summary>
ProEdit=0,
/// <summary>Exception reporting on screen, left aline</summary>
ColumnLeft,
/// <summary>Exception reporting on screen, right aline</summary>
ColumnRight,
/// <summary>Exception reporting on screen, top aline</summary>
ColumnTop,
/// <summary>Exception reporting on screen, bottom aline</summary>
ColumnBottom};
}
namespace ProEdit2
{
	/// <summary>Trival enumiration</summary>
	public enum TristateBool{
/// <summary>Undefined</summary>
Undefined=0,
/// <summary>True</summary>
True=1,
/// <summary>False</summary>
False=2};
}
namespace ProEdit2
{
	/// <summary>For local language in ProEdit controls</summary>
	public enum LanguageType{
/// <summary>Undefined</summary>
Undefined=0,
/// <summary>English</summary>
English=1,
/// <summary>Norwegian</summary>
Norwegian=2,
/// <summary>Swedish</summary>
Swedish=3 };
}
namespace ProEdit2
{
	/// <summary>Edit modes (they both use the List control, but toggles between them)</summary>
	public enum Modes{
/// <summary>Displays the relations between Manys and the One(ManyToMany+Relation)</summary>
List=0,
/// <summary>Edits the One instance (ManyToMany+Relation)</summary>
Edit=1 };
}
namespace ProEdit2
{
	/// <summary>An enumiration containing required auto-detection information about the database engine</summary>
	public enum DBConnectionTypes{
/// <summary>Automatically detects the database connection based on the connection string type</summary>
Auto=0,
/// <summary>The database connector is a MSSQL Server</summary>
MSSql=1,
/// <summary>The database connector is a MySql Server</summary>
MySql=2,
/// <summary>The database connector is a ODBC-connection</summary>
Access=3,
/// <summary>ProEdit does not Read the underlying database engine automatically and you'll have to assume it's the most common, which is already defined as:
/// MsSQL</summary>
Unknown=4 };
}
namespace ProEdit2
{
	/// <summary>An enumeration of positions</summary>
	public enum Positions{
/// <summary>The position is undefined. In the CancelClose property Undefined means in the left corner.</summary>
Undefined=0,
/// <summary>Top</summary>
Top=1,
/// <summary>Bottom</summary>
Bottom=2,
/// <summary>Hide, don't show, this is used in the controls list property.</summary>
Hide=3 };
}
namespace ProEdit2
{
	/// <summary>An enumeration of the resize modes of graphics in ProEdit</summary>
	public enum ResizeModes{
/// <summary>No resizing is specified</summary>
Undefined=0,
/// <summary>Absolute size in pixels</summary>
Absolute=1,
/// <summary>Calculate the size from the other side of the resolution</summary>
Proportional=2,
/// <summary>Percent</summary>
Percent=3 };
}
namespace ProEdit2
{
	/// <summary>Enumeration used when choosing a select or radio pager-type style in the foreign key pager type</summary>
	public enum ForeignkeyTypes{
/// <summary>Select box</summary>
Select=0,
/// <summary>Radio buttons</summary>
Radiobuttons=1 };
}
namespace ProEdit2
{
	/// <summary>An enumeration of whether textbox or image only should be displayed for named calendar columns</summary>
	public enum CalendarStyles{
/// <summary>Undefined</summary>
Undefined=0,
/// <summary>A textbox and a link button</summary>
Textbox=1,
/// <summary>Auto collapeses calendar (iframe based)</summary>
Calendar=2,
/// <summary>The Textbox and the Calendar functions both</summary>
TextboxAndCalendar=3 };
}
namespace ProEdit2
{
	/// <summary>An enumeration properties where the many to many columns display the checkbox list-collection items</summary>
	public enum ManyToManyTypes{
/// <summary>Multiselect is the most common version of popping a list asking for multiple select in a select</summary>
Multiselect=0,
/// <summary>Checkboxes shows the checkbox list in a panel</summary>
Checkboxes=1,
/// <summary>Checkboxes iframe shows the checkbox list in a iframe</summary>
CheckboxesIframe=2 };
}
namespace ProEdit2
{
	/// <summary>How should ProEdit name uploaded files</summary>
	public enum FileNameOptions{
/// <summary>Undefined (not specified)</summary>
Undefined=0,
/// <summary>Will use the primary key of the row as file name</summary>
UsePK=1,
/// <summary>Use the original file name of the uploaded file</summary>
Original=2 };
}
namespace ProEdit2
{
	/// <summary>How ProEdit handles temporary storage during upload</summary>
	public enum FileTemporaryModes{
/// <summary>Undefined, it uses file mode by default</summary>
Undefined=0,
/// <summary>In memory, files are stored in memory before writing to disk. Useful for disk-encrypted systems.</summary>
Memory=1,
/// <summary>By file (default), Writes first output to disk for multipart uploads (useful if memory is scarce)</summary>
File=2};
}
namespace ProEdit2
{
	/// <summary>A enumiration of the ProEdit state over the visibility of controls</summary>
	public enum Visibility{
/// <summary>Undefined</summary>
Undefined=0,
/// <summary>Both in the list and the edit mode</summary>
Both=1,
/// <summary>List only</summary>
List=2,
/// <summary>Edit only</summary>
Edit=3,
/// <summary>Neither in the list nor the edit mode</summary>
None=4 };
}
namespace ProEdit2
{
	/// <summary>An enumerator of the pager controls in the Pager class</summary>
	public enum PagerTypes{
/// <summary>Undefined</summary>
Undefined=0,
/// <summary>Displaying up to 14 pages, including first and lat page and across the columns</summary>
Standard=1,
/// <summary>Display all pages in a drop down list and the control arrows that moves up and down in the pages</summary>
DropDown=2,
/// <summary>No pager displayed</summary>
None=3 };
}
namespace ProEdit2
{
	/// <summary>An enumiration of the most common horisontal positions</summary>
	public enum HorisontalPositions{
/// <summary>Undefined position</summary>
Undefined=0,
/// <summary>Centered between left- and right border</summary>
Center=1,
/// <summary>Right border</summary>
Right=2,
/// <summary>Left border</summary>
Left=3 };
}
namespace ProEdit2
{
	/// <summary>An enumiration of the most common vertical positions</summary>
	public enum VerticalPositions{
/// <summary>Undefined position</summary>
Undefined=0,
/// <summary>Centered between upper and lower border</summary>
Middle=1,
/// <summary>Upper border</summary>
Top=2,
/// <summary>Lower border</summary>
Bottom=3 };
}
namespace ProEdit2.Util.ByteFX.Data.MySqlClient
{
	using MySqlConnector;

	#region General stuff

	/// <summary>	
	/// Represents the method that will handle the <see cref="MySqlDataAdapter.RowUpdated"/> event of a <see cref="MySqlDataAdapter"/>.
	/// </summary>
	/// <exclude/>	
	public delegate void MySqlRowUpdatedEventHandler(object sender, MySqlRowUpdatedEventArgs e);

	/// <summary>
	/// Represents the method that will handle the <see cref="MySqlDataAdapter.RowUpdating"/> event of a <see cref="MySqlDataAdapter"/>.
	/// </summary>
	/// <exclude/>	
	public delegate void MySqlRowUpdatingEventHandler(object sender, MySqlRowUpdatingEventArgs e);
	#endregion
}
namespace ProEdit2.Util.HTML
{
	/// <summary>
	/// The button type to be used by the ProEdit editor.
	/// </summary>
	public enum ButtonType
	{
		/// <summary>The button will be an image.</summary>
		Image=0,
		/// <summary>The button will be a form button.</summary>
		FormButton=1				
	}
	
	/// <summary>
	/// The break mode when adding a break element (shift + enter) or a paragraph element withing the editor.
	/// </summary>
	public enum BreakMode
	{
		/// <summary>Line break.</summary>
		LineBreak=0,
		/// <summary>Paragraph break.</summary>
		ParagraphBreak=1
	}
	
	/// <summary>
	/// Used to determine which buttons should show a tooltip.
	/// </summary>
	public enum ButtonTitleMode
	{
		/// <summary>No buttons shows a tooltip.</summary>
		None=0,
		/// <summary>Selective buttons (the most common ones) shows a tooltip.</summary>
		Selective=1,
		/// <summary>All buttons shows a tooltip.</summary>
		All=2
	}
}
namespace ProEdit2.Util.HTML
{
	/// <summary>
	/// The default edit mode of the editor.
	/// </summary>
	public enum EditorMode
	{
		/// <summary>Source code mode.</summary>
		HtmlMode = 0,
		/// <summary>Design mode.</summary>
		DesignMode = 1
	}

	/// <summary>
	/// The Html mode which can be either as tabs or a check box in the status bar.
	/// </summary>
	public enum HtmlMode
	{
		/// <summary>Display source mode property as tabs in the status bar.</summary>
		Tabs = 0,
		/// <summary>Display source mode property as a check box in the status bar.</summary>
		Checkbox = 1
	}

	/// <summary>
	/// The toolbar layout to be used by the ProEdit editor.
	/// </summary>
	public enum ToolbarType
	{
		/// <summary>Office XP layout (see also the Office2003Color property).</summary>
		OfficeXP=0,
		/// <summary>Office 2000 layout.</summary>
		Office2000=1,
		/// <summary>Office 2003 (XP) layout (see also the Office2003Color property).</summary>
		Office2003=2,
		/// <summary>The toolbar will be custom implemented on forms, toolbar or machine level (see also the Toolbar property).</summary>
		Custom=3
	}
	
	/// <summary>
	/// What should happen when text in insert from the clipboard.
	/// </summary>
	public enum PasteMode
	{
		/// <summary>Paste commands in script tags will be allowed, paste Microsoft Word formatted text is only allowed if default formatting is not removed.</summary>
		Default=0,
		/// <summary>Paste Microsoft Word formatted text is allowed if default formatting is not removed, all commands in script tags are removed before paste.</summary>
		NoScript=1,
		/// <summary>Paste Microsoft Word formatted text is allowed if default formatting is not removed, existing formatting is kept.</summary>
		NoHtml=2,
		/// <summary>Paste commands or Microsoft Word formatted text are not allowed, all pasted text will be cradle text.</summary>
		Disabled=3
	}
	
	/// <summary>
	/// Enumiration properties used by the editor regarding the downlevel text area.
	/// </summary>
	public enum DownlevelMode
	{
		/// <summary>The editor will be displayed as a basic editor. The developer may specify visiable properties, P, Br, U, B, I, FontColor, BackgroundImage, justification in Left or Center.</summary>
		BasicEditor=0,
		/// <summary>The editor will be displayed as a document editor. The developer may specify visiable properties, P, Br, H1..H6, I, NumberedList, UnnumberedList, B, U, Sub, Super, StrikeThrough, Rule, FontColor, BackgroundColor, Left, Center, Right, Indent, OutDent, LinkInsert, Delete, Undo</summary>
		Document=1,
		/// <summary>The editor will be displayed as a message editor. The developer may specify visiable properties, P, Br, H1..H6, U, B, I, NumberedList, UnnumberedList, FontColor, Left, Center, Right, Indent, Outdent, LinkInsert, LinkDelete, ImageInsert, Undo, Redo, FontName, FontSize, BackgroundColor, BackgroundImage, Custom0..Custom5</summary>
		Message=2,
		/// <summary>The editor will be displayed as a notepad. The developer may select versions of browsing</summary>
		TextArea=3
	}
	
	/// <summary>
	/// Scrollbar suppport regarding the editor
	/// </summary>
	public enum ScrollbarMode
	{
		/// <summary>Regular browser chars.</summary>
		None=0,
		/// <summary>Style the editors scrollbars according to that of the browser.</summary>
		Style=1
	}
	
	/// <summary>
	/// Auto configure options.
	/// </summary>
	public enum AutoConfigure
	{
		/// <summary>Default configuration.</summary>
		Default=0,
		/// <summary>This mode opens the editor with a minimal toolbar using a basic set of buttons: Bold, Italic, Ordered List, Unordered List, Indent, Outdent, Insert Hyperlink, Delete Hyperlink, Spellcheck, Clear all.</summary>
		Minimal=1,
		/// <summary>This mode opens the editor with all of the standard buttons (Not those in the Advanced section) enabled. The non-standard buttons are: Inline Style, Font Name, Font Size, Format, Cut, Copy, Paste, Undo, Redo, Find, Replace, Configure Toolbar, and Configure Editor.</summary>
		EnableAll=2,
		/// <summary>This mode opens the editor with the standard buttons (Bold, Italic, Underline, Hyperlink controls, Font Color, Text Background, Ordered List, Unordered List, Indent, Outdent). This configuration is suitable for simple comments, or bulletins.</summary>
		Alternate=3
	}
}
namespace ProEdit2.Util.ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Compression method map
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// Stored
		/// </summary>
		Stored          = 0,
		/// <summary>
		/// Deflated
		/// </summary>
		Deflated        = 8
	}
}
namespace ProEdit2.Util.ICSharpCode.SharpZipLib.Zip.Compression
{
	///	<summary>
	///	Deflater strategy. Basically this should tell the deflater to use a different 
	/// compression in intensity mode
	///	</summary>
	public enum DeflateStrategy:int
	{
		/// <summary>
		/// The default strategy
		/// </summary>
		Default = 0,
		/// <summary>
		/// This strategy will only allow longer string repetitions.  It is
		/// useful for random data with a small character set.
		/// </summary>
		Filtered = 1,
		/// <summary>
		/// This strategy will not look for string repetitions at all.  It 
		/// only encodes with Huffman trees (which means, that more common
		/// characters get a smaller encoding.
		/// </summary>
		HuffmanOnly = 2
	}
}
namespace ProEdit2.Util.ByteFX.Data.MySqlClient
{
	/// <exclude/>
	internal enum ConnectionProtocol {
		/// <summary>
		/// The values are explicit, so reordering the members does not change the number each one
		/// stands for.
		/// </summary>
		Sockets      = 0,
		/// <summary>
		/// 1, fixed explicitly like Sockets.
		/// </summary>
		NamedPipe    = 1,
		/// <summary>
		/// 2, fixed explicitly like the other protocols.
		/// </summary>
		UnixSocket   = 2
	}
}
namespace ProEdit2.Util.ByteFX.Data.Common
{
	/// <exclude/>
	internal enum MultiHostStreamErrorType 
	{
		/// <summary>
		/// No explicit values, so the members take 0, 1 and 2 in declaration order. Inserting a
		/// member before Connecting renumbers all of them.
		/// </summary>
		Connecting,
		/// <summary>
		/// Implicitly 1, because it is the second member.
		/// </summary>
		Reading,
		/// <summary>
		/// Implicitly 2, because it is the third member.
		/// </summary>
		Writing
	}
}
namespace  ProEdit2.Util {
	// How to align the call out to the chart
	public enum ChartAlignTypes {
		/// <summary>
		/// The values are distinct powers of two, so a horizontal and a vertical choice can be
		/// combined bitwise. For example, Right|Bottom is 4|32 = 36, and (value &amp; Bottom) != 0
		/// tests for the Bottom part. The enum has no Flags attribute, so a combined value such as
		/// 36 prints as "36" rather than as member names.
		/// </summary>
		Left	=1,
		/// <summary>
		/// 2 is its own bit, so Center never overlaps Left (1) or Right (4) when values are
		/// combined.
		/// </summary>
		Center	=2,
		Right	=4,
		/// <summary>
		/// The vertical choices start at 8, above every horizontal bit, so one horizontal and one
		/// vertical value can share a single int.
		/// </summary>
		Top		=8,
		/// <summary>
		/// 16 is its own bit, between Top (8) and Bottom (32).
		/// </summary>
		Middle	=16,
		/// <summary>
		/// 32 is the highest bit in use, so any combination of these members fits in values 0 to
		/// 63.
		/// </summary>
		Bottom	=32
	}
}
namespace ProEdit2
{
	// The type of chart displayed
	/// <exclude/>
	public enum ChartTypes {
		/// <summary>
		/// Undefined is 0, the value an unassigned ChartTypes field or a default(ChartTypes) holds.
		/// Code can therefore tell "not chosen" apart from a real chart type.
		/// </summary>
		Undefined=0,
		HorisontalBar=1,
		VerticalBarChart=2,
		/// <summary>
		/// The 3D variant takes the value directly after its flat form, 2, and the pie charts
		/// follow the same pattern with 6 and 7.
		/// </summary>
		VerticalBarChart3D=3,
		LineChart=4,
		AreaChart=5,
		PieChart=6,
		PieChart3D=7
	}
}
