using System.Web.UI;
using System.Web.UI.WebControls;
using ProEdit2.Columns;

namespace ProEdit2.Collections
{
	/// <summary>
	/// Typed list of ImageSize items, with no ordering or uniqueness rule.
	/// </summary>
	public class ImageSizeCollection : System.Collections.CollectionBase
	{
		public int Add(ImageSize imageSize)
		{
			return this.List.Add(imageSize);
		}

		/// <summary>
		/// An index outside 0..Count-1 is ignored instead of throwing.
		/// </summary>
		public void Remove(int index) 
		{
			// Check to see if there is a imageSize at the supplied index.
			if (index < this.Count && index >= 0)
				this.List.RemoveAt(index);
		}
		public ImageSize this[int index] 
		{
			get { return ((ImageSize)(this.List[index])); }
			set { this.List[index] = value; }
		}
		public ImageSizeCollection() {}
	}
}
