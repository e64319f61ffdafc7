/*
 * Describes a fixed-width record as five string properties whose StringLayout offsets, read
 * inclusively, run from 0 to 627. They hold RecLen, an eight-position Id, an 80-position
 * SoftwareVersion (11 to 90), a one-position ECITested flag and a 536-position Filler1. The
 * constructor selects Trim input, and IsValid requires RecLen and SoftwareVersion rather than an
 * address.
 */
namespace VeldeNix {
	using TALDANEX.ParserUtils;

	#region Parser for Software

	/// <summary>Summary description for Software.</summary>
	public class PSAR_Software: StringLayoutUtility {
		public PSAR_Software() {
			this.TrimInput = StringLayoutUtility.TrimInputMode.Trim;
		}

		#region Fields	

		private string _RecLen;
		private string _Id;
		private string _SoftwareVersion;
		private string _ECITested;
		private string _Filler1;
		#endregion

		#region Methods & Properties

		#region Fields	

		[StringLayout(0, 2)]
		public string RecLen { get { return _RecLen; } set { _RecLen = value; } }
		
		[StringLayout(3, 10)]
		public string Id { get { return _Id; } set { _Id = value; } }
		
		[StringLayout(11, 90)]
		public string SoftwareVersion { get { return _SoftwareVersion; } set { _SoftwareVersion = value; } }
		
		[StringLayout(91, 91)]
		public string ECITested { get { return _ECITested; } set { _ECITested = value; } }
		
		[StringLayout(92, 627)]
		public string Filler1 { get { return _Filler1; } set { _Filler1 = value; } }
		
		#endregion
		
		public override bool IsValid() {
			return !string.IsNullOrEmpty(RecLen) &&
				!string.IsNullOrEmpty(SoftwareVersion);
		}
		#endregion
	}
	#endregion
}
