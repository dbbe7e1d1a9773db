/*
 * Describes one output size for uploaded images: file prefix and suffix, target Width and Height,
 * and a resize mode. It makes resized copies either as files or as an in-memory image, and renames
 * or deletes the sized files. The Image column calls Resize, DeleteTempFile and RenameFile in that
 * order in File mode, and the in-memory Resize in Memory mode.
 */
namespace ProEdit2
{
	using System;

	/// <summary>
	///		Summary description for ImageSize.
	/// </summary>
	public class ImageSize
	{
		public		string Prefix = "";
		public		string Suffix = "";
		private		ResizeModes _ResizeMode= ResizeModes.Undefined; 
		public		int Width = 0;
		public		int Height = 0;

		public		ResizeModes ResizeMode
		{
			get
			{
				// Undefined resolves to Proportional and is stored on first read.
				if (this._ResizeMode== ResizeModes.Undefined) this._ResizeMode = ResizeModes.Proportional;
				return this._ResizeMode;
			}
			set
			{
				this._ResizeMode = value;
			}
		}
		internal	void  DeleteTempFile(string path, string fileName)
		{
			// Any failure, such as a missing file, is swallowed, so the caller continues with the
			// next size.
			try
			{
				System.IO.File.Delete(path + this.Prefix + fileName  + this.Suffix );
			}
			catch 
			{
			}
		}
		internal	void  RenameFile(string path, string srcFileName, string dstFileName)
		{
			// Failures are swallowed as well, e.g. a missing source or an existing target leaves
			// both files as they are.
			try
			{
				System.IO.File.Move(path + this.Prefix + srcFileName  + this.Suffix, path + dstFileName );
			}
			catch 
			{
			}
		}
		/// <summary>
		/// Stretches the image to exactly Width by Height, with no resize mode applied; a side
		/// below 1 keeps the original's. The copy is saved in the source format as path + prefix +
		/// fileName + suffix.
		/// </summary>
		internal	void Resize(System.Drawing.Image image, string path, string fileName)
		{
			int width = this.Width;
			int height = this.Height;
			if (width<1) width = image.Width;
			if (height<1) height = image.Height;			
			try
			{
				System.Drawing.Bitmap bm = new System.Drawing.Bitmap(image, width, height);
				bm.Save(path + this.Prefix + fileName + this.Suffix, image.RawFormat);
				bm.Dispose();
				bm =null;
			}
			catch (Exception e)
			{
				throw new Exception(e.ToString() + " x="+width+",y="+height);
			}			
		}

		internal System.Drawing.Image Resize(System.Drawing.Image image)
		{	
			int width = this.Width;
			int height = this.Height;
			if (this.ResizeMode == ResizeModes.Proportional)
				this.ResizeCoordsProp(image.Width, image.Height, ref width, ref height);
			else
				if (this.ResizeMode == ResizeModes.Absolute)
					this.ResizeCoordsAbs(image.Width, image.Height, ref width, ref height);
				else
					if (this.ResizeMode == ResizeModes.Percent)
				{
					// Percent mode: 50 and 50 on an 800x600 image give 400x300.
					width = image.Width * this.Width / 100;
					height = image.Height * this.Height / 100;
				}
				

			// A side that comes out below 1 falls back to the original, so a zero target returns
			// the picture at full size.
			if (width<1) width = image.Width;
			if (height<1) height = image.Height;			
			System.IO.MemoryStream	ms = new System.IO.MemoryStream();
			System.Drawing.Bitmap bm = new System.Drawing.Bitmap(image, width, height);
			bm.Save(ms, image.RawFormat);
			bm.Dispose();
			return System.Drawing.Image.FromStream(ms);
		}

		internal	void ResizeCoordsProp(int OriginalX, int OriginalY, ref int NewX, ref int NewY)
		{
			// Fits the image inside NewX by NewY using the smaller scale, which keeps the aspect
			// ratio. 800x600 into 200x200 gives scales 0.25 and 0.333, so the result is 200x150.
			int xOriginal = OriginalX;
			int yOriginal = OriginalY;
			int xNew = NewX;
			int yNew = NewY;
			float perX, perY, perScrap;
			perX    = (float)xNew / xOriginal;
			perY    = (float)yNew / yOriginal;
			perScrap = perX;
			if (perY < perX) perScrap = perY;                                          
			NewX = (int)((float)(xOriginal) * perScrap);
			NewY = (int)((float)(yOriginal) * perScrap);
		}
		internal void ResizeCoordsAbs(int OriginalX, int OriginalY, ref int NewX, ref int NewY)
		{
			double perSize=0;

			// A zero side is derived from the other, keeping the ratio: 800x600 with 400 and 0
			// gives 400x300. When both sides are set they are used as given.
			if (NewX == 0)
			{
				perSize = (double)NewY / OriginalY; 
				NewX    = (int)(OriginalX * perSize);
			}
			if (NewY == 0)
			{
				perSize = (double)NewX / OriginalX; 
				NewY    = (int)(OriginalY * perSize);
			}
		}
		

	}
}
