using System;
using ProEdit2.DB;
using System.Data.SqlTypes;
using System.Drawing.Design;
using Microsoft.Win32;

namespace ProEdit2.Columns
{
	/// <summary>
	/// Represents a SQL Server Varchar column
	/// </summary>
	public class Varchar : Column
	{
		private bool _HTML = false;
		private bool _IsEmail = false;
		private bool _IsURL = false;
		private string _EncryptionKey=null;

		/// <summary>
		///		Gets or sets a value that determines whether the user can enter HTML to this column
		///		true, user can enter HTML code, false user edits with a textbox
		/// </summary>
		public bool HTML
		{
			get
			{
				return _HTML;
			}
			set
			{
				_HTML = value;
			}
		}
		/// <summary>
		///		Gets or sets a value that determines if the column is an email address
		///	</summary>
		public bool IsEmail
		{
			get
			{
				return _IsEmail;
			}
			set
			{
				_IsEmail = value;
			}
		}
		/// <summary>
		///		Gets or sets a value that determines if the column is a hyperlink
		///	</summary>
		public bool IsURL
		{
			get
			{
				return _IsURL;
			}
			set
			{
				_IsURL = value;
			}
		}
		/// <summary>
		/// Gets or sets the key used to encrypt this column, setting it to
		/// null turns off encryption.  When not null, Searchable and Sortable
		/// are set to false.
		/// </summary>
		public string EncryptionKey
		{
			get
			{
				return _EncryptionKey;
			}
			set
			{
				// Only a non-null key turns searching and sorting off. Setting the key back to
				// null leaves Searchable and Sortable as they are.
				if (value != null)
				{
					Searchable=false;
					Sortable=false;
				}
				_EncryptionKey=value;
			}
		}
		/// <summary>
		/// Default Constructor
		/// </summary>
		public Varchar()
		{
			Searchable=true;
		}
		/// <summary>
		///		Instantiates a new instance of theColumn class.
		/// </summary>
		/// <param name="columnName">Name of the ColumnName being added.</param>
		/// <param name="editor">The grid editor.</param>
		public Varchar(string columnName, Editor editor) : base(columnName, editor)
		{
			// These values are assigned again here after the base constructor receives the same
			// arguments.
			Editor			= editor;
			Name			= columnName;
			Searchable		= true;
		}

		internal void DrawHTML(string uniqueID,ProEdit2.Design.HtmlTextWriter writer)
		{
			string val = Value;
			ProEdit2.Util.HTML.Editor ed = new ProEdit2.Util.HTML.Editor();
			ed.ID	= uniqueID ;
			ed.DefaultPath	= Editor.ImagePath;
			ed.Width	= 500;
			ed.Height	= 400;
			// The 500x400 defaults apply only when the column has no explicit Width or Height.
			if (Width != System.Web.UI.WebControls.Unit.Empty)
				ed.Width	= Width;
			if (Height != System.Web.UI.WebControls.Unit.Empty)
				ed.Height	= Height;
			ed.Text		= val;
			ed.DefaultPath	= Editor.ImagePath;
			writer.Write(ed);
		}

		internal override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			// Identity columns and read-only columns are shown as plain list output, never as form
			// fields.
			if (Identity || !AllowEdit)
				RenderList(writer);
			else
			{
				//	Determine the unique ID of the ColumnBase object
				//	When passed back from the web form, it will set the _value property
				string UniqueID = FormElementName;
				if (HTML)
					DrawHTML(UniqueID,writer);
				else
				{
					string Output = "";
					string val = Value;
					// An empty URL field is pre-filled with the scheme so the user only types the
					// rest.
					if (IsURL)
						if (val == "" || val ==null)
							val="http://";
					// The value is HTML-encoded before it is placed in the value attribute or the
					// textarea body.
					val	= Row.ParentTable.ParentEditor.Page.Server.HtmlEncode(val);
					// A Height below 2 gives a single-line input. Otherwise the Height and Width
					// values become the textarea's rows and cols.
					if (Height.Value < 2)
					{
						string Attributes = "";
						if (Width != System.Web.UI.WebControls.Unit.Empty)
						{
							Attributes = Attributes + "size=\"" + Width.Value + "\" ";
						}
						Output = "<input type=\"text\" class=\"nfEditField\" " + Attributes +
							" value=\"" + val + "\" Name=\"" + UniqueID + "\">";
					}
					else
					{
						Output = "<textarea class=\"nfEditField\" rows=\"" + Height.Value + "\" cols=\"" +
							Width.Value +			"\" name=\"" + UniqueID + "\">";
						Output = Output + val;
						Output = Output + "</textarea>";
					}
					writer.Write(Output);
				}
			}
		}

