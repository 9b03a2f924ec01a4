using System;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;


namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Interface for mapping between arbitrary objects identified by object guid and kind and permissions
	/// </summary>
	[ReleasedInterface]
	public interface IObjectPermissionChecker
	{
		/// <summary>
		/// Returns the id of the associated permission
		/// </summary>
        /// <param name="nProjectHandle">The project handle</param>
		/// <param name="objectGuid">Guid of the object</param>
		/// <param name="permissionKind">Kind of the object permission</param>
		/// <returns>the id of the associated permission</returns>
		Guid GetPermissionId(int nProjectHandle, Guid objectGuid, ObjectPermissionKind permissionKind);

		/// <summary>
		/// Returns the associated object via the permission id
		/// </summary>
        /// <param name="nProjectHandle">The project handle</param>
		/// <param name="permissionId">Id of the permission</param>
		/// <param name="permissionKind">a reference parameter that will be filled with the object permission kind</param>
		/// <returns>the object's guid</returns>
		Guid GetObjectGuid(int nProjectHandle, Guid permissionId, out ObjectPermissionKind permissionKind);
	}
}
