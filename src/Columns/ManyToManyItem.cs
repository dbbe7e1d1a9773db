namespace ProEdit2.Columns
{
	/// <summary>
	///		Summary description for ManyToManyItem.
	///	</summary>
	public class ManyToManyItem
	{
		/// <summary>
		/// ID and Value hold the key and value columns as text. Checked is true when the edited
		/// record is linked to this item.
		/// </summary>
		public		string ID;
		public		string Value;
		public		bool Checked;
	}
}
