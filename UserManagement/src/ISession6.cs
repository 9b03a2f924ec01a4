using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Interface for user login. (extended).
	/// </summary>
	[ReleasedInterface]
	public interface ISession6 : ISession5
	{
		/// <summary>
		/// Enables / Disables the use of the new hash format for password hashing
		/// </summary>
		bool EnableNewHashFormat { get; set; }
	}
}
