/*
 * Lays out a 628-position fixed-width record as thirty-four string properties with StringLayout
 * offsets that, read inclusively, run contiguously from 0 to 627. A one-character Type at position
 * 7 shifts TFN and everything after it by one position compared with the FEI layout, so TFN spans
 * 8 to 16. After the dates comes a long run of eight-position amount fields. Amendment sits at 311
 * between FBT and Super, and LumpAType sits at 320 after Super. The StringLayoutUtility base
 * populates the properties, and IsValid needs RecLen and Address1.
 */
namespace VeldeNix {
	using System;
	using TALDANEX.ParserUtils;

	#region Parser for PaymentSummaryINB

	/// <summary>Summary description for PaymentSummaryINB.</summary>
	public class PSAR_INB: StringLayoutUtility {
		/// <summary>
		/// Nothing else in this class changes TrimInput, so the constructor's choice stands for the
		/// instance unless a caller sets it.
		/// </summary>
		public PSAR_INB() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _Type;
		private string _TFN;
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
		private string _Allowances;
		private string _LumpA;
		private string _LumpB;
		private string _LumpD;
		private string _LumpE;
		private string _CDEP;
		private string _Zero;
		private string _FBT;
		private string _Amendment;
		private string _Super;
		private string _LumpAType;
		private string _Giving;
		private string _Union;
		private string _ExemptForeign;
		private string _Annuity;
		private string _Filler1;
		#endregion

		#region Methods & Properties

		#region Fields	

		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 6)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		/// <summary>
		/// Every later offset is a literal number, so widening this one-position field means
		/// renumbering all the ones after it to keep the record contiguous.
		/// </summary>
		[StringLayout(7, 7)]
		public string Type { get { return _Type; } set { _Type = value; } }
		
		[StringLayout(8, 16)]
		public string TFN { get { return _TFN; } set { _TFN = value; } }
		
		[StringLayout(17, 24)]
		public string BirthDate { get { return _BirthDate; } set { _BirthDate = value; } }
		
		[StringLayout(25, 54)]
		public string LastName { get { return _LastName; } set { _LastName = value; } }
		
		[StringLayout(55, 69)]
		public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
		
		[StringLayout(70, 84)]
		public string OtherName { get { return _OtherName; } set { _OtherName = value; } }
		
		[StringLayout(85, 122)]
		public string Address1 { get { return _Address1; } set { _Address1 = value; } }
		
		[StringLayout(123, 160)]
		public string Address2 { get { return _Address2; } set { _Address2 = value; } }
		
		[StringLayout(161, 187)]
		public string Locality { get { return _Locality; } set { _Locality = value; } }
		
		[StringLayout(188, 190)]
		public string State { get { return _State; } set { _State = value; } }
		
		[StringLayout(191, 194)]
		public string PostCode { get { return _PostCode; } set { _PostCode = value; } }
		
		[StringLayout(195, 214)]
		public string Country { get { return _Country; } set { _Country = value; } }
		
		[StringLayout(215, 222)]
		public string StartDate { get { return _StartDate; } set { _StartDate = value; } }
		
		[StringLayout(223, 230)]
		public string EndDate { get { return _EndDate; } set { _EndDate = value; } }
		
		[StringLayout(231, 238)]
		public string Tax { get { return _Tax; } set { _Tax = value; } }
		
		/// <summary>
		/// Tax and Gross, like every amount in this layout, take eight positions each: 231 to 238
		/// and 239 to 246.
		/// </summary>
		[StringLayout(239, 246)]
		public string Gross { get { return _Gross; } set { _Gross = value; } }
		
		[StringLayout(247, 254)]
		public string Allowances { get { return _Allowances; } set { _Allowances = value; } }
		
		[StringLayout(255, 262)]
		public string LumpA { get { return _LumpA; } set { _LumpA = value; } }
		
		[StringLayout(263, 270)]
		public string LumpB { get { return _LumpB; } set { _LumpB = value; } }
		
		[StringLayout(271, 278)]
		public string LumpD { get { return _LumpD; } set { _LumpD = value; } }
		
		[StringLayout(279, 286)]
		public string LumpE { get { return _LumpE; } set { _LumpE = value; } }
		
		[StringLayout(287, 294)]
		public string CDEP { get { return _CDEP; } set { _CDEP = value; } }
		
		[StringLayout(295, 302)]
		public string Zero { get { return _Zero; } set { _Zero = value; } }
		
		[StringLayout(303, 310)]
		public string FBT { get { return _FBT; } set { _FBT = value; } }
		
		/// <summary>
		/// Amendment is one position at 311 and falls between FBT and Super in the record, matching
		/// the property order in the class.
		/// </summary>
		[StringLayout(311, 311)]
		public string Amendment { get { return _Amendment; } set { _Amendment = value; } }
		
		[StringLayout(312, 319)]
		public string Super { get { return _Super; } set { _Super = value; } }
		
		[StringLayout(320, 320)]
		public string LumpAType { get { return _LumpAType; } set { _LumpAType = value; } }
		
		[StringLayout(321, 328)]
		public string Giving { get { return _Giving; } set { _Giving = value; } }
		
		[StringLayout(329, 336)]
		public string Union { get { return _Union; } set { _Union = value; } }
		
		[StringLayout(337, 344)]
		public string ExemptForeign { get { return _ExemptForeign; } set { _ExemptForeign = value; } }
		
		[StringLayout(345, 352)]
		public string Annuity { get { return _Annuity; } set { _Annuity = value; } }
		
		/// <summary>
		/// Everything from 353 to 627, which is 275 positions, falls into Filler1.
		/// </summary>
		[StringLayout(353, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		/// <summary>
		/// Both checks must pass. IsNullOrEmpty does not treat spaces as empty, so a blank Address1
		/// range only fails if trimming has reduced it to an empty string.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(Address1);
		}
		#endregion
	}
	#endregion
}
