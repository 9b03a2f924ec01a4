using System;
using System.Collections.Generic;
using _3S.CoDeSys.Core.Components;


namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Handler can decide whether a permission checker, a permission or a group setting shall be included in the exported item collection.
	/// It then receives a "processed" event at the respective places of the processing method.
	/// </summary>
	[ReleasedInterface]
	public interface IExportImportPermissionsCallback
	{
		/// <summary>
		/// Return whether the permission checker shall be processed.
		/// </summary>
		/// <param name="factoryGuid">Id of the permission checker factory</param>
		/// <param name="name">Name of the permission checker</param>
		/// <param name="checker">The permission checker</param>
		/// <returns>whether the permission checker shall be processed</returns>
		bool ShallProcessPermissionChecker(Guid factoryGuid, string name, IPermissionChecker checker);

		/// <summary>
		/// Return whether the permission shall be processed (as part of a permission checker)
		/// </summary>
		/// <param name="checkerFactoryGuid">The id of checker factory</param>
		/// <param name="checkerName">The name of the permission checker</param>
		/// <param name="checker">The permission checker</param>
		/// <param name="permission">The permission</param>
		/// <returns>whether the permission shall be processed</returns>
		bool ShallProcessPermission(Guid checkerFactoryGuid, string checkerName, IPermissionChecker checker, IPermission permission);

		/// <summary>
		/// Return whether the permission group shall be processed
		/// </summary>
		/// <param name="checkerFactoryGuid">The id of checker factory</param>
		/// <param name="checkerName">The name of the permission checker</param>
		/// <param name="checker">The permission checker</param>
		/// <param name="permission">The permission</param>
		/// <param name="groupName">The group name</param>
		/// <param name="state">the group permission state setting</param>
		/// <returns>whether the permission group shall be processed</returns>
		bool ShallProcessPermissionGroup(Guid checkerFactoryGuid, string checkerName, IPermissionChecker checker, IPermission permission, string groupName, PermissionState state);

		/// <summary>
		/// Notifies that the permission checker has been processed
		/// </summary>
		/// <param name="factoryGuid">Id of the permission checker factory</param>
		/// <param name="name">Name of the permission checker</param>
		/// <param name="checker">The permission checker</param>
		void ProcessedPermissionChecker(Guid factoryGuid, string name, IPermissionChecker checker);

		/// <summary>
		/// Notifies that the permission has been processed
		/// </summary>
		/// <param name="checkerFactoryGuid">The id of checker factory</param>
		/// <param name="checkerName">The name of the permission checker</param>
		/// <param name="checker">The permission checker</param>
		/// <param name="permission">The permission</param>
		void ProcessedPermission(Guid checkerFactoryGuid, string checkerName, IPermissionChecker checker, IPermission permission);

		/// <summary>
		/// Notifies that the permission group has been processed
		/// </summary>
		/// <param name="checkerFactoryGuid">The id of checker factory</param>
		/// <param name="checkerName">The name of the permission checker</param>
		/// <param name="checker">The permission checker</param>
		/// <param name="permission">The permission</param>
		/// <param name="groupName">The group name</param>
		/// <param name="state">the group permission state setting</param>
		void ProcessedPermissionGroup(Guid checkerFactoryGuid, string checkerName, IPermissionChecker checker, IPermission permission, string groupName, PermissionState state);

		/// <summary>
		/// Notifies that the export/import process of permissions has finished
		/// </summary>
		/// <param name="items">all items with permission state group settings to be exported / imported</param>
		void Finished(IEnumerable<IExportImportPermissionsItem> items);
	}

	/// <summary>
	/// An item with permission state group setting to be exported / imported
	/// </summary>
	[ReleasedInterface]
	public interface IExportImportPermissionsItem
	{
		/// <summary>The id of checker factory</summary>
		Guid CheckerFactoryGuid { get; }

		/// <summary>The name of the permission checker</summary>
		string CheckerName { get; }

		/// <summary>The permission checker</summary>
		IPermissionChecker Checker { get; }

		/// <summary>The permission</summary>
		IPermission Permission { get; }

		/// <summary>The group name</summary>
		string GroupName { get; }

		/// <summary>the group permission state setting</summary>
		PermissionState State { get; }
	}
}