		internal override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{

			string val = "";
			if ((IsURL || IsEmail) && Value != null)
				val = Row.ParentTable.ParentEditor.Page.Server.HtmlEncode(Value);
			else
				base.RenderList(writer);

			if (IsURL )
				if (val != "" )
					val = "<a href=\"" + val + "\" target=\"_blank\">" + val + "</a>";
			if (IsEmail & val != "" )
				val = "<a href=\"mailto:" + val + "\">" + val + "</a>";

			writer.Write(val);
		}

		internal override void GetPostBackData()
		{
			base.GetPostBackData ();
			if (IsURL && Value != null)
			{
				if (!Value.ToUpper().StartsWith("HTTP://") && !Value.ToUpper().StartsWith("HTTPS://"))
					Value = "http://" + Value;
				if (Value.ToUpper().Trim() == "HTTP://")
					Value = null;
			}
		}

		internal override void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			base.OnUpdateInsert (ea);
			// Encryption runs only after the base handler and only when the value is not ignored,
			// so ignored values are never encrypted.
			if (ea.Ignore)
				return;
			if (EncryptionKey != null)
				ea.Value = Security.Encrypt(ea.Value, EncryptionKey);
		}

		internal override bool Validate()
		{
			// Columns that cannot be edited are not validated at all.
			if (!AllowEdit)
				return true;
			bool ret = base.Validate ();
			if (ret)
			{
				// An empty e-mail value passes when nulls are allowed. Otherwise it must pass the
				// address check.
				if (IsEmail && AllowNull)
					if (Value == null || Value=="")
						return true;
				if (IsEmail && !Mail.ValidEmails(Value))
				{
					Editor.Errors.Add(string.Format(Editor.GetSentence("Err_Email"),Title) );
					return false;
				}
			}
			return ret;
		}

		internal override ProEdit2.Columns.Column Duplicate()
		{
			Varchar col = new Varchar(base.Name, Editor);
			this.CopyTo(col);
			return col;
		}

		internal override ProEdit2.Columns.Column CreateColumn()
		{
			return new ProEdit2.Columns.Varchar(base.Name, base.Editor);
		}
		internal override ProEdit2.Columns.Column CopyTo(ProEdit2.Columns.Column column)
		{
			// A target that is not a Varchar receives only the base column settings.
			if (column is ProEdit2.Columns.Varchar)
			{
				ProEdit2.Columns.Varchar me = (ProEdit2.Columns.Varchar)base.CopyTo (column);
				me.HTML = this.HTML;
				me.IsEmail = this.IsEmail;
				me.IsURL = this.IsURL;
				// The field is copied directly, bypassing the setter, so Searchable and Sortable
				// come from the base copy unchanged.
				me._EncryptionKey=this._EncryptionKey;
				return me;
			}
			else
				return base.CopyTo (column);
		}

		internal override void CopyFrom(ProEdit2.Columns.Column column)
		{
			base.CopyFrom (column);
			if (column is ProEdit2.Columns.Varchar)
			{
				ProEdit2.Columns.Varchar me = (ProEdit2.Columns.Varchar)column ;
				HTML = me.HTML;
				IsEmail = me.IsEmail;
				IsURL = me.IsURL;
				this._EncryptionKey=me._EncryptionKey;
			}
		}
	}
}
