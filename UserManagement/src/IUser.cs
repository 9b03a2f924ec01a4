using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// interface for accessing users
    /// </summary>
    [ReleasedInterface]
	public interface IUser
	{
		/// <summary> 
		/// Gets a unique id of the user. The id will not change over the time.
		/// </summary>
		Guid Id { get; }

		/// <summary> 
		/// Gets a unique user name. Also allowed to change. Distinguishes between upper and lower case.
		/// </summary>
		string Name { get; }

		/// <summary> 
		/// Gets or sets the full (real) name of the user.
		/// </summary>
		string FullName { get; set; }
		
		/// <summary> 
		/// Gets or sets a more detailed description of the user.
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// Gets or sets the bool value, that indicates, if the user is activated or not.
		/// </summary>
		bool Active { get; set; }
    }

    /// <summary>
    /// interface for accessing users (extended)
    /// </summary>
    [ReleasedInterface]
    public interface IUser2 : IUser
    {
        /// <summary> 
        /// Set all modifiable properties - required if several modifications should be done within one undo operation
        /// </summary>
        void BulkChangeProperties(string FullName, string Description, bool Active);
    }
}
