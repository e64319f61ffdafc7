/*
 * Maps a fixed-width record of positions 0 to 627, with StringLayout ranges read as inclusive,
 * onto eight string properties. They are RecLen, a fourteen-position Id, an eleven-position ABN, a
 * one-position Type, an eight-position EndDate, VerNo and two filler ranges. The
 * StringLayoutUtility base places the values, and the constructor selects Trim input.
 */
namespace VeldeNix {
	using System;
	using TALDANEX.ParserUtils;

	#region Parser for Supplier1

	/// <summary>Summary description for Supplier1.</summary>
	public class PSAR_Supplier1: StringLayoutUtility {
		public PSAR_Supplier1() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _ABN;
		private string _Type;
		private string _EndDate;
		private string _Filler1;
		private string _VerNo;
		private string _Filler2;
		#endregion

		#region Methods & Properties

		#region Fields	

		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 16)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		[StringLayout(17, 27)]
		public string ABN { get { return _ABN; } set { _ABN = value; } }
		
		[StringLayout(28, 28)]
		public string Type { get { return _Type; } set { _Type = value; } }
		
		[StringLayout(29, 36)]
		public string EndDate { get { return _EndDate; } set { _EndDate = value; } }
		
		/// <summary>
		/// Filler1 is a three-position gap, 37 to 39, that keeps VerNo at 40 to 49.
		/// </summary>
		[StringLayout(37, 39)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		[StringLayout(40, 49)]
		public string VerNo { get { return _VerNo; } set { _VerNo = value; } }
		
		[StringLayout(50, 627)]
		public string Filler2 { get { return _Filler2; } set { _Filler2 = value; } }
		
		#endregion
		
		/// <summary>
		/// Validity here rests on RecLen and ABN instead of an address.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(ABN);
		}
		#endregion
	}
	#endregion
}
