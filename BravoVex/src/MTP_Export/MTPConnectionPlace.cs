namespace BravoVex.MTP_Export
{
	/// <summary>
	/// The place where the connection is drawn (inside the rectangle or outside).
	/// The place is the connecting hotspot to another connection.
	/// </summary>
	enum MTPConnectionPlace : byte
	{
		/// <summary>
		/// The Intersect values come first (0 to 4) and the outer sides follow (5 to 8); code that
		/// tests ranges depends on this order.
		/// </summary>
		IntersectLeft = 0,
		IntersectRight = 1,
		IntersectTop = 2,
		IntersectBottom = 3,
		IntersectCross = 4,
		Left = 5,
		Right = 6,
		Top = 7,
		Bottom = 8,
		/// <summary>The ends and sides of a connected line, and a port or connection point B of one.</summary>
		Start = 9,
		End = 10,
		eSideA = 11,
		eSideB = 12,
		Port = 13,
		B = 14
	}
}
