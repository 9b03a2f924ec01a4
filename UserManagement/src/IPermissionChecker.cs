using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// Interface for accessing permissions.
    /// </summary>
    [ReleasedInterface]
	public interface IPermissionChecker
	{
        /// <summary>
        /// Get a dedicated permission of the permission checker
        /// </summary>
        /// <param name="permissionId">GUID of the permission</param>
        /// <returns>permission or null if not found</returns>
		IPermission GetPermission(Guid permissionId);

        /// <summary>
        /// Get all permissions of the permission checker.
        /// </summary>
        /// <returns>An array of permission objects</returns>
		IPermission[] GetAllPermissions();

        /// <summary>
        /// Get the state of the permission for the specified group
        /// </summary>
        /// <param name="groupId">Id of group</param>
        /// <param name="permissionId">id of the permission</param>
        /// <param name="bResolveDefault">if false, the (possibly empty) group setting will not be resolved from another group. Therefore, <see cref="IPermissionRestriction.DeniedPerDefault">DeniedPerDefault</see> will not be accounted for.</param>
        /// <returns>The state of the permission of the specified group.</returns>
		PermissionState GetPermissionState(Guid groupId, Guid permissionId, bool bResolveDefault);

		/// <summary>
		/// Sets the state of the permission of a specified group.
		/// </summary>
		/// <param name="groupId">Id of group</param>
		/// <param name="permissionId">Id of permission</param>
		/// <param name="permissionState">The state of the permission of the specified group</param>
		/// <exception cref="UserOrGroupNotExistingException">UserOrGroupNotExistingException will be raised, if the user or group does not exist in the IUserList or IGroupList</exception>
		void SetPermissionState(Guid groupId, Guid permissionId, PermissionState permissionState);

		/// <summary>
		/// Sets the state of the permissions of specified groups.
		/// </summary>
		/// <param name="groupIds">Ids of groups</param>
		/// <param name="permissionIds">Ids of permissions</param>
		/// <param name="permissionState">The state of the permission</param>
		/// <exception cref="UserOrGroupNotExistingException">UserOrGroupNotExistingException will be raised, if the user or group does not exist in the IUserList or IGroupList</exception>
		void SetPermissionState(Guid[] groupIds, Guid[] permissionIds, PermissionState permissionState);
	}

    /// <summary>
    /// interface for accessing permissions (extended)
    /// </summary>
	[ReleasedInterface]
	public interface IPermissionChecker2 : IPermissionChecker
	{
		/// <summary>
		/// Copy all group permission setting from one group to another
		/// </summary>
		/// <param name="fromGroupId">the id of the source group</param>
		/// <param name="toGroupId">the id of the target group</param>
		void CopyAllPermissions(Guid fromGroupId, Guid toGroupId);
	}

    /// <summary>
    /// interface for accessing permissions (extended) used within the import/export process
    /// </summary>
	[ReleasedInterface]
	public interface IPermissionChecker3 : IPermissionChecker2
	{
        /// <summary>
        /// create a permission state setting object without knowing the underlying type
        /// </summary>
        /// <param name="groupId">the id of the group</param>
        /// <param name="permissionId">the id of the permission</param>
        /// <param name="permissionState">the state of the permission</param>
        /// <returns>the new permission state setting</returns>
		IPermissionStateSetting CreatePermissionStateSetting(Guid groupId, Guid permissionId, PermissionState permissionState);

		/// <summary>
		/// Sets the state of the permission of a specified group.
		/// </summary>
		/// <param name="permissionStateSettings">permission state settings</param>
		/// <exception cref="UserOrGroupNotExistingException">UserOrGroupNotExistingException will be raised, if the user or group does not exist in the IUserList or IGroupList</exception>
		void SetPermissionStates(IPermissionStateSetting[] permissionStateSettings);
	}
}
