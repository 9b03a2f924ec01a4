namespace BravoVex.Helper
{
	/// <summary>
	/// The specified direction of the lines
	/// </summary>
	enum VisuLineDirection : byte
	{
		/// <summary>
		/// A vertical line
		/// </summary>
        Vertical = 0,
		/// <summary>
		/// A horizontal Line
		/// </summary>
        Horizontal = 1,
		/// <summary>
		/// A flexible Line.
		/// A flexible line is understood as an object with more than two points.
		/// </summary>
        Polyline = 2
	}
}
