namespace BravoVex.Helper
{
	/// <summary>
	/// The type of the connection rendered
	/// </summary>
	enum VisuConnectionType : byte
	{  
		/// <summary>
		/// A Conduction line is displayed with a specific standard
		/// </summary>
		Conduction = 0,
		/// <summary>
		/// A Measurement line is displayed with a specific standard
		/// </summary>
		Measurement = 1,
		/// <summary>
		/// A Logical line is displayed with a specific standard
		/// </summary>
		Logical = 2,
	}
}
