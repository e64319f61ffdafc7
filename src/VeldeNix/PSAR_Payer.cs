/*
 * Maps a 628-position fixed-width record onto seventeen string properties through StringLayout
 * offsets that, read inclusively, run contiguously from 0 to 627. The layout has a longer
 * eight-position Id, the ABN with a three-position ABNBranch and a four-position FinancialYr, two
 * 200-position name fields, the usual address block and contact details. That leaves only a single
 * position, 627, for Filler1. The base StringLayoutUtility fills the properties, and IsValid
 * accepts the record when RecLen and Address1 are non-empty.
 */
namespace VeldeNix {
	using TALDANEX.ParserUtils;

	#region Parser for Payer

	/// <summary>Summary description for Payer.</summary>
	public class PSAR_Payer: StringLayoutUtility {
		public PSAR_Payer() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _ABN;
		private string _ABNBranch;
		private string _FinancialYr;
		private string _Name;
		private string _TradingName;
		private string _Address1;
		private string _Address2;
		private string _Locality;
		private string _State;
		private string _PostCode;
		private string _Country;
		private string _Contact;
		private string _Phone;
		private string _Fax;
		private string _Filler1;
		#endregion

		#region Methods & Properties

		#region Fields	

		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 10)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		[StringLayout(11, 21)]
		public string ABN { get { return _ABN; } set { _ABN = value; } }
		
		[StringLayout(22, 24)]
		public string ABNBranch { get { return _ABNBranch; } set { _ABNBranch = value; } }
		
		[StringLayout(25, 28)]
		public string FinancialYr { get { return _FinancialYr; } set { _FinancialYr = value; } }
		
		/// <summary>
		/// Name covers 29 to 228 and TradingName covers 229 to 428, 200 positions each. That is why
		/// the address block starts at 429 here rather than near 80 as in the EMP, FEI, INB and LVP
		/// layouts.
		/// </summary>
		[StringLayout(29, 228)]
		public string Name { get { return _Name; } set { _Name = value; } }
		
		[StringLayout(229, 428)]
		public string TradingName { get { return _TradingName; } set { _TradingName = value; } }
		
		[StringLayout(429, 466)]
		public string Address1 { get { return _Address1; } set { _Address1 = value; } }
		
		[StringLayout(467, 504)]
		public string Address2 { get { return _Address2; } set { _Address2 = value; } }
		
		[StringLayout(505, 531)]
		public string Locality { get { return _Locality; } set { _Locality = value; } }
		
		[StringLayout(532, 534)]
		public string State { get { return _State; } set { _State = value; } }
		
		[StringLayout(535, 538)]
		public string PostCode { get { return _PostCode; } set { _PostCode = value; } }
		
		[StringLayout(539, 558)]
		public string Country { get { return _Country; } set { _Country = value; } }
		
		[StringLayout(559, 596)]
		public string Contact { get { return _Contact; } set { _Contact = value; } }
		
		[StringLayout(597, 611)]
		public string Phone { get { return _Phone; } set { _Phone = value; } }
		
		[StringLayout(612, 626)]
		public string Fax { get { return _Fax; } set { _Fax = value; } }
		
		/// <summary>
		/// The contact fields end at 626, so Filler1 is a single position.
		/// </summary>
		[StringLayout(627, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		/// <summary>
		/// As in the other address-bearing layouts, validity rests only on RecLen and Address1
		/// being non-null and non-empty.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(Address1);
		}
		#endregion
	}
	#endregion
}
