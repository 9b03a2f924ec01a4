using System;
using System.Collections.Generic;
using _3S.CoDeSys.Core.Components;


namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// interface to be implemented by a permission checker to export parent/child relations between permissions
	/// </summary>
	[ReleasedInterface]
	public interface IProvidesHierarchicalPermissionInformation
	{
		/// <summary>
		/// returns the parent permission for a permission or null if the permission is related to the checker factory guid
		/// </summary>
        /// <param name="projectHandle">The project handle the permission checker is provided for</param>
        /// <param name="permissionId">a child permission id</param>
		/// <returns>the parent permission or null if none exist</returns>
		IPermission GetParentPermissionId(int projectHandle, Guid permissionId);

		/// <summary>
		/// returns child permissions for a permission
		/// </summary>
        /// <param name="projectHandle">The project handle the permission checker is provided for</param>
        /// <param name="permissionId">a parent permission id</param>
		/// <returns>the array of child permissions or an empty list if none exist</returns>
		IEnumerable<IPermission> GetChildPermissionIds(int projectHandle, Guid permissionId);
	}
}
