/*
 * Describes a 628-position fixed-width record as twenty-seven string properties whose StringLayout
 * offsets, read inclusively, follow one another from 0 to 627 without gaps. Unlike the EMP layout,
 * BirthDate sits right after TFN at 16 to 23, which pushes the name and address block eight
 * positions later. The amount area adds ForeignTax, Gross, lump sums, FBT and Super, with the
 * one-character GrossType, LumpAType and Amendment flags between them. The StringLayoutUtility
 * base fills the properties from these offsets, and IsValid requires RecLen and Address1.
 */
namespace VeldeNix {
	using TALDANEX.ParserUtils;

	#region Parser for PaymentSummaryFEI

	/// <summary>Summary description for PaymentSummaryFEI.</summary>
	public class PSAR_FEI: StringLayoutUtility {
		/// <summary>
		/// The trim mode is fixed for each instance at construction, before any use of the layout.
		/// </summary>
		public PSAR_FEI() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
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
		private string _ForeignTax;
		private string _Gross;
		private string _GrossType;
		private string _LumpA;
		private string _LumpD;
		private string _LumpE;
		private string _LumpAType;
		private string _FBT;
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
		
		[StringLayout(7, 15)]
		public string TFN { get { return _TFN; } set { _TFN = value; } }
		
		/// <summary>
		/// Eight positions, 16 through 23; StartDate and EndDate later in this layout have the same
		/// width.
		/// </summary>
		[StringLayout(16, 23)]
		public string BirthDate { get { return _BirthDate; } set { _BirthDate = value; } }
		
		[StringLayout(24, 53)]
		public string LastName { get { return _LastName; } set { _LastName = value; } }
		
		[StringLayout(54, 68)]
		public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
		
		[StringLayout(69, 83)]
		public string OtherName { get { return _OtherName; } set { _OtherName = value; } }
		
		[StringLayout(84, 121)]
		public string Address1 { get { return _Address1; } set { _Address1 = value; } }
		
		[StringLayout(122, 159)]
		public string Address2 { get { return _Address2; } set { _Address2 = value; } }
		
		[StringLayout(160, 186)]
		public string Locality { get { return _Locality; } set { _Locality = value; } }
		
		[StringLayout(187, 189)]
		public string State { get { return _State; } set { _State = value; } }
		
		[StringLayout(190, 193)]
		public string PostCode { get { return _PostCode; } set { _PostCode = value; } }
		
		[StringLayout(194, 213)]
		public string Country { get { return _Country; } set { _Country = value; } }
		
		[StringLayout(214, 221)]
		public string StartDate { get { return _StartDate; } set { _StartDate = value; } }
		
		[StringLayout(222, 229)]
		public string EndDate { get { return _EndDate; } set { _EndDate = value; } }
		
		/// <summary>
		/// Each amount field here is eight positions wide, for example Tax at 230 to 237. The run
		/// is broken only by the one-position GrossType at 254 and LumpAType at 279.
		/// </summary>
		[StringLayout(230, 237)]
		public string Tax { get { return _Tax; } set { _Tax = value; } }
		
		[StringLayout(238, 245)]
		public string ForeignTax { get { return _ForeignTax; } set { _ForeignTax = value; } }
		
		[StringLayout(246, 253)]
		public string Gross { get { return _Gross; } set { _Gross = value; } }
		
		[StringLayout(254, 254)]
		public string GrossType { get { return _GrossType; } set { _GrossType = value; } }
		
		[StringLayout(255, 262)]
		public string LumpA { get { return _LumpA; } set { _LumpA = value; } }
		
		[StringLayout(263, 270)]
		public string LumpD { get { return _LumpD; } set { _LumpD = value; } }
		
		[StringLayout(271, 278)]
		public string LumpE { get { return _LumpE; } set { _LumpE = value; } }
		
		[StringLayout(279, 279)]
		public string LumpAType { get { return _LumpAType; } set { _LumpAType = value; } }
		
		[StringLayout(280, 287)]
		public string FBT { get { return _FBT; } set { _FBT = value; } }
		
		[StringLayout(288, 295)]
		public string Super { get { return _Super; } set { _Super = value; } }
		
		[StringLayout(296, 296)]
		public string Amendment { get { return _Amendment; } set { _Amendment = value; } }
		
		/// <summary>
		/// Filler1 absorbs the tail from 297 to 627, which is 331 positions, so this record ends at
		/// the same offset as the other layouts here.
		/// </summary>
		[StringLayout(297, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		/// <summary>
		/// True only when both RecLen and Address1 are non-null and non-empty; a fresh instance
		/// with nothing assigned returns false.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(Address1);
		}
		#endregion
	}
	#endregion
}
