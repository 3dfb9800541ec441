namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Enumeration for WeightClass
	/// </summary>
	public enum WeightClass 
	{
		/// <summary>
		/// Values group by system: 120 to 142 are OIML R111 classes, 220 to 236 are ASTM, Own is
		/// 999. TestWeightEntity stores the class as an int, so existing values must stay
		/// unchanged.
		/// </summary>
		None = 0, 

		/// <summary>
		/// OIML R111
		/// </summary>
		E1 = 120, 

		/// <summary>
		/// OIML R111
		/// </summary>
		E2 = 121, 

		/// <summary>
		/// OIML R111
		/// </summary>
		F1 = 130, 

		/// <summary>
		/// OIML R111
		/// </summary>
		F2 = 131, 

		/// <summary>
		/// OIML R111
		/// </summary>
		M1 = 140, 

		/// <summary>
		/// OIML R111
		/// </summary>
		M2 = 141,

		/// <summary>
		/// OIML R111
		/// </summary>
		M3 = 142, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM000 = 220, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM00 = 221,

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM0 = 222,

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM1 = 230,

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM2 = 231, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM3 = 232, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM4 = 233, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM5 = 234, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM6 = 235, 

		/// <summary>
		/// ASTM 
		/// </summary>
		ASTM7 = 236, 

		Own = 999,

		// Names callers use: no class known for a weight from an MT-SICS command or the web
		// service. (No alias of Own: the test weight service lists all values but None, and its
		// translation map takes each value once.)
		Unknown = None,
		MtSics = None,
		Undefined = None,
	}
}
