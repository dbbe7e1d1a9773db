/*
 * Image column that previews an uploaded picture and carries it from the form post to storage
 * across requests. RenderEdit writes an img tag plus a file input. GetPostBackData keeps the
 * upload in Session under FormElementName+"_imgtmp", as a ".petmp" temp file name or as a decoded
 * System.Drawing.Image, and keeps the bare upload name under FormElementName+"_img".
 * OnUpdateInsert passes either the image bytes or the file extension to the save, and AfterUpdate
 * writes the sized copies and final files. AfterCancel and DeleteTempFiles clear both Session
 * entries, while database-typed columns are shown through a query string naming editor, row key
 * and column.
 */
namespace ProEdit2.Columns
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Summary description for Image.
	/// </summary>
	public class Image  : Column
	{
		public	bool ShowFileName = false;
		private FileTemporaryModes _FileTemporaryMode = FileTemporaryModes.Undefined;
		/// <summary>
		/// An unset mode reads as Memory, so uploads are decoded into Session unless File is
		/// chosen. The backing field itself stays Undefined, and that raw value is what CopyTo and
		/// CopyFrom pass along.
		/// </summary>
		public	FileTemporaryModes FileTemporaryMode
		{
			get 
			{
				if (_FileTemporaryMode== FileTemporaryModes.Undefined)   return FileTemporaryModes.Memory;
				return _FileTemporaryMode;
			}
			set 
			{
				_FileTemporaryMode = value ;
			}
		}
		private	FileNameOptions _FileNameOption= FileNameOptions.Undefined;
		/// <summary>
		/// Bare name of the last upload, set by GetPostBackData after any client folder part has
		/// been cut off.
		/// </summary>
		private	string Filename="";
		/// <summary>
		/// True when the picture lives in the database rather than on disk. That is the case when
		/// the column type is image, binary, blob or longblob in any letter case, or when the value
		/// text is "System.Byte[]", which is what a byte array's ToString yields.
		/// </summary>
		private bool DBImage
		{
			get 
			{
				if (   this.ColumnType.ToLower()=="image" 
					|| this.ColumnType.ToLower()=="binary" 
					|| (this.Value!=null && this.Value== "System.Byte[]" ) 
					|| this.ColumnType.ToLower()=="blob"
					|| this.ColumnType.ToLower()=="longblob"	
				    ) return true;
				else return false;
			}
		}
    
		private	string _FileDirectory="\\upload\\";
		/// <summary>
		/// Virtual folder that is passed through Server.MapPath before any file access. The setter
		/// appends a backslash unless the value already ends in a slash or backslash, so "img"
		/// becomes "img\" while "img/" is kept as it is.
		/// </summary>
		public	string FileDirectory
		{
			get
			{
				return _FileDirectory;
			}
			set
			{
				this._FileDirectory = value;
				if(this._FileDirectory.EndsWith("\\")  || this._FileDirectory.EndsWith("/")) return;
				this._FileDirectory = this._FileDirectory + "\\";
			}
		}
		/// <summary>
		/// Splits a path into folder, base name and extension after turning backslashes into
		/// slashes. "a\b\pic.big.jpg" gives path "a/b", file "/pic.big" with its leading slash, and
		/// ext "jpg"; "pic.jpg" gives path "", file "/pic" and ext "jpg". A name with no dot fails
		/// in Substring, and that failure is rethrown as an Exception holding the original text,
		/// "&lt;br&gt;&lt;br&gt;" and the path.
		/// </summary>
		internal void   Parse_FolderFileExt(string uri, ref string path, ref string file, ref string ext)
		{
			string Err;
			try
			{
				uri     = uri.Replace("\\","/");
				if (uri.IndexOf("/")<0) uri = "/" + uri;
				path    = uri.Substring(0, uri.LastIndexOf("/"));				
				ext     = uri.Split(".".ToCharArray())[uri.Split(".".ToCharArray()).Length-1];
				file    = uri.Substring(uri.LastIndexOf("/"));
				file    = file.Substring(0,file.LastIndexOf("."));
			}
			catch (Exception e)
			{
				Err = "";
				Err += e.ToString() + "<br><br>";
				Err += uri;
				throw new Exception(Err);		
			}
		}
		public Image()
			{
				// Image columns are never sortable; both constructors and CopyFrom switch sorting
				// off.
				Sortable =false;
			}
		public Image(string columnName, Editor editor): base(columnName, editor)
		{
			this.Editor = editor;
			Name = columnName;
			Sortable =false;
		}
		private	ProEdit2.Collections.ImageSizeCollection _Sizes;
		/// <summary>
		/// Sizes live on the SettingsColumn. Any other instance reads and writes through to it, so
		/// all copies of a column share one list, and only the settings column creates that list,
		/// lazily on first read.
		/// </summary>
		public	ProEdit2.Collections.ImageSizeCollection Sizes
		{
			get
			{       
				if (ReferenceEquals(this, this.SettingsColumn) == false) 
					return ((ProEdit2.Columns.Image)this.SettingsColumn).Sizes;
				if (this._Sizes==null) this._Sizes = new ProEdit2.Collections.ImageSizeCollection();
				return this._Sizes;
			}
			set 
			{
				if (ReferenceEquals(this, this.SettingsColumn) == false) 
					((ProEdit2.Columns.Image)this.SettingsColumn).Sizes=value;
				else 
					this._Sizes = value;
			}
		}
		/// <summary>
		/// Write-only: each assignment appends one more size instead of replacing, so declaring
		/// Size three times yields three sizes.
		/// </summary>
		public ImageSize   Size
		{
			set {Sizes.Add(value);}		
		}

		/// <summary>
		/// Undefined turns into UsePK on first read and is stored that way, so after any read the
		/// field no longer holds Undefined.
		/// </summary>
		public FileNameOptions FileNameOption
		{
			get 
			{
				if (_FileNameOption == FileNameOptions.Undefined) _FileNameOption = FileNameOptions.UsePK;
				return _FileNameOption;
			}
			set {_FileNameOption = value;}
		}
		/// <summary>
		/// Returns the first HtmlForm among the page's top-level controls. It falls back to
		/// Page.Form when no form sits directly under the page.
		/// </summary>
		private	HtmlForm FindForm() 
		{
			for(int z=0; z<this.Editor.Page.Controls.Count; z++) 
			{
				if (this.Editor.Page.Controls[z] is System.Web.UI.HtmlControls.HtmlForm==false) continue; 
				return (System.Web.UI.HtmlControls.HtmlForm)this.Editor.Page.Controls[z];
			}
			return this.Editor.Page.Form;
		}
		/// <summary>
		/// Builds the img markup, ending in a line break, that both render methods begin with.
		/// </summary>
		internal	string ImageSrc()
		{
			string Html = "";
			if (DBImage == true)
			{
				// When the row's initial primary-key text equals the "[emptystring]" marker, the
				// noimage.gif placeholder from Editor.ImagePath is shown instead of a database
				// image.
				if(this.Row.GetPrimarykeysInitialValues()== "[emptystring]") 
					Html+= "<img src=" + this.Editor.ImagePath + "noimage.gif";
				else
				{
					// Database images point back at the current page through a query string
					// carrying the editor UniqueID, the row's initial primary-key text and the
					// column Name.
					Html+="<img src=\"?";
					Html+="NfDBImgEditorID=" + this.Editor.UniqueID + "&";
					Html+="NfDBImgImageID=" + this.Row.GetPrimarykeysInitialValues() + "&";
					Html+="NfDBImgColumnName=" + this.Name + "\"";
				}
				if (this.Width != Unit.Empty) Html+=" Width=" + this.Width.ToString();	
				if (this.Height != Unit.Empty) Html+=" Height=" + this.Height.ToString();	
				Html+=" border=0><br>";
				return Html;
			}

			string Src = this.FileDirectory + this.Value;
			// With UsePK and at least one size, Value holds only the extension, because
			// OnUpdateInsert passes just that. The name is therefore rebuilt from the first size:
			// prefix "t_", CurrentID "42", suffix "" and value "jpg" give FileDirectory +
			// "t_42.jpg", the same name AfterUpdate gives that size.
			if (this.FileNameOption== FileNameOptions.UsePK && this.Sizes.Count > 0) Src =  this.FileDirectory + this.Sizes[0].Prefix + this.Editor.CurrentID + this.Sizes[0].Suffix + "." + this.Value;
			// A pending upload in Session takes precedence, so the form shows the new picture
			// before it is saved. The entry is appended as text, which in File mode is the temp
			// file name.
			if (this.Editor.Page.Session[this.FormElementName+"_imgtmp"]!=null)
				Src =  this.FileDirectory + this.Editor.Page.Session[this.FormElementName+"_imgtmp"];

			if (Src==null || Src == "") Src = this.Editor.ImagePath + "noimage.gif";
			Html+="<img src=\"" + Src + "\" name=\"" + this.FormElementName + "_imgbox\" ";
			if (this.Width != Unit.Empty) Html+=" Width=" + this.Width.ToString();
			if (this.Height != Unit.Empty) Html+=" Height=" + this.Height.ToString();
			Html+=" border=0><br>";
			return Html;
		}
		internal override void  RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			// Read-only columns fall back to the list rendering.
			if (AllowEdit == false)
			{
				RenderList(writer);
				return ;
			}
			
			// Each editable image column appends its FormElementName to the editor state
			// "ImageFormElements", separated by a backspace character, so that AfterCancel can
			// find every pending upload. Rendering the same column twice adds its name twice.
			string Imgs = (string)this.Editor.GetState("ImageFormElements");
			if (Imgs==null) Imgs="";
			if (Imgs!="")  Imgs+="\b";
			Imgs+=this.FormElementName;
			this.Editor.SetState("ImageFormElements", Imgs);

			string Html = "";			
			Html+= ImageSrc();
			// onChange points the preview img, which ImageSrc names FormElementName+"_imgbox", at
			// the path the user just picked.
			Html+="<input type=\"file\" onChange=\"document.images['" + this.FormElementName + "_imgbox'].src=this.value;\" name=\"" + this.FormElementName + "\">";
			// Files are only posted with multipart/form-data, so the form's encoding is switched
			// whenever an editable image renders.
			this.FindForm().Enctype = "multipart/form-data";
			writer.Write(Html);
		}
		internal override void  RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			string Html = "";						
			Html+= ImageSrc();
			writer.Write(Html);
		}

		private void DeleteTempFiles(string formElementName, bool emptySession)
		{
			this.DeleteTempFiles(formElementName, emptySession, "", "");
		}
		/// <summary>
		/// In File mode this returns early when there is no temp name. Otherwise it deletes the
		/// mapped FileDirectory + prefix + temp name + suffix, and clears both Session entries only
		/// when emptySession is true. In Memory mode it disposes any held Image and always clears
		/// both entries, whatever emptySession says.
		/// </summary>
		private void DeleteTempFiles(string formElementName, bool emptySession, string prefix, string suffix)
		{
			if (this.FileTemporaryMode == FileTemporaryModes.File)
			{
				if (this.Editor.Page.Session[formElementName+"_imgtmp"]==null) return;	
				string path = this.Editor.Page.Server.MapPath(this.FileDirectory);	
				string FileToDelete = path + prefix + this.Editor.Page.Session[formElementName+"_imgtmp"] + suffix;
				System.IO.File.Delete(FileToDelete);
				if (emptySession == true)
				{
					this.Editor.Page.Session[formElementName+"_imgtmp"]=null;
					this.Editor.Page.Session[formElementName+"_img"]=null;
				}
			}
			else 
			{
				if (this.Editor.Page.Session[formElementName+"_imgtmp"]  is System.Drawing.Image)
					((System.Drawing.Image)this.Editor.Page.Session[formElementName+"_imgtmp"]).Dispose();
				this.Editor.Page.Session[formElementName+"_imgtmp"] = null;
				this.Editor.Page.Session[formElementName+"_img"]=null;
			}
		}		

		internal override void  GetPostBackData()
		{	
			// A throwaway HtmlInputFile carrying the column's form name is fed the request's form
			// collection so that it picks up the posted file.
			HtmlInputFile File = new HtmlInputFile();
			File.ID = this.FormElementName;
			File.Page = this.Editor.Page;	// Mono's HtmlInputFile takes the posted file only in LoadPostData.
			((IPostBackDataHandler)File).LoadPostData(File.ID, this.Editor.Page.Request.Form);
			if (File.PostedFile != null) if (File.PostedFile.FileName != "")
			{
				string path = this.Editor.Page.Server.MapPath(this.FileDirectory);								
				this.Filename = File.PostedFile.FileName;
				// Keeps only the text after the last slash or backslash, so a full client path
				// such as "C:\pics\cat.jpg" becomes "cat.jpg".
				this.Filename = this.Filename.Split("\\/".ToCharArray())[this.Filename.Split("\\/".ToCharArray()).Length-1];
      
				// The temp copy keeps the bare name plus ".petmp", e.g. "cat.jpg.petmp", and sits
				// in the same folder as the final files.
				string tmpFile = Filename + ".petmp";
				if (this.FileTemporaryMode == FileTemporaryModes.File)
				{
					// An upload is accepted only if some installed image decoder lists its
					// extension. Each decoder's FilenameExtension is wrapped in semicolons and
					// searched for ";*.JPG;" for "cat.jpg". A rejected file adds Err_SaveFile to
					// the editor errors and leaves Session untouched.
					if (!Array.Exists(System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders(), c => (";" + c.FilenameExtension + ";").IndexOf(";*" + System.IO.Path.GetExtension(Filename).ToUpper() + ";") >= 0))
					{
						this.Editor.Errors.Add(string.Format(this.Editor.GetSentence("Err_SaveFile"), this.Editor.Page.Server.HtmlEncode(Filename)));
						File.Dispose();
						return;
					}
					// The previous pending upload is removed before the new one is stored, so each
					// form element has at most one.
					this.DeleteTempFiles(this.FormElementName, true);
					File.PostedFile.SaveAs(path + tmpFile);
					this.Editor.Page.Session[this.FormElementName + "_imgtmp"] = tmpFile;		
					this.Editor.Page.Session[this.FormElementName + "_img"] = Filename;		
				}
				else
				{
					// The stream is decoded at once, so a file that is not an image throws here,
					// before any Session state changes.
					System.Drawing.Image image = System.Drawing.Image.FromStream(File.PostedFile.InputStream);
					this.DeleteTempFiles(this.FormElementName, true);
					this.Editor.Page.Session[this.FormElementName + "_imgtmp"] = image;		
					this.Editor.Page.Session[this.FormElementName + "_img"] = Filename;		
				}
				// Value becomes the bare upload name, which lets Validate's null check pass once a
				// file has been posted.
				this.Value = Filename;
			}
			File.Dispose();
		}

		internal override void  OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			// Memory mode with a decoded image pending: the image, resized by the first size if
			// there is one, is re-encoded in its own format. A BinaryReader over that stream goes
			// out as the parameter, with a null value. Memory mode with nothing pending ignores
			// the column.
			if (this.FileTemporaryMode == FileTemporaryModes.Memory)
				if  (this.Editor.Page.Session[this.FormElementName+"_imgtmp"]  is System.Drawing.Image)
			{
				System.Drawing.Image image = (System.Drawing.Image)this.Editor.Page.Session[this.FormElementName+"_imgtmp"];
				// Only Sizes[0] shapes the stored bytes; the other sizes play no part in Memory
				// mode.
				if (this.Sizes.Count > 0) image = this.Sizes[0].Resize(image);
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				image.Save(ms, image.RawFormat);
				System.IO.BinaryReader br = new System.IO.BinaryReader(ms);
				// Save leaves the stream at its end, so it is rewound before being handed over.
				br.BaseStream.Position = 0;
				ea.Parameter = br ;
				ea.Value = null;
				ea.Ignore = false;
			}
			else ea.Ignore = true;

			else
			{
				// File mode sends no parameter. With nothing pending the column is ignored;
				// otherwise only the extension is passed as the value.
				ea.Parameter = null;
				if (this.Editor.Page.Session[this.FormElementName+"_img"]==null) { ea.Ignore = true; return; }
				string Path ="", File ="", Ext="";
				// "cat.jpg" yields Ext "jpg"; a pending name without a dot makes
				// Parse_FolderFileExt throw.
				this.Parse_FolderFileExt(this.Editor.Page.Session[this.FormElementName+"_img"].ToString(), ref Path, ref File, ref Ext);				
				ea.Value= Ext;
			}

		}
		internal override void  AfterUpdate(string currentID)
		{
			// Runs after a save with the record's key and does nothing unless an upload is
			// pending.
			if (this.Editor.Page.Session[this.FormElementName + "_imgtmp"]==null) return;

			string path = this.Editor.Page.Server.MapPath(this.FileDirectory);
			if (this.FileTemporaryMode == FileTemporaryModes.File)
			{
				string tmpFile = (string)this.Editor.Page.Session[this.FormElementName + "_imgtmp"];
				// The image is opened from the temp file and is disposed before the Move below,
				// because the open image keeps its source file in use.
				System.Drawing.Image image = System.Drawing.Image.FromFile(path+tmpFile);
				// Each size writes prefix + "cat.jpg.petmp" + suffix beside the temp file, using
				// that size's Width and Height or the original side wherever those are below 1.
				for (int z=0; z<this.Sizes.Count; z++)  this.Sizes[z].Resize(image, path, tmpFile );
				image.Dispose();
				image = null;		
				try
				{
					// Removes any earlier file with the upload's name so that the Move below can
					// create it; a failure here is ignored.
					System.IO.File.Delete(path + this.Editor.Page.Session[this.FormElementName+"_img"]);
				}
				catch 
				{
				}
				// Old sized copies named from the upload, such as "t_cat.jpg", are removed before
				// the new ones are renamed into place.
				for (int z=0; z<this.Sizes.Count; z++)  this.Sizes[z].DeleteTempFile(path, this.Editor.Page.Session[this.FormElementName+"_img"].ToString());
				System.IO.File.Move(path + this.Editor.Page.Session[this.FormElementName+"_imgtmp"], path +this.Editor.Page.Session[this.FormElementName + "_img"] );
				for (int z=0; z<this.Sizes.Count; z++) 
				{
					// Without UsePK, a size with prefix "t_" on "cat.jpg" ends as "t_cat.jpg";
					// with UsePK and currentID 42 it ends as "t_42.jpg". RenameFile moves the
					// prefix + temp name + suffix copy written by Resize above.
					string NewFileName  = this.Sizes[z].Prefix + this.Editor.Page.Session[this.FormElementName + "_img"].ToString() + this.Sizes[z].Suffix;

					if (this.FileNameOption == FileNameOptions.UsePK )
					{
						string Path="", File="", Ext="";
						this.Parse_FolderFileExt(this.Editor.Page.Session[this.FormElementName + "_img"].ToString(), ref Path, ref File, ref Ext);				
						NewFileName = this.Sizes[z].Prefix + currentID + this.Sizes[z].Suffix + "." + Ext ;
					}						
					this.Sizes[z].RenameFile(path, this.Editor.Page.Session[this.FormElementName+"_imgtmp"].ToString(), NewFileName);
				}				
			}
			// Memory mode arrives here with an Image in Session, which is disposed. In both modes
			// the two entries are then cleared.
			if (this.Editor.Page.Session[this.FormElementName+"_imgtmp"]  is System.Drawing.Image)
				((System.Drawing.Image)this.Editor.Page.Session[this.FormElementName+"_imgtmp"]).Dispose();
			this.Editor.Page.Session[this.FormElementName+"_imgtmp"]=null;
			this.Editor.Page.Session[this.FormElementName + "_img"] = null;
		}

		internal override void  AfterCancel()
		{
			// Reads and resets the element list that RenderEdit builds, then discards the pending
			// upload of each listed form element. Because the list is kept once per editor, a
			// single call covers every image column that rendered.
			string Imgs = (string)this.Editor.GetState("ImageFormElements");
			this.Editor.SetState("ImageFormElements", null);
			if (Imgs==null || Imgs=="") return;
			string[] Items = Imgs.Split("\b".ToCharArray()[0]);			
			for (int z=0; z<Items.Length; z++) this.DeleteTempFiles(Items[z], true);
		}

		internal	override bool Validate()
		{
			if (AllowEdit == false) return true;

			bool success = true;
			// A null Value means no upload has been recorded. It adds Err_Required unless
			// AllowNull is set, and any non-null value passes.
			if (this.Value==null)
			{
				if (this.AllowNull) return true;
				Editor.Errors.Add(string.Format(Editor.GetSentence("Err_Required"), Title));
				return false;
			}
			return success;	
		}
		internal	override Column Duplicate()
		{
			ProEdit2.Columns.Image retVal = new ProEdit2.Columns.Image(this.Name, this.Editor);
			this.CopyTo(retVal);
			return retVal;
		}
		internal	override Column CreateColumn()
		{
			return new ProEdit2.Columns.Image(this.Name, this.Editor);
		}
		/// <summary>
		/// Besides the base settings, this copies the folder, ShowFileName, the resolved
		/// FileNameOption and the raw temp-mode field, so an Undefined mode stays Undefined. A
		/// non-Image target gets only the base settings, with Sortable forced off.
		/// </summary>
		internal	override Column CopyTo(Column column)
		{
			if (column is ProEdit2.Columns.Image)
			{
				ProEdit2.Columns.Image NewImage = (ProEdit2.Columns.Image)base.CopyTo(column);              
				NewImage.FileDirectory =     this.FileDirectory;
				NewImage.ShowFileName  =     this.ShowFileName;
				NewImage.FileNameOption=     this.FileNameOption;
				NewImage._FileTemporaryMode = this._FileTemporaryMode;
				return NewImage;
			}
			else
			{
				base.CopyTo(column);
				column.Sortable = false;
				return column;
			}
		}

		internal override void CopyFrom(Column column)
		{
			// Sortable is forced off whatever the source, and image-specific settings are taken
			// only from another Image.
			base.CopyFrom(column);
			this.Sortable = false;
			if (column is ProEdit2.Columns.Image)
			{
				ProEdit2.Columns.Image Image = (ProEdit2.Columns.Image)column;				
				this.FileDirectory =            Image.FileDirectory;
				this.ShowFileName  =            Image.ShowFileName;
				this.FileNameOption=            Image.FileNameOption;
				this._FileTemporaryMode =       Image._FileTemporaryMode;
			}
		}
	}
}
