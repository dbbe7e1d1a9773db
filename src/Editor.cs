/*
 * Lists, edits, inserts and deletes the records of one database table, held in DefaultTable, as a
 * page control. A postback argument is split on the backspace character and sent by its first
 * token to a handler. Most handlers raise a user event whose Resume flag can cancel the default
 * action. Mode, CurrentID, PageNumber, Search and OrderBy are kept in ViewState, while most other
 * settings are read lazily from Config keys named "Nf..." and cached in fields. OnInit clears the
 * markup and serves help, chart and image requests; OnLoad registers the stylesheet; OnPreRender
 * streams Excel or loads the schema and renders errors; SaveViewState records the mode as
 * LastMode; Render writes the output and raises onDone.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.OleDb;
using ProEdit2.Columns;
using ProEdit2.Design;
using ProEdit2.Util.HtmlParser;
using ProEdit2.Collections;
using System.Web.UI.HtmlControls;
using ProEdit2.Util;
using ProEdit2.Util.HTML;

namespace ProEdit2
{
	// DefaultProperty Attribute
	[DefaultProperty("Table"), ToolboxData("<{0}:Editor runat=server></{0}:Editor>")]
	public class Editor : Control, IPostBackEventHandler
	{
		/// <summary>
		/// An HTML table of column details that UpdateDebugString appends to during OnPreRender.
		/// Render writes it after the control's own output, and only when Debug is true.
		/// </summary>
		internal string DebugString;
		internal System.DateTime TimeToLive;

		#region Events

		/// <summary>
		/// Each public event below keeps its handlers in one of these private delegates. The raise
		/// points test a delegate for null, so with no subscribers the event is skipped and the
		/// default action runs.
		/// </summary>
		private RowClickEventHandler __onRowClick;
		private ExcelExportClickEventHandler __onExcelExportClick;
		private HeaderClickEventHandler __onHeaderClick;
		private NewRecordClickEventHandler __onNewRecordClick;
		private DeleteClickEventHandler __onDeleteClick;
		private SearchChangedEventHandler __onSearchChanged;
		private ColumnPostBackEventHandler __onColumnPostBack;
		private CancelClickEventHandler __onCancelClick;
		private UpdateClickEventHandler __onUpdateClick;
		private ListRowEventHandler __onListRow;
		private EditRowEventHandler __onEditRow;
		private BeforeDeleteEventHandler __onBeforeDelete;
		private AfterDeleteEventHandler __onAfterDelete;
		private ErrorEventHandler __onError;
		private PagerClickEventHandler __onPagerClick;
		private BeforeValidateEventHandler __onBeforeValidate;
		private AfterUpdateInsertEventHandler __onAfterUpdateInsert;
		private BeforeUpdateInsertEventHandler __onBeforeUpdateInsert;
		private DoneEventHandler __onDone;

		/// <summary>
		/// These custom accessors forward to the private fields so the handlers in this class can
		/// invoke the delegates directly. Some public names differ from their fields:
		/// onRecordDeleteClick, onRecordCancelClick and onRecordUpdateClick use __onDeleteClick,
		/// __onCancelClick and __onUpdateClick.
		/// </summary>
		public event RowClickEventHandler onRowClick				{	add { __onRowClick += value;					}	remove { __onRowClick -= value;						} }
		public event ExcelExportClickEventHandler onExcelExportClick { add { __onExcelExportClick += value;}	remove { __onExcelExportClick -= value;	} }
		public event HeaderClickEventHandler onHeaderClick			{	add { __onHeaderClick += value;					}	remove { __onHeaderClick -= value;				} }
		public event NewRecordClickEventHandler onNewRecordClick	{	add { __onNewRecordClick += value;			}	remove { __onNewRecordClick -= value;			} }
		public event DeleteClickEventHandler onRecordDeleteClick	{	add { __onDeleteClick += value;					}	remove { __onDeleteClick -= value;				} }
		public event SearchChangedEventHandler onSearchChanged			{	add { __onSearchChanged += value;			}	remove { __onSearchChanged -= value;			} }
		public event ColumnPostBackEventHandler onColumnPostBack	{	add { __onColumnPostBack += value;		}	remove { __onColumnPostBack -= value;			} }
		public event CancelClickEventHandler onRecordCancelClick	{	add { __onCancelClick += value;				}	remove { __onCancelClick -= value;				} }
		public event UpdateClickEventHandler onRecordUpdateClick	{	add { __onUpdateClick += value;				}	remove { __onUpdateClick -= value;				} }
		public event ListRowEventHandler onListRow								{	add { __onListRow += value;						}	remove { __onListRow -= value;						} }
		public event EditRowEventHandler onEditRow								{	add { __onEditRow += value;						}	remove { __onEditRow -= value;						} }
		public event BeforeDeleteEventHandler onBeforeDelete			{	add { __onBeforeDelete += value;			}	remove { __onBeforeDelete -= value;				} }
		public event AfterDeleteEventHandler onAfterDelete				{	add { __onAfterDelete += value;				}	remove { __onAfterDelete -= value;				} }
		public event ErrorEventHandler onError										{	add { __onError += value;							}	remove { __onError -= value;							} }
		public event PagerClickEventHandler onPagerClick					{	add { __onPagerClick += value;				}	remove { __onPagerClick -= value;					} }
		public event BeforeValidateEventHandler onBeforeValidate	{	add { __onBeforeValidate += value;		}	remove { __onBeforeValidate -= value;			} }
		public event AfterUpdateInsertEventHandler onAfterUpdateInsert	{	add { __onAfterUpdateInsert += value;	}	remove { __onAfterUpdateInsert -= value;	} }
		public event BeforeUpdateInsertEventHandler onBeforeUpdateInsert	{	add { __onBeforeUpdateInsert += value;	}	remove { __onBeforeUpdateInsert -= value;	} }
		public event DoneEventHandler onDone	{	add { __onDone += value;	}	remove { __onDone -= value;	} }
		#endregion

		/// <summary>
		/// DefaultTable is added to this collection in OnInit, on the normal request path only, not
		/// in the constructor.
		/// </summary>
		public Collections.TableCollection Tables;
		/// <summary>
		/// Created in the constructor with this editor as owner. The indexers, Table, QueryList and
		/// RecordCount all forward to it, so it must exist before any of them is used.
		/// </summary>
		public Table DefaultTable;

		/// <summary>
		/// Errors.Panel is set to this panel before the errors render in OnPreRender, and then the
		/// same panel is passed to DesignRender.Render.
		/// </summary>
		internal System.Web.UI.WebControls.Panel ErrorPanel;
		internal ProEdit2.Design.DesignRender DesignRender;

		private string _License;

		/// <summary>
		/// Gets or sets license.
		/// </summary>
		/// 
		public string License 
		{
			// When no value has been set, this reads "NfLicense" from Config with an empty default
			// and caches it. Setting null makes the next read go back to Config.
			get
			{
				if(_License == null)
					_License = Config.Get("NfLicense", "");
				return _License;
			}

			set
			{	_License = value;
			}
		}


		/// <summary>
		/// ConvertToString reads these bytes up to the terminating zero, and IsValidkey compares
		/// the result with the license.
		/// </summary>
		byte[] key = new byte[]{80,76,65,67,69,72,79,76,68,69,82,0};

		/// <summary>
		/// The license is upper-cased before the exact string comparison, so letter case in the
		/// configured license has no effect.
		/// </summary>
		internal bool IsValidkey()
		{
			return License.ToUpper() == ConvertToString(key);
		
		}

		/// <summary>
		/// Appends one character per byte and stops at the first zero byte. The buffer must contain
		/// a zero; without one, the loop indexes past the end and throws IndexOutOfRangeException.
		/// </summary>
		private string ConvertToString(byte[] buff)
		{
			string s ="";
			for (int i = 0; buff[i] != 0; i++)
				s = s + (char)buff[i];
			return s;
		}
 
		/// <summary>
		/// Both indexers forward to DefaultTable.ColumnsSettings, one by position and one by column
		/// name.
		/// </summary>
		public ProEdit2.Columns.Column this[int index]
		{
			get { return DefaultTable.ColumnsSettings[index]; }
			set{ DefaultTable.ColumnsSettings[index] = value; }
		}

		public ProEdit2.Columns.Column this[string columnName]
		{
			get { return DefaultTable.ColumnsSettings[columnName]; }
			set{ DefaultTable.ColumnsSettings[columnName] = value; }
		}

		/// <summary>
		/// Args[1] is the clicked column's name and Args[2] is the record's key. Mode and CurrentID
		/// change before the event, so a handler sees the editor already in Edit mode on the
		/// clicked record.
		/// </summary>
		private void RecordClick(string[] Args)
		{
			// Saving old values (Mode, CurrentID)
			Modes OldMode = Mode;
			// Saved so that a handler which clears Resume can roll the editor back. The three
			// DefaultTable flags set below are not restored on that path.
			string OldCurrentID = CurrentID;

			Mode = Modes.Edit;
			DefaultTable.GotPostBackData = true;
			DefaultTable.GotData = false;
			DefaultTable.ShouldLoadValueFromViewState = true;
			CurrentID = Args[2];
			if(__onRowClick != null)
			{
				ClickEventArgs e = new ClickEventArgs();
				e.ColumnName = Args[1];
				e.CurrentID = Args[2];
				e.Table = DefaultTable;

				__onRowClick(this, e);

				if(!e.Resume)
				{
					// Mode must be restored before CurrentID, because assigning Modes.List clears
					// CurrentID. With the reverse order, rolling back to List would lose the
					// restored key.
					Mode = OldMode;
					CurrentID = OldCurrentID;
					return;
				}
			}
			Page.Trace.Warn(UniqueID + " : RecordClick!");
		}

		/// <summary>
		/// Called from table code with the row about to be validated. There is no Resume check, so
		/// a handler can inspect or change the row but cannot stop validation here.
		/// </summary>
		internal void BeforeValidate(Row row)
		{
			if(__onBeforeValidate != null)
			{
				BeforeValidateEventArgs e = new BeforeValidateEventArgs();
				e.Row = row;
				e.CurrentID = CurrentID;
				Parent.Page.Trace.Warn(UniqueID + " : Launch onBeforeValidate();");

				__onBeforeValidate(this, e);
			}
		}

		/// <summary>
		/// Args[1] is the header's column name. Unless a handler clears Resume, that name is passed
		/// to DefaultTable.OrderByAdd.
		/// </summary>
		private void ColumnTitleClick(string[] Args)
		{
			if(__onHeaderClick != null)
			{
				HeaderClickEventArgs e = new HeaderClickEventArgs();
				e.ColumnName = Args[1];
				__onHeaderClick(this, e);
				if(!e.Resume) return;
			}
			DefaultTable.OrderByAdd = Args[1];
		}

		/// <summary> 
		/// Handles AddRow - before row with columns are added to a list
		/// If false is returned the row is not added to the list
		/// </summary>
		/// 
		internal bool AddRow(Row row)
		{
			// In List mode each row is a different record, so the event's CurrentID comes from
			// that row's primary key initial values. In any other mode it is the editor's
			// CurrentID. The method returns true when no handler for the current mode is attached.
			if(Mode == Modes.List && __onListRow != null)
			{
				ListRowEventArgs e = new ListRowEventArgs();
				e.CurrentID= row.GetPrimarykeysInitialValues();
				e.Row = row;
				__onListRow(this, e);
				return e.Resume;
			}	
			else if(Mode != Modes.List && __onEditRow != null)
			{
				EditRowEventArgs e = new EditRowEventArgs();
				e.Row = row;
				e.CurrentID = CurrentID;
				__onEditRow(this, e);
				return e.Resume;
			}
			return true;
		}

		/// <summary>
		/// Args[1] goes to the handler only as the event's CurrentID. The decision to insert or
		/// update is taken from the editor's own CurrentID.
		/// </summary>
		private void RecordUpdateClick(string[] Args)
		{
			// The table is filled with GetData(false) before the event, so the handler runs with
			// the posted data already in the table.
			DefaultTable.GetData(false);

			if(__onUpdateClick != null)
			{
				UpdateClickEventArgs e = new UpdateClickEventArgs();
				e.CurrentID = Args[1];

				__onUpdateClick(this, e);
				if(!e.Resume) return;
			}
			

			// Captured before the save because the later switch to List mode nulls CurrentID. For
			// example, saving record "42" gives UpdateRecord true, and e.Update stays true even
			// after CurrentID becomes null. A null CurrentID, as set by NewRecordClick, means an
			// insert.
			bool UpdateRecord = (CurrentID != null);
			bool InsertRecord = (CurrentID == null);


			string NewCurrentID = null;

			// When InsertUpdate returns false the method stops here, and the mode and CurrentID
			// stay as they were.
			if(!DefaultTable.InsertUpdate(ref NewCurrentID))
				return;

			// InsertUpdate can return true while still adding errors. In that case the editor
			// stays in its current mode and no after-event is raised.
			if(Errors.Count == 0)
			{
				Mode = Modes.List;


				if(__onAfterUpdateInsert != null)
				{
					AfterUpdateInsertEventArgs e = new AfterUpdateInsertEventArgs();
					e.CurrentID = NewCurrentID;
					// Reads the first row as the saved record, so at least one row must be present
					// here.
					e.Columns = DefaultTable.Rows[0].Columns;
					e.Update = (UpdateRecord);
					e.Insert = (InsertRecord);
				
					__onAfterUpdateInsert(this, e);		
				}
				// Reloads the table with GetData(true) after the save and the after-event, ready
				// for the list view.
				DefaultTable.GetData(true);
			}
		}

		/// <summary>
		/// Unless a handler cancels, the table's pending changes are discarded and the editor
		/// returns to List mode, which also clears CurrentID.
		/// </summary>
		private void RecordCancelClick(string[] Args)
		{
			if(__onCancelClick != null)
			{
				CancelClickEventArgs e = new CancelClickEventArgs();
				e.CurrentID = Args[1];

				__onCancelClick(this, e);
				if(!e.Resume) return;
			}

			DefaultTable.Cancel();						
			Mode = Modes.List;
		}

		/// <summary>
		/// A null CurrentID marks the coming save as an insert in RecordUpdateClick. If a handler
		/// clears Resume, Mode and CurrentID are restored in the safe order, but GotData stays
		/// false.
		/// </summary>
		private void NewRecordClick(string[] Args)
		{
			// Saving old values (Mode, CurrentID)
			Modes OldMode = Mode;
			string OldCurrentID = CurrentID;

			Mode = Modes.Edit;
			CurrentID = null;
			DefaultTable.GotData = false;

			if(__onNewRecordClick != null)
			{
				NewRecordClickEventArgs e = new NewRecordClickEventArgs();
				__onNewRecordClick(this, e);
				if(!e.Resume)
				{
					Mode = OldMode;
					CurrentID = OldCurrentID;
				}
			}			

		}

		/// <summary>
		/// "ALL" maps to page 0, a value no numbered page can take, because numbered pages are
		/// clamped to at least 1. For example, "-3" gives 1 and "5" gives 5. A non-numeric value
		/// other than "ALL" makes int.Parse throw.
		/// </summary>
		private void PagerClick(string[] Args)
		{
			int PageNr = PageNumber;
			if (Args[1] == "ALL")
				PageNr = 0;
			else
			{
				PageNr = int.Parse(Args[1]);
				if (PageNr < 1)
					PageNr = 1;
			}

			if(__onPagerClick != null)
			{
				PagerClickEventArgs e = new PagerClickEventArgs();
				e.OldPageNumber = PageNumber;
				e.NewPageNumber = PageNr;

				__onPagerClick(this, e);
				if(!e.Resume) return;

				// The handler's NewPageNumber is used as given, without the clamp applied above.
				PageNr = e.NewPageNumber;
			}

			PageNumber = PageNr;

		}

		/// <summary>
		/// Args[1] is the key of the record to delete. A handler can veto the deletion by clearing
		/// Resume before DefaultTable.Delete runs.
		/// </summary>
		private void RecordDeleteClick(string[] Args)
		{
			if(__onDeleteClick != null)
			{
				ClickEventArgs e = new ClickEventArgs();
				e.CurrentID = Args[1];

				__onDeleteClick(this, e);
				if(!e.Resume) return;
			}
			DefaultTable.Delete(Args[1]);
		}


		/// <summary>
		/// Only a notification. There is no Resume flag, and args[1] is the name of the column that
		/// posted back.
		/// </summary>
		internal void ColumnPostBack(string[] args)
		{
			if(__onColumnPostBack != null)
			{
				ColumnPostBackEventArgs e = new ColumnPostBackEventArgs();
				e.ColumnName = args[1];
				e.CurrentID = CurrentID;
				__onColumnPostBack(this, e);
			}
		}

		/// <summary>
		/// The Error object itself is passed as the event argument.
		/// </summary>
		internal void ErrorEvent(Error e)
		{
			if(__onError != null)
				__onError(this, e);
		}


		/// <summary>
		/// The event starts with the editor's file name and all-rows defaults. A handler may change
		/// either value or cancel the export.
		/// </summary>
		private void ExcelExportClick(string[] Args)
		{
			ExcelExportClickEventArgs e = new ExcelExportClickEventArgs();

			// Setting defaults.
			e.FileName = ExcelExportFileName;
			e.ExportAllRows = ExcelExportAllRows;

			if(__onExcelExportClick != null)
			{
				__onExcelExportClick(this, e);
				if(!e.Resume) return;
			}

			string s = "";
			   
			string appendAllRows = "0";
			if (e.ExportAllRows)
				appendAllRows = "1";

			// The generated file is stored in Session under "NfExcel". The download itself happens
			// on a later request.
			Page.Session["NfExcel"] = ProEdit2.Util.Excel.ExcelFile( DefaultTable , true);
			
			 // A 1x1 hidden iframe requests the page again with ExcelExport set to this editor's
			 // UniqueID. OnPreRender sees that parameter and streams the file. The all-rows choice
			 // travels in the query string as "1" or "0".
			 s += "<iframe src=\"?ExcelExport=" + UniqueID + "&filename=" + e.FileName + "&AllRows=" + appendAllRows + "\" width=1 height=1 frameborder=0 scrolling=no></iframe>" ;

			Controls.Add(new LiteralControl(s));

			Page.Trace.Warn(UniqueID + " : ExcelExportClick!");

		}

		public void RaisePostBackEvent(string args)
		{
			Page.Trace.Warn(UniqueID + " : Start CreatePostBackvent()");

			// Arguments are separated by the backspace character. For example, "PagerClick\b3"
			// gives Args = {"PagerClick", "3"}. An unknown first token matches no handler and
			// nothing happens.
			string[] Args = args.Split('\b');

			string TypeOfEvent = Args[0];

			if(TypeOfEvent == "RecordClick")		RecordClick(Args);
			if(TypeOfEvent == "ExcelExportClick")	ExcelExportClick(Args);
			else if(TypeOfEvent == "ColumnTitleClick")	ColumnTitleClick(Args);
			else if(TypeOfEvent == "RecordUpdateClick")	RecordUpdateClick(Args);
			else if(TypeOfEvent == "RecordCancelClick") RecordCancelClick(Args);
			else if(TypeOfEvent == "NewRecordClick")		NewRecordClick(Args);
			else if(TypeOfEvent == "PagerClick")		PagerClick(Args);
			else if(TypeOfEvent == "RecordDeleteClick")	RecordDeleteClick(Args);
			else if(TypeOfEvent == "ElementPostBack")	ColumnPostBack(Args);

			Page.Trace.Warn(UniqueID + " : Finish CreatePostBackvent()");


		}

		/// <summary>
		/// The collection is passed straight through as the event argument, so handlers act on the
		/// same objects the caller goes on to use.
		/// </summary>
		internal void BeforeUpdateInsert(ColumnUpdateInsertEventArgsCollection ea)
		{
			if(__onBeforeUpdateInsert != null)
				__onBeforeUpdateInsert(this, ea); 
		}

		/// <summary>
		/// Returns false only when a subscribed handler clears Resume. The argument is passed on as
		/// the event's CurrentID.
		/// </summary>
		internal bool BeforeDelete(string columnID)
		{
			if(__onBeforeDelete != null)
			{
				BeforeDeleteEventArgs e = new BeforeDeleteEventArgs();
				e.CurrentID = columnID;

				__onBeforeDelete(this, e);
				if(!e.Resume) return false;
			}
			return true;
		}

		/// <summary>
		/// Only a notification, with the same value passed as CurrentID.
		/// </summary>
		internal void  AfterDelete(string columnID)
		{
			if(__onAfterDelete != null)
			{
				AfterDeleteEventArgs e = new AfterDeleteEventArgs();
				e.CurrentID = columnID;
				__onAfterDelete(this, e);
			}
		}

		private PagerTypes _PagerType;


		/// <summary>
		/// Get or set
		/// </summary>
		/// 
		public PagerTypes  PagerType
		{
			// While unset, this reads "NfPagerType" (default "STANDARD") without regard to case.
			// "NONE" and "DROPDOWN" are recognised, and any other text becomes Standard. The
			// result is cached in a field, not in ViewState, so it is worked out again on each
			// request.
			get
			{
				if(_PagerType == PagerTypes.Undefined)
				{
					string setting = Config.Get("NfPagerType", "STANDARD").ToUpper();

					if(setting == "NONE")
						_PagerType = PagerTypes.None;
					else if(setting == "DROPDOWN")
						_PagerType = PagerTypes.DropDown;
					else
						_PagerType = PagerTypes.Standard;
				}
			
				return _PagerType;
			}
			set
			{	_PagerType = value;
			}

		}

		private Positions _PagerPosition;
		public Positions PagerPosition
		{
			get
			{	return _PagerPosition;
			}
			set
			{	_PagerPosition = value;
			}
		}

		/// <summary>
		/// Get or set
		/// </summary>
		/// 
		[Bindable(true),DefaultValue(""),Category("Layout")]
		public int PageNumber
		{
			// Kept in ViewState, so the page survives postbacks. It defaults to 1.
			get
			{	if (ViewState["PageNumber"] == null) return 1;
				else return (int) ViewState["PageNumber"];
			}
			set
			{	ViewState["PageNumber"] = value;
			}
		}


		private int _PagerWidth;
		public int PagerWidth
		{
			get
			{	return _PagerWidth;
			}
			set
			{	_PagerWidth = value;
			}
		}


		/// <summary>
		/// Get or set
		/// </summary>
		/// 
		[Bindable(true),DefaultValue(""),Category("Layout")]
		public int PageLength
		{
			// Returns 0 whenever the pager type is None, whatever value is stored. Otherwise the
			// first read seeds ViewState from "NfPageLength" with a default of 10.
			get
			{	if(PagerType == PagerTypes.None)
					return 0;

				if (ViewState["PageLength"] == null) 
					ViewState["PageLength"] = Config.Get("NfPageLength", 10);
				return (int) ViewState["PageLength"];
			}
			// Assigning 0 also sets PagerType to None. That setting lives in a field and lasts
			// only for this request, while the stored 0 persists in ViewState.
			set
			{	if (value == 0)
				{	// Disable the pager!
					PagerType = PagerTypes.None;
				}		
				ViewState["PageLength"] = value;
			}
		}

		/// <summary>
		/// Created in the constructor. It is internal so that other classes in the assembly can add
		/// errors directly.
		/// </summary>
		internal ErrorCollection _Errors;

		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public ErrorCollection Errors
		{
			get { return _Errors;	}
		}

		private string _DateTimeFormat;
		public string DateTimeFormat
		{
			get
			{	return _DateTimeFormat;
			}
			set
			{	_DateTimeFormat = value;
			}
		}


		private Visibility _DefaultVisibility;

		[Bindable(true), DefaultValue("Undefined"), Category("Layout")] 
		public Visibility DefaultVisibility
		{
			// An explicit value wins. Otherwise an empty "NfDefaultVisibility" gives Both, and
			// BOTH, EDIT, LIST or NONE map to their enum values. Any other text leaves the field
			// Undefined, so Undefined is returned and Config is read again on the next call.
			get
			{
				if(_DefaultVisibility != Visibility.Undefined)
					return _DefaultVisibility;
				else
				{
					string visibility = "";
					if((visibility = Config.Get("NfDefaultVisibility", "").ToUpper()) != "")
					{
						if(visibility == "BOTH")
							_DefaultVisibility = Visibility.Both;
						else if(visibility == "EDIT")
							_DefaultVisibility = Visibility.Edit;
						else if(visibility == "LIST")
							_DefaultVisibility = Visibility.List;
						else if(visibility == "NONE")
							_DefaultVisibility = Visibility.None;
					}
					else
						_DefaultVisibility = Visibility.Both;

					return _DefaultVisibility;
				}
			}
			set
			{	_DefaultVisibility = value;
			}
		}


		private TristateBool _ShowPrint;
		public bool ShowPrint
		{
			// Every TristateBool setting here follows the same pattern: Undefined means unset, so
			// the first read parses the Config value (here "NfShowPrint", default true), and
			// ToBool turns the three-state value into a bool.
			get
			{	
				if(_ShowPrint == TristateBool.Undefined) 
					_ShowPrint = TristateBoolType.Parse(Config.Get("NfShowPrint", true));
				
				return TristateBoolType.ToBool(_ShowPrint, true);

			}
			set
			{	_ShowPrint = TristateBoolType.Parse(value);
			}
		}

		private TristateBool _ShowHelp;
		public bool ShowHelp
		{
			// Follows the TristateBool pattern with "NfShowHelp", default true.
			get
			{	
				if(_ShowHelp == TristateBool.Undefined) 
					_ShowHelp = TristateBoolType.Parse(Config.Get("NfShowHelp", true));
				
				return TristateBoolType.ToBool(_ShowHelp, true);
				
			}
			set
			{	_ShowHelp = TristateBoolType.Parse(value);
			}
		}

		private TristateBool _ShowRefresh;
		public bool ShowRefresh
		{
			// Follows the TristateBool pattern with "NfShowRefresh", default true.
			get
			{	
				if(_ShowRefresh == TristateBool.Undefined) 
					_ShowRefresh = TristateBoolType.Parse(Config.Get("NfShowRefresh", true));
				
				return TristateBoolType.ToBool(_ShowRefresh, true);
			}
			set
			{	_ShowRefresh = TristateBoolType.Parse(value);
			}
		}

		private TristateBool _SelectableRows;
		public bool SelectableRows
		{
			// Follows the TristateBool pattern with "NfSelectableRows", default false.
			get
			{	
				if(_SelectableRows == TristateBool.Undefined) 
					_SelectableRows = TristateBoolType.Parse(Config.Get("NfSelectableRows", false));
				
				return TristateBoolType.ToBool(_SelectableRows, false);
			}
			set
			{	_SelectableRows = TristateBoolType.Parse(value);
			}
		}


		private string _ExcelExportFileName;
		public string ExcelExportFileName
		{
			get
			{	return _ExcelExportFileName;
			}
			set
			{	_ExcelExportFileName = value;
			}
		}


		private TristateBool _ExcelExportAllRows;
		private bool ExcelExportAllRows
		{
			// Private. It supplies only the ExportAllRows default for the Excel export event
			// ("NfExcelExportAllRows", default true).
			get
			{	
				if(_ExcelExportAllRows == TristateBool.Undefined) 
					_ExcelExportAllRows = TristateBoolType.Parse(Config.Get("NfExcelExportAllRows", true));
				
				return TristateBoolType.ToBool(_ExcelExportAllRows, true);
			}
			set
			{	_ExcelExportAllRows = TristateBoolType.Parse(value);
			}
		}

		private TristateBool _ExcelExport;
		public bool ExcelExport
		{
			// Follows the TristateBool pattern with "NfExcelExport", default true.
			get
			{	
				if(_ExcelExport == TristateBool.Undefined) 
					_ExcelExport = TristateBoolType.Parse(Config.Get("NfExcelExport", true));
				
				return TristateBoolType.ToBool(_ExcelExport, true);
			}
			set
			{	_ExcelExport = TristateBoolType.Parse(value);
			}
		}


		private TristateBool _FieldAutoResize;
		[Bindable(true), DefaultValue("true"), Category("Layout")] 
		public bool FieldAutoResize
		{
			get
			{	
				if(_FieldAutoResize == TristateBool.Undefined) 
					_FieldAutoResize = TristateBoolType.Parse(Config.Get("NfFieldAutoResize", true));
				
				return TristateBoolType.ToBool(_FieldAutoResize, true);			
			}

			set
			{	_FieldAutoResize = TristateBoolType.Parse(value);
			}
		}


		private TristateBool _RememberBrowserPosition;
		[Bindable(true), DefaultValue("true"), Category("Layout")] 
		public bool RememberBrowserPosition
		{
			get
			{	
				if(_RememberBrowserPosition == TristateBool.Undefined) 
					_RememberBrowserPosition = TristateBoolType.Parse(Config.Get("NfRememberBrowserPosition", true));
				
				return TristateBoolType.ToBool(_RememberBrowserPosition, true);			
			}
			set
			{	_RememberBrowserPosition = TristateBoolType.Parse(value);
			}
		}


		private TristateBool _AutomaticallyRemoveID;
		[Bindable(true), DefaultValue("False"), Category("Layout")] 
		public bool AutomaticallyRemoveID
		{
			get
			{	
				if(_AutomaticallyRemoveID == TristateBool.Undefined) 
					_AutomaticallyRemoveID = TristateBoolType.Parse(Config.Get("NfAutomaticallyRemoveID", false));
				
				return TristateBoolType.ToBool(_AutomaticallyRemoveID, false);			
			}
			set
			{	_AutomaticallyRemoveID = TristateBoolType.Parse(value);
			}
		}


		private LanguageType _Language;
		[Bindable(true), DefaultValue("Undefined"), Category("Layout")] 
		public LanguageType Language
		{
			get
			{		
				// Enum.Parse ignores case here, so "english" and "ENGLISH" both work. A configured
				// name that is not a LanguageType member throws ArgumentException.
				if(_Language == LanguageType.Undefined)
					_Language = (LanguageType) Enum.Parse(typeof(LanguageType), Config.Get("NfLanguage", "ENGLISH"), true);

				return _Language;
			}
			set
			{	_Language = value;
			}
	}	


		private string _Title;
		[Bindable(true), DefaultValue("&nbsp;"), Category("Layout")] 
		public string Title
		{
			get
			{	return _Title;
			}
			set
			{	_Title = value;
			}
		}


		private TristateBool _ShowRequiredIcon;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool ShowRequiredIcon
		{
			get
			{	
				if(_ShowRequiredIcon == TristateBool.Undefined) 
					_ShowRequiredIcon = TristateBoolType.Parse(Config.Get("NfShowRequiredIcon", true));
				
				return TristateBoolType.ToBool(_ShowRequiredIcon, true);			
			}
			set
			{	_ShowRequiredIcon = TristateBoolType.Parse(value);
			}
		}


		private string _LanguageXML;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public string LanguageXML
		{
			get
			{	
				// Stays null when "NfLanguageXML" is absent. LoadLanguage later rewrites a
				// relative value into an absolute file path.
				if(_LanguageXML == null)
					_LanguageXML = Config.Get("NfLanguageXML", (string)null);

				return _LanguageXML;
			}
			set
			{	
				_LanguageXML = value;
			}
		}

		
		private string _PostedSearch = null;
		/// <summary>
		/// Get or set search
		/// </summary>
		/// 
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public string Search
		{
			// Reads the posted field UniqueID + "_search". _PostedSearch makes each distinct
			// posted value count only once per request. The setter, and so onSearchChanged, runs
			// only when that value differs from the stored one. For example, stored "abc" and
			// posted "abc" raise no event, while posted "abd" raises one with OldSearchString
			// "abc".
			get
			{	// Takes the new formfield once a request if different from ViewState[Search], then returns ViewState[Search]
				if(Page.Request[UniqueID + "_search"] != null && Page.Request[UniqueID + "_search"] != _PostedSearch)
				{
					_PostedSearch = Page.Request[UniqueID + "_search"];
					if (ViewState["Search"] == null || Page.Request[UniqueID + "_search"] != (string) ViewState["Search"])									
						Search = Page.Request[UniqueID + "_search"];
				}
				if (ViewState["Search"] == null) 
					return "";
				else 
					return (string) ViewState["Search"];
			}
			// A handler may rewrite SearchString before it is stored. If the handler throws, its
			// HTML-encoded message goes into Errors and ViewState keeps the old search.
			set
			{	// Runs SearchChanged event ones. 
				string searchText = value;
				if(__onSearchChanged != null)
				{
					try
					{
						SearchChangedEventArgs e = new SearchChangedEventArgs();
						e.OldSearchString = (string) ViewState["Search"];
						e.SearchString = searchText;
						__onSearchChanged(this, e);
						searchText = e.SearchString;
					}
					catch(Exception ex)
					{
						Errors.Add(HttpUtility.HtmlEncode(ex.Message));
						return;
					}
				}
				ViewState["Search"] = searchText;
			}
		}


		private string _Where = "";
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public string Where
		{
			get
			{	return _Where;
			}
			set
			{
				_Where = value;
			}
		}


		/// <summary>
		/// The Allow*, ShowSortIcons, PinHeaders and AllowEmptyColumns flags are plain fields with
		/// no Config fallback. They default to false and are not kept in ViewState, so the page
		/// must set them on every request.
		/// </summary>
		private bool _AllowDelete;
		[Bindable(true),DefaultValue(""),Category("Layout")] 
		public bool AllowDelete
		{
			get
			{	return _AllowDelete;
			}
			set
			{	_AllowDelete = value;
			}
		}


		private bool _AllowEdit;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool AllowEdit
		{
			get
			{	return _AllowEdit;
			}
			set
			{	_AllowEdit = value;
			}
		}


		private bool _AllowUpdate;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool AllowUpdate
		{
			get
			{	return _AllowUpdate;
			}
			set
			{	_AllowUpdate = value;
			}
		}


		private bool _AllowNew;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool AllowNew
		{
			get
			{	return _AllowNew;
			}
			set
			{	_AllowNew = value;
			}
		}


		private bool _AllowCancel;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool AllowCancel
		{
			get
			{	return _AllowCancel;
			}
			set
			{	_AllowCancel = value;
			}
		}


		private bool _AllowSort;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool AllowSort
		{
			get
			{	return _AllowSort;
			}
			set
			{	_AllowSort = value;
			}
		}

		private TristateBool _Debug;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public bool Debug
		{
			get
			{	if (_Debug == TristateBool.Undefined)
					_Debug = TristateBoolType.Parse(Config.Get("NfDebug", false));

				return TristateBoolType.ToBool(_Debug, false);			
			}
			set
			{	_Debug = TristateBoolType.Parse(value);
			}
		}
	

		private string _ErrorEmail;
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public string ErrorEmail
		{
			get
			{	
				// Stays null when "NfErrorEmail" is not configured.
				if (_ErrorEmail == null)
					_ErrorEmail = Config.Get("NfErrorEmail", (string)null);

				return _ErrorEmail;			
			}
			set
			{	_ErrorEmail = value;
			}
		}


		private TristateBool _Cache;

		[Bindable(true), DefaultValue("False"), Category("Database")] 
		public bool Cache
		{
			get
			{	
				// Follows the TristateBool pattern with "NfCache", default false.
				if(_Cache == TristateBool.Undefined) 
					_Cache = TristateBoolType.Parse(Config.Get("NfCache", false));
				
				return TristateBoolType.ToBool(_Cache, true);			
			}
			set
			{	_Cache = TristateBoolType.Parse(value);
			}
		}

		private string _RequiredEditorLinkColumn;
		public string RequiredEditorLinkColumn
		{
			get
			{
				// Scans the column settings for the first Foreignkey whose TableName matches the
				// parent editor's Table, ignoring case, and caches its name. It reads
				// RequiredProEdit.Table, so it should only be used when RequiredEditor is set. If
				// nothing matches, the value stays null and the scan repeats on the next read.
				if(_RequiredEditorLinkColumn == null)
				{
					for(int i=0;i<DefaultTable.ColumnsSettings.Count;i++)
					{
						if(DefaultTable.ColumnsSettings[i] is Foreignkey)
						{
							Foreignkey tempCol = (Foreignkey) DefaultTable.ColumnsSettings[i];																
							if(tempCol.TableName.ToUpper() == RequiredProEdit.Table.ToUpper())
							{
								_RequiredEditorLinkColumn = tempCol.Name;
								break;
							}
						}
					}
				}
				return _RequiredEditorLinkColumn;
			}
			set
			{	_RequiredEditorLinkColumn = value;
			}
		}
		internal int RequiredChildren;
		internal Editor _RequiredEditor;

		internal Editor RequiredProEdit
		{
			// The parent is looked up with Page.FindControl on every read. A missing control, or
			// one that is not an Editor, is rethrown as a general exception with a fixed message.
			get
			{	
				if(RequiredEditor == null)
					return null;

				try
				{
					_RequiredEditor =  (Editor) Page.FindControl(RequiredEditor);

					if(_RequiredEditor == null)
						throw new Exception("Required editor not found.");
				}
				catch
				{
					throw new Exception("Err.Required editor not found.");
				}
				
				return _RequiredEditor;
			}
		}

	
		/// <summary>
		/// Required editor. The is the editor that contains the table with the foreign key that we want to load/update.
		/// </summary>
		/// 
		[Bindable(true), DefaultValue(""), Category("Database")] 
		public string RequiredEditor
		{
			// The parent editor's ID is kept in ViewState under "EditorName". Null means this
			// editor has no parent.
			get
			{	if(ViewState["EditorName"] == null) 
					return null;

				return ViewState["EditorName"].ToString();
			}
			set
			{	ViewState["EditorName"] = value;
			}

		}

		/// <summary>
		/// Give other classes in the assembly access to this control's ViewState. GetSelectedRows,
		/// for example, reads "SelectedRows" through it.
		/// </summary>
		internal object GetState(string key)
		{
			return ViewState[key];
		}
		internal void SetState(string key, object value)
		{
			ViewState[key] = value;
		}



		private bool _ShowSortIcons;
		public bool ShowSortIcons
		{
			get
			{	return _ShowSortIcons;
			}
			set
			{	_ShowSortIcons = value;
			}
		}


		/// <summary>
		/// Kept in ViewState, with an empty string when unset.
		/// </summary>
		public string OrderBy
		{
			get
			{
                string order = "";
                if (ViewState["OrderBy"] != null) order = ViewState["OrderBy"].ToString();
                return order;
            }
			set
			{
                ViewState["OrderBy"] = value;
			}
		}

		private Positions _SearchBox;
		/// <summary>
		/// Determines where to put the search box or if it should be hidden.
		/// </summary>
		/// 
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public Positions SearchBox
		{
			get
			{
				// While unset, this reads "NfSearchBox" without regard to case. "TOP" and "HIDE"
				// are recognised, and anything else, including an empty value, gives Bottom.
				if(_SearchBox == Positions.Undefined)
				{
					string s = Config.Get("NfSearchBox", "").ToUpper();

					if(s == "TOP")
						_SearchBox = ProEdit2.Positions.Top;
					else if(s == "HIDE")
						_SearchBox = ProEdit2.Positions.Hide;
					else
						_SearchBox = ProEdit2.Positions.Bottom;					
				}
				return _SearchBox;
			}
			set
			{	_SearchBox = value;
			}
		}

		/// <summary>
		/// Gets or sets the primary key value. Every time someone clickes a link or a field, this variable store the value that was in that row.
		/// </summary>
		/// 
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public string CurrentID
		{
			// The key of the record being edited, kept in ViewState. Null means no record is
			// chosen, which RecordUpdateClick treats as an insert.
			get
			{	if(ViewState["CurrentID"] == null)
					return null;

				return (string) ViewState["CurrentID"];
			}
			set
			{	ViewState["CurrentID"] = value;
			}
		}

		internal Modes LastMode
		{
			get
			{	
				// SaveViewState writes this value, so on a postback it is the mode of the previous
				// render. Before anything has been saved, it returns the current Mode.
				if(ViewState["LastMode"] == null)
					return this.Mode;

				return (Modes) ViewState["LastMode"];

			}
		}

		private Modes _Mode;
		/// <summary>
		/// Gets or sets the mode of the editor. List/Edit/New. 
		/// Default: List
		/// In List-mode the editor shows listing and searchbox, when choosing a record,new or editing a record the editor will enter edit-mode
		/// </summary>
		/// 
		[Bindable(true), DefaultValue(""), Category("Layout")] 
		public Modes Mode
		{
			get
			{
				// Defaults to List when ViewState holds no mode.
				if(ViewState["Mode"] == null)
					return Modes.List;

				return (Modes) ViewState["Mode"];
			}
			// Entering List mode always clears CurrentID, so callers that change both must set
			// Mode first.
			set
			{	if(value == Modes.List)
					CurrentID = null;

				ViewState["Mode"] = value;
			}
		}

		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public int RecordCount
		{
			get
			{	return DefaultTable.RecordCount;
			}
		}

		private DBConnectionTypes _DBConnectionType;
		public DBConnectionTypes DBConnectionType
		{
			// Reading ConnectionString has a side effect: it resolves the real connection string
			// and sets _DBConnectionType. This getter relies on that when nothing has been
			// resolved yet.
			get
			{	if(_RealConnectionString == null) // The ConnectionString getter finds the type.
					_ConnectionString = ConnectionString;
				return _DBConnectionType;
			}
			set
			{	_DBConnectionType = value;
			}
		}

		private string _TreeParentID;
		/// <summary>
		/// The column that is used to represent the parent id. 
		/// </summary>
		/// 
		[Bindable(true), DefaultValue(""), Category("Database")]
		public string TreeParentID
		{
			get
			{	return _TreeParentID;
			}
			set
			{	_TreeParentID = value;
			}

		}

		private TristateBool _LoadAllColumnsFromDB;
		[Bindable(true), Category("Database")] 
		public bool LoadAllColumnsFromDB
		{
			get
			{	if(_LoadAllColumnsFromDB == TristateBool.Undefined) 
					_LoadAllColumnsFromDB = TristateBoolType.Parse(Config.Get("NfLoadAllColumnsFromDB", true));
				
				return TristateBoolType.ToBool(_LoadAllColumnsFromDB, true);			
			}
			set
			{	_LoadAllColumnsFromDB = TristateBoolType.Parse(value);
			}
		}



		internal string RealConnectionString
		{
			// When _RealConnectionString is still null, the ConnectionString call in the condition
			// resolves it as a side effect. The getter then returns the freshly resolved value, or
			// null if no connection string exists at all.
			get
			{	if(_RealConnectionString == null && ConnectionString == null)
					return null;

				return _RealConnectionString;
			}
		}


		private string _ConnectionString;
		private string _RealConnectionString;
		/// <summary>
		/// The connectionstring for the database! 
		/// </summary>
		/// 
		[Bindable(true), DefaultValue(""), Category("Database")]
		public string ConnectionString
		{
			get
			{	

				try
				{
					// An empty or null value falls back to the "NfConnectionString" app setting.
					// The real string and the connection type are then worked out again on every
					// read.
					if(_ConnectionString == null || _ConnectionString == "")
						_ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["NfConnectionString"];

					_RealConnectionString = ProEdit2.ConnectionString.FindConnectionString(_ConnectionString);
					DBConnectionType = ConnectionType.FindConnectionType(_RealConnectionString);                    
				}
				catch
				{
				}
				return _ConnectionString;
			}
			set
			{	if(value != null && value != "")
				{
					_ConnectionString = value;
					_RealConnectionString = ProEdit2.ConnectionString.FindConnectionString(value);
					DBConnectionType = ConnectionType.FindConnectionType(_RealConnectionString);
				}
				else
				{
					_ConnectionString = null;
					_RealConnectionString = null;
				}
			}

		}

		[Bindable(true), DefaultValue(""), Category("Database")] 
		public string Table
		{
			get
			{	return DefaultTable.TableName;
			}
			set
			{	DefaultTable.TableName = value;
			}
		}


		/// <summary>
		/// Get or set QueryList
		/// </summary>
		/// 
		public string QueryList
		{
			get
			{	return DefaultTable.QueryList;
			}
			set
			{	DefaultTable.QueryList = value;
			}

		}
		private bool _PinHeaders;
		public bool PinHeaders
		{

			get
			{	return _PinHeaders;
			}
			set
			{	_PinHeaders = value;
			}
		}


		private bool _AllowEmptyColumns;
		[Bindable(true), DefaultValue("False"), Category("Layout")] 
		public bool AllowEmptyColumns
		{
			get
			{	return _AllowEmptyColumns;
			}
			set
			{	_AllowEmptyColumns = value;
			}

		}


		private TristateBool _NonBreakingColumns;
		public bool NonBreakingColumns
		{
			get
			{	if(_NonBreakingColumns == TristateBool.Undefined)
					_NonBreakingColumns = TristateBoolType.Parse(Config.Get("NfNonBreakingColumns", false));				

				return TristateBoolType.ToBool(_NonBreakingColumns, false);
			}
			set
			{	_NonBreakingColumns = TristateBoolType.Parse(value);
			}
		}
		string _StyleName;
		public string StyleName
		{
			get
			{	return _StyleName;
			}
			set
			{	_StyleName = value;
			}
		}

		private Unit _Width;

		public Unit Width 
		{
			get { return _Width; }
			set { _Width = value; }
		}

		private Unit _Height;
		public Unit Height 
		{
			get { return _Height; }
			set { _Height = value; }
		}

		private Color _RowHighLight;
		public Color RowHighLight 
		{
			get { return _RowHighLight; }
			set { _RowHighLight = value; }
		}

		/// <summary>
		/// Each colour channel becomes lower-case hex padded to two digits, and alpha is ignored.
		/// For example, R=255, G=8, B=0 gives "ff", "08", "00", so the result is "#ff0800".
		/// </summary>
		public string ColorToHtml(Color color)
		{
			string red = Convert.ToString(color.R, 16).PadLeft(2, '0');
			string green = Convert.ToString(color.G, 16).PadLeft(2, '0');
			string blue = Convert.ToString(color.B, 16).PadLeft(2, '0');
			return "#" + red + green + blue;
		} 

		string _ImagePath;
		[Bindable(true), Category("Design")] 
		public string ImagePath
		{
			get
			{	
				// The Config default goes through the setter, so the trailing-slash rule applies
				// to it too.
				if(_ImagePath == null)
					ImagePath = Config.Get("NfImagePath", "/images/");

				return _ImagePath;
			}
			// Appends "/" unless the path already ends in "/" or "\". For example, "img" becomes
			// "img/". A null value cannot be assigned, because EndsWith would be called on null.
			set
			{	_ImagePath = value;
				if(!_ImagePath.EndsWith("/") && !_ImagePath.EndsWith(@"\"))
					_ImagePath += "/";
			}
		}


		/// <summary>
		/// SetSentence and GetSentence both load the language on first use, so a Sentences object
		/// is created only when one is needed.
		/// </summary>
		public void SetSentence(string Alias, string Title)
		{
			if(this.Sentences == null)
				LoadLanguage();
			Sentences.SetSentence(Alias, Title); 
		}

		public string GetSentence(string Alias)   
		{	if(this.Sentences == null)
				LoadLanguage();
			return Sentences.GetSentence(Alias); 
		}

		Sentences Sentences;


		private void LoadLanguage()
		{
			Page.Trace.Warn(UniqueID + " : LoadLanguage()");

			if(Language == LanguageType.Undefined)
				Language = (LanguageType) Enum.Parse(typeof(LanguageType), Config.Get("NfLanguage", "ENGLISH"), true);

			
			try
			{
				if(LanguageXML != null && !LanguageXML.ToUpper().StartsWith("HTTP://"))
				{
					if(!LanguageXML.StartsWith(Path.DirectorySeparatorChar.ToString()))
						LanguageXML = Path.DirectorySeparatorChar + LanguageXML;
					
					LanguageXML = Page.Server.MapPath(".") + LanguageXML;
				}

				Sentences = new Sentences(Language, LanguageXML);
			}
			catch
			{
				if(Language == LanguageType.Norwegian)
					Errors.Add("Kunne ikke laste sprk fra XML fil.", true);
				else
					Errors.Add("Could not load language from XML.", true);
			}
		}

		/// <summary>
		/// The text of the literal child controls, joined together in OnInit just before the child
		/// controls are cleared.
		/// </summary>
		internal string LiteralContent;

		/// <summary>
		/// Writes an indented dump of a parsed HTML tree straight to the response, one line per
		/// element. Each level adds three non-breaking spaces. Names and literals are HTML-encoded,
		/// but attribute names and values are written as they are.
		/// </summary>
		private void Parse(ProEdit2.Util.HtmlParser.HtmlElement element, int level)
		{
			string indent = "";
			for(int i =0; i < level; i++)
				indent += "&nbsp;&nbsp;&nbsp;";
			
			if(element.Name != null)
			{
				Page.Response.Write(indent + "Elm: " + HttpUtility.HtmlEncode(element.Name));
				foreach(string key in element.Attributes)
					Page.Response.Write(" --- " + key + "=" + element.Attributes[key]);
			}



			if(element.Literal != null)
				Page.Response.Write(indent + "Lit: " + HttpUtility.HtmlEncode(element.Literal));
		
			Page.Response.Write("<br>\r\n");

			for(int i = 0; i < element.Count; i++)
				Parse(element[i], level + 1);

		}

		/// <summary>
		/// Walks the control tree depth first and adds one error entry for each control, giving its
		/// number of children.
		/// </summary>
		private void FindControls(ControlCollection controls)
		{
			for(int i = 0; i <controls.Count; i++)
			{
				_Errors.Add("<br>" + controls[i].ToString() + " control have " + controls[i].Controls.Count + " controls");
				if(controls[i].Controls.Count > 0)
					FindControls(controls[i].Controls);
			}

		}

	    /// <summary>
	    /// The inner markup is kept as text and the children are removed, so none of it renders as
	    /// child controls. The request parameters then pick one branch: ShowHelp, NfPieChart,
	    /// NfChart, or normal processing.
	    /// </summary>
	    protected override void OnInit(EventArgs e)
		{
			// Remove all html.
			for(int i = 0; i < Controls.Count; i++)
				if(Controls[i] is LiteralControl)
					this.LiteralContent += ((LiteralControl)Controls[i]).Text;

			Controls.Clear();



			if(Page.Request["ShowHelp"] != null)
			{
				// Serves a standalone help page, with the stylesheet if a style name is set.
				// Response.End stops the rest of the page.
				Page.Response.Clear();
				
				string style = StyleName;

				if(style == null)
					style = Config.Get("NfStyle", "");

				Page.Response.Write("<html><head><title>ProEdit2 Help</title>");				
				
				if(style != "")
					Page.Response.Write("<style type=\"text/css\">" + ProEdit2.Design.Style.GetStyle(style, ImagePath) + "</style>");
				
				Page.Response.Write("</head><body>");
				Page.Response.Write(ProEdit2.Design.Help.GenerateHelp(ImagePath));
				Page.Response.Write("</body></html>");

				Page.Response.End();
			
			}
			else
			{
				// Such an ID only adds an error to Errors. Processing carries on.
				if(ID.StartsWith("_") || ID.IndexOf(" ") > 0)				
					Errors.Add("Please do not start ID with _ or contain space.");				

				if(Page.Request["NfPieChart"] != null)
				{
					Visible = false;									
					Pie.Render(Page);
				}
				else if(Page.Request["NfChart"] != null)
				{
					Page.Response.Clear();
					Page.Response.ContentType = "image/jpeg";
					// The image is looked up in Session under the key given in the NfChart value.
					// When there is no entry, the response is empty but still carries the JPEG
					// content type.
					System.Drawing.Image img = (System.Drawing.Image)Page.Session[Page.Request["NfChart"]];
					if(img != null)
						img.Save(Page.Response.OutputStream, ImageFormat.Jpeg);
					Page.Response.End();
				}
				else
				{
					Page.Trace.Warn(UniqueID + " : Start OnInit();");
					

					Tables.Add(DefaultTable);

					// Image requests for a different editor on the same page fall through to
					// normal processing.
					if(Page.Request["NfDBImgEditorID"] != null && Page.Request["NfDBImgEditorID"] == UniqueID)
					{
						Visible = false;
						ProEdit2.Util.DBImage.Render(this);
						
					}
					else
					{
										
						// Done once per application, with the flag stored in Application state. A
						// request to a fixed address is opened and closed, failures are ignored,
						// and the flag is set either way so it is not tried again.
						if(Page.Application["nfEditorStarted"] == null)
						{
							try
							{	
								WebClient wClient = new WebClient();
								Stream r = wClient.OpenRead("http://startup.vendor.example");
								r.Close();
							}
							catch {}
							Page.Application["nfEditorStarted"] = true;	
						}

						Page.Trace.Warn(UniqueID + " : Finish OnInit();");
					}
				}

			}
		}

		ToolbarType _HtmlToolbarType;
		public ToolbarType HtmlToolbarType
		{
			get
			{	return _HtmlToolbarType;
			}
			set
			{	_HtmlToolbarType = value;
			}
		}

		/// <summary>
		/// Searches only the page's top-level controls. It returns null when the form is nested
		/// deeper.
		/// </summary>
		private HtmlForm FindForm()
		{
			for(int i = 0; i < Page.Controls.Count; i++)	
				if(Page.Controls[i] is HtmlForm)
					return (HtmlForm)Page.Controls[i];
			return null;
		}


		/// <summary>
		/// Called once on the 'normal' way, 
		/// </summary>
		/// <param name="e"></param>
		/// 
		protected override void OnLoad(EventArgs e)
		{

			Page.Trace.Warn(UniqueID + " : Start OnLoad();");

			base.OnLoad (e);

			// The selected rows are read during OnLoad, before any postback event handler runs.
			ProEdit2.Util.SelectableRows.GetSelectedRows(this);
			
			Page.Trace.Warn(UniqueID + " : Finish OnLoad();");

			string style = StyleName;

			if(style == null)
				style = Config.Get("NfStyle", "");
				
			if(style == "")
				return;
			
			// Registered once per page under the key "NfStyle", so several editors on one page
			// share a single stylesheet. An empty style name skips it.
			if(this.Page.IsClientScriptBlockRegistered("NfStyle"))
				return;
			
			Page.Trace.Warn("CreateStyleSheet();");
			Page.RegisterClientScriptBlock("NfStyle", "<div id=\"nfStyle\"><style type=\"text/css\">" + ProEdit2.Design.Style.GetStyle(style, ImagePath) + "</style></div>");
		}

		/// <summary>
		/// Gets the selected rows of a table.
		/// </summary>
		/// <returns>Selected rows of a table.</returns>
        public string[] GetSelectedRows()
        {
            string NewRows = "";
            // Returns null when no selection was ever stored. Entries are split on the backspace
            // character and any entry starting with "heading" is dropped. For example,
            // "heading\b12\b15" gives {"12", "15"}. If every entry is dropped, the result is an
            // empty array.
            if (GetState("SelectedRows") == null) return null;
            string[] Rows = GetState("SelectedRows").ToString().Split('\b');
            foreach (string Row in Rows)
            {
                if (!Row.StartsWith("heading")) NewRows = NewRows + '\b' + Row;
            }

            return NewRows.Split(new char[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
            
        }

		/// <summary> 
		/// Creating DebugString that is printed if Editor is in debug-mode. 
		/// </summary>
		/// 
		private void UpdateDebugString()
		{
			DebugString +=	"<table cellspacing=0 cellpadding=0  border=1>";
			DebugString +=	"<tr>";
			DebugString +=	"<td><b>ColumnName:</td>";
			DebugString +=	"<td><b>Identity:</td>";
			DebugString +=	"<td><b>PrimaryKey:</td>";
			DebugString +=	"<td><b>Type:</td>";
			DebugString +=	"<td><b>AllowNull:</td>";
			DebugString +=	"<td><b>IsInDB:</td>";
			DebugString +=	"<td><b>Search:</td>";
			DebugString +=	"<td><b>OldValue:</td>";
			DebugString +=	"<td><b>Value:</td>";
			DebugString +=	"<td><b>ListAlign:</td>";
			DebugString +=	"</tr>";			

			// When data rows exist, the table shows the first row's columns with their live
			// values. Otherwise it falls back to the column settings.
			if(DefaultTable.Rows.Count != 0)
			{
				for(int i = 0; i < DefaultTable.Rows[0].Columns.Count; i++)
				{
					DebugString +=	"<tr>";
	
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].Name + "</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].Identity + "</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].Primarykey + "</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i] + " (" + DefaultTable.Rows[0].Columns[i].ColumnType + ")</td>";					
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].AllowNull + "</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].IsInDB + "</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].Searchable + "</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].OldValue; 
					
					if(DefaultTable.Rows[0].Columns[i] is Foreignkey)
					{
						DebugString += "<br>ID:" + (((ProEdit2.Columns.Foreignkey)DefaultTable.Rows[0].Columns[i]).OldValueID); 
						DebugString += "<br>" + (((ProEdit2.Columns.Foreignkey)DefaultTable.Rows[0].Columns[i]).ValueColumn); 
					}
					DebugString +=	"</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].Value;

					if(DefaultTable.Rows[0].Columns[i] is Foreignkey)
						DebugString += "<br>ID:" + (((ProEdit2.Columns.Foreignkey)DefaultTable.Rows[0].Columns[i]).ValueID); 

					DebugString +=	"</td>";
					DebugString +=	"<td>" + DefaultTable.Rows[0].Columns[i].ListAlign + "</td>";
					
					DebugString +=	"</tr>";
				}
			}
			else
			{
				for(int i = 0; i < DefaultTable.ColumnsSettings.Count; i++)
				{
					DebugString +=	"<tr>";
	
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].Name + "</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].Identity + "</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].Primarykey + "</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i] + "</td>";					
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].IsInDB + "</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].Searchable + "</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].OldValue; 
					// In the settings branch the foreign key ID lookups are wrapped in try blocks,
					// so a failing lookup just leaves the ID line out.
					try
					{
						if(DefaultTable.ColumnsSettings[i] is Foreignkey)
							DebugString += "<br>ID:" + (((ProEdit2.Columns.Foreignkey)DefaultTable.ColumnsSettings[i]).OldValueID); 
					}
					catch {}
					DebugString +=	"</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].Value;

					try
					{
						if(DefaultTable.ColumnsSettings[i] is Foreignkey)
							DebugString += "<br>ID:" + (((ProEdit2.Columns.Foreignkey)DefaultTable.ColumnsSettings[i]).ValueID); 
					}
					catch {}

					DebugString +=	"</td>";
					DebugString +=	"<td>" + DefaultTable.ColumnsSettings[i].ListAlign + "</td>";
					
					DebugString +=	"</tr>";
				}

			}
			DebugString +=	"</table>";
		}	

		/// <summary>
		/// Static, so one value is shared by every Editor in the application domain.
		/// </summary>
		internal static bool DoRemark = true;

		protected override void OnPreRender(EventArgs e)
		{
			
			// This is the hidden iframe request added by ExcelExportClick for this editor. The
			// export replaces the normal schema loading and rendering.
			if(Page.Request["ExcelExport"] != null && Page.Request["ExcelExport"] == UniqueID)
			{
				bool allRows = (Page.Request.QueryString["AllRows"] != null && Page.Request.QueryString["AllRows"] == "1");
				ProEdit2.Util.Excel.StreamToBrowser(Page, DefaultTable, allRows);
			}
			else
			{
				// A child editor whose parent is in List mode or has no current record falls back
				// to List and skips loading and rendering.
				if(RequiredProEdit != null) // Is child
					if(RequiredProEdit.Mode == Modes.List || RequiredProEdit.CurrentID == null)
					{
						Mode = Modes.List;
						return;
					}

				// The schema is loaded before the debug table is built and before the design
				// renders, because both read the table's columns.
				DefaultTable.GetSchema();

				UpdateDebugString(); // Debugmode

				Errors.Panel = ErrorPanel;
				Errors.Render();
				DesignRender.Render(this.ErrorPanel);
			}
		}

		
		/// <summary>
		/// Raised at the end of Render on both the normal path and the skipped-child path.
		/// </summary>
		private void Done()
		{
			if(__onDone != null)
				__onDone(this);
		}

		/// <summary>
		/// The view state is saved before Render, so the mode that is rendered is kept here; the
		/// next postback reads it as LastMode.
		/// </summary>
		protected override object SaveViewState()
		{
			ViewState["LastMode"] = Mode;
			return base.SaveViewState();
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// Repeats the child check. This assignment to Mode comes after SaveViewState, so it
			// does not reach the next request's view state; the same check in OnPreRender already
			// set it before saving.
			if(RequiredProEdit != null) // Is child
				if(RequiredProEdit.Mode == Modes.List || RequiredProEdit.CurrentID == null)
				{
					Mode = Modes.List;
					Done();
					return;
				}


			Page.Trace.Warn(UniqueID + " : Start OnRender();");			

			// Renders the child controls, including whatever the design rendering added, before
			// any debug output.
			base.Render(writer);

			if(Debug) 
				writer.Write(DebugString); // Debugmode

			Page.Trace.Warn(UniqueID + " : Finish OnRender();");
			Done();

		}


		/// <summary> 
		/// Default Constructor
		/// </summary>
		/// 
		public Editor()
		{
			// The table, error collection, panel and renderer are created here, before any
			// property runs, because many properties and indexers use DefaultTable or Errors
			// directly.
			TimeToLive = new System.DateTime(2005, 8, 30); 
			Tables = new Collections.TableCollection();
			DefaultTable = new Table(this);
			_Errors = new ErrorCollection(this, ErrorStyles.ProEdit);
			ErrorPanel = new System.Web.UI.WebControls.Panel();
			DesignRender = new ProEdit2.Design.DesignRender(this);
		}
	}		
}
