namespace Velnedor.Sam
{
	//To handle more easiy Jumbo combo box in setting and in one adapter propertie page
	//	those elements are "IntValue" (with Item and SelectedItem) and not IntSelectValue (with Combo)
	struct JumboInfo
	{
		/// <summary>
		/// n is the text shown in the list and v the frame length; CustomLength marks the custom
		/// entry.
		/// </summary>
		internal JumboInfo(string n, int v)
		{
			_name = n;
			_length = v;
		}

		internal int FrameLength {get{return _length;}}
		internal bool IsCustom {get{ return (_length == CustomLength);}}

		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// A negative value, so it cannot be mistaken for a real frame length.
		/// </summary>
		internal const int CustomLength = -1;
		private string _name;
		private int _length;
	}
}
