/*
 * Maps one fixed-width text record onto twenty string properties. Each property carries a
 * StringLayout start and end offset, and the StringLayoutUtility base uses those offsets to place
 * its value. Read as inclusive offsets, the ranges run end to end from 0 to 627 with no gaps or
 * overlaps, so the record spans 628 positions and Filler1 takes whatever follows Amendment. The
 * constructor selects the Trim input mode. IsValid then accepts the record only when RecLen and
 * Address1 both hold text.
 */
namespace VeldeNix {
	using TALDANEX.ParserUtils;

	#region Parser for PaymentSummaryEMP

	/// <summary>Summary description for PaymentSummaryEMP.</summary>
	public class PSAR_EMP: StringLayoutUtility {
		/// <summary>
		/// Choosing the trim mode here means every instance has it in place before any caller can
		/// populate the properties.
		/// </summary>
		public PSAR_EMP() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _TFN;
		private string _LastName;
		private string _FirstName;
		private string _OtherName;
		private string _Address1;
		private string _Address2;
		private string _Locality;
		private string _State;
		private string _PostCode;
		private string _Country;
		private string _BirthDate;
		private string _PaymentDate;
		private string _Tax;
		private string _Taxable;
		private string _TaxFree;
		private string _PaymentType;
		private string _Amendment;
		private string _Filler1;
		#endregion

		#region Methods & Properties

		#region Fields	

		/// <summary>
		/// The offsets read as inclusive: 0 to 2 gives a three-character RecLen, and the next field
		/// starts at 3.
		/// </summary>
		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 6)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		[StringLayout(7, 15)]
		public string TFN { get { return _TFN; } set { _TFN = value; } }
		
		[StringLayout(16, 45)]
		public string LastName { get { return _LastName; } set { _LastName = value; } }
		
		[StringLayout(46, 60)]
		public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
		
		[StringLayout(61, 75)]
		public string OtherName { get { return _OtherName; } set { _OtherName = value; } }
		
		[StringLayout(76, 113)]
		public string Address1 { get { return _Address1; } set { _Address1 = value; } }
		
		[StringLayout(114, 151)]
		public string Address2 { get { return _Address2; } set { _Address2 = value; } }
		
		[StringLayout(152, 178)]
		public string Locality { get { return _Locality; } set { _Locality = value; } }
		
		[StringLayout(179, 181)]
		public string State { get { return _State; } set { _State = value; } }
		
		[StringLayout(182, 185)]
		public string PostCode { get { return _PostCode; } set { _PostCode = value; } }
		
		[StringLayout(186, 205)]
		public string Country { get { return _Country; } set { _Country = value; } }
		
		/// <summary>
		/// BirthDate, PaymentDate and the three amounts after them are eight positions each, for
		/// example BirthDate at 206 to 213.
		/// </summary>
		[StringLayout(206, 213)]
		public string BirthDate { get { return _BirthDate; } set { _BirthDate = value; } }
		
		[StringLayout(214, 221)]
		public string PaymentDate { get { return _PaymentDate; } set { _PaymentDate = value; } }
		
		[StringLayout(222, 229)]
		public string Tax { get { return _Tax; } set { _Tax = value; } }
		
		[StringLayout(230, 237)]
		public string Taxable { get { return _Taxable; } set { _Taxable = value; } }
		
		[StringLayout(238, 245)]
		public string TaxFree { get { return _TaxFree; } set { _TaxFree = value; } }
		
		/// <summary>
		/// A single position, 246 to 246, so PaymentType holds at most one character.
		/// </summary>
		[StringLayout(246, 246)]
		public string PaymentType { get { return _PaymentType; } set { _PaymentType = value; } }
		
		[StringLayout(247, 247)]
		public string Amendment { get { return _Amendment; } set { _Amendment = value; } }
		
		[StringLayout(248, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		/// <summary>
		/// Unset properties stay null, so an instance that was never filled fails here.
		/// string.IsNullOrEmpty counts spaces as text, so a blank Address1 only fails once the trim
		/// mode has reduced it to an empty string.
		/// </summary>
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(Address1);
		}
		#endregion
	}
	#endregion
}
