/*
 * Maps a fixed-width record spanning positions 0 to 627, with StringLayout ranges read as
 * inclusive, onto eight string properties. They are RecLen, a fourteen-position Id matching the
 * Supplier1 layout, a 200-position SupplierName, the contact name, phone and fax, a
 * sixteen-position FileRef, and Filler1 for the remaining 327 positions. The constructor selects
 * Trim input before any use.
 */
namespace VeldeNix {
	using TALDANEX.ParserUtils;

	#region Parser for Supplier2

	/// <summary>Summary description for Supplier2.</summary>
	public class PSAR_Supplier2: StringLayoutUtility {
		public PSAR_Supplier2() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _SupplierName;
		private string _ContactName;
		private string _ContactPhone;
		private string _ContactFax;
		private string _FileRef;
		private string _Filler1;
		#endregion

		#region Methods & Properties

		#region Fields	

		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 16)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		[StringLayout(17, 216)]
		public string SupplierName { get { return _SupplierName; } set { _SupplierName = value; } }
		
		[StringLayout(217, 254)]
		public string ContactName { get { return _ContactName; } set { _ContactName = value; } }
		
		[StringLayout(255, 269)]
		public string ContactPhone { get { return _ContactPhone; } set { _ContactPhone = value; } }
		
		[StringLayout(270, 284)]
		public string ContactFax { get { return _ContactFax; } set { _ContactFax = value; } }
		
		[StringLayout(285, 300)]
		public string FileRef { get { return _FileRef; } set { _FileRef = value; } }
		
		[StringLayout(301, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		/// <summary>
		/// Requires RecLen and SupplierName; unassigned properties are null, so a fresh instance
		/// returns false.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(SupplierName);
		}
		#endregion
	}
	#endregion
}
