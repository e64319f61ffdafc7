/*
 * Reads a fixed-width record into twenty-two string properties whose StringLayout ranges, taken as
 * inclusive offsets, follow each other from 0 to 627 for a 628-position record. Compared with the
 * INB layout, Type widens to three positions (7 to 9) and an eleven-position ABN follows TFN. That
 * moves the start of the name and address block to 38, and only Tax, Gross and Super remain as
 * amounts before the one-position Amendment at 268. The base class does the placement, and IsValid
 * requires RecLen and Address1.
 */
namespace VeldeNix {
	using System;
	using TALDANEX.ParserUtils;

	#region Parser for PaymentSummaryLVP

	/// <summary>Summary description for PaymentSummaryLVP.</summary>
	public class PSAR_LVP: StringLayoutUtility {
		/// <summary>
		/// The trim mode is the only setting the constructor makes; every field stays null until
		/// populated.
		/// </summary>
		public PSAR_LVP() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _Type;
		private string _TFN;
		private string _ABN;
		private string _BirthDate;
		private string _LastName;
		private string _FirstName;
		private string _OtherName;
		private string _Address1;
		private string _Address2;
		private string _Locality;
		private string _State;
		private string _PostCode;
		private string _Country;
		private string _StartDate;
		private string _EndDate;
		private string _Tax;
		private string _Gross;
		private string _Super;
		private string _Amendment;
		private string _Filler1;
		#endregion

		#region Methods & Properties

		#region Fields	

		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 6)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		[StringLayout(7, 9)]
		public string Type { get { return _Type; } set { _Type = value; } }
		
		[StringLayout(10, 18)]
		public string TFN { get { return _TFN; } set { _TFN = value; } }
		
		/// <summary>
		/// Eleven positions, 19 through 29, immediately after the nine-position TFN at 10 to 18.
		/// </summary>
		[StringLayout(19, 29)]
		public string ABN { get { return _ABN; } set { _ABN = value; } }
		
		[StringLayout(30, 37)]
		public string BirthDate { get { return _BirthDate; } set { _BirthDate = value; } }
		
		[StringLayout(38, 67)]
		public string LastName { get { return _LastName; } set { _LastName = value; } }
		
		[StringLayout(68, 82)]
		public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
		
		[StringLayout(83, 97)]
		public string OtherName { get { return _OtherName; } set { _OtherName = value; } }
		
		[StringLayout(98, 135)]
		public string Address1 { get { return _Address1; } set { _Address1 = value; } }
		
		[StringLayout(136, 173)]
		public string Address2 { get { return _Address2; } set { _Address2 = value; } }
		
		[StringLayout(174, 200)]
		public string Locality { get { return _Locality; } set { _Locality = value; } }
		
		[StringLayout(201, 203)]
		public string State { get { return _State; } set { _State = value; } }
		
		[StringLayout(204, 207)]
		public string PostCode { get { return _PostCode; } set { _PostCode = value; } }
		
		[StringLayout(208, 227)]
		public string Country { get { return _Country; } set { _Country = value; } }
		
		/// <summary>
		/// StartDate and EndDate are eight positions each: 228 to 235 and 236 to 243.
		/// </summary>
		[StringLayout(228, 235)]
		public string StartDate { get { return _StartDate; } set { _StartDate = value; } }
		
		[StringLayout(236, 243)]
		public string EndDate { get { return _EndDate; } set { _EndDate = value; } }
		
		[StringLayout(244, 251)]
		public string Tax { get { return _Tax; } set { _Tax = value; } }
		
		[StringLayout(252, 259)]
		public string Gross { get { return _Gross; } set { _Gross = value; } }
		
		[StringLayout(260, 267)]
		public string Super { get { return _Super; } set { _Super = value; } }
		
		[StringLayout(268, 268)]
		public string Amendment { get { return _Amendment; } set { _Amendment = value; } }
		
		/// <summary>
		/// Filler1 runs from 269 to 627, which is 359 positions, so the record closes at 627 like
		/// the other layouts.
		/// </summary>
		[StringLayout(269, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		/// <summary>
		/// Returns false for an unpopulated instance, because both checked properties start as
		/// null.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(Address1);
		}
		#endregion
	}
	#endregion
}
