using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// interface for accessing permissions (marker interface for different types of permissions)
    /// </summary>
	[ReleasedInterface]
	public interface IPermission
	{
		/// <summary> Gets a ID that allways represents a dedicated permission </summary>
		Guid Id { get; }
		/// <summary> Gets the name of a permission because an action is allways applicable to a target. </summary>
		string TargetName { get; }
		/// <summary> Gets the name of a permission </summary>
		string ActionName { get; }
		/// <summary> Gets a value indicating whether this permission is editable  </summary>
		bool Editable { get; }
	}

    /// <summary>
    /// interface for accessing permissions (extended), to support "Export permissions" with short target names
    /// </summary>
	[ReleasedInterface]
	public interface IPermission2 : IPermission
	{
		/// <summary>
		/// Gets the shortened name of a permission because an action is allways applicable to a target.
		/// </summary>
		string ShortTargetName { get; }
	}
	
    /// <summary>
    /// interface for accessing permissions (extended) for the export
    /// </summary>
	[ReleasedInterface]
	public interface IPermission3 : IPermission2
	{
		/// <summary>
		/// optional export key that will be used for the export; if not specified, the id will be used
		/// should not be changed after the first access
		/// </summary>
		string ExportKey { get; }
	}
}
