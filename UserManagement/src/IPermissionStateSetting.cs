using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// interface for permission state settings used as input variables for IPermissionChecker methods
    /// </summary>
	[ReleasedInterface]
	public interface IPermissionStateSetting
	{
		/// <summary> the id of the group </summary>
		Guid GroupId { get; set;}

        /// <summary> the id of the permission </summary>
		Guid PermissionId { get; set;}

		/// <summary> the state of the permission </summary>
		PermissionState PermissionState { get; set;}
	}
}
