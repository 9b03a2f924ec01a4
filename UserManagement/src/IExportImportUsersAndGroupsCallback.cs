using System.Collections.Generic;
using _3S.CoDeSys.Core.Components;


namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Handler can decide whether a user, a group or a membership of a user in a group 
	/// shall be included in the exported user and group collections.
	/// It then receives a "processed" event at the respective places of the processing method.
	/// </summary>
	[ReleasedInterface]
	public interface IExportImportUsersAndGroupsCallback
	{
		/// <summary>
		/// Return whether the <see cref="IUser">user</see> shall be processed for the User export
		/// </summary>
		/// <param name="user">The user</param>
		/// <returns>whether the user shall be processed</returns>
		bool ShallProcessUser(IUser user);

		/// <summary>
		/// Return whether the <see cref="IGroup">group</see> shall be processed for the Group export
		/// </summary>
		/// <param name="group">The group</param>
		/// <returns>whether the group shall be processed</returns>
		bool ShallProcessGroup(IGroup group);

		/// <summary>
		/// Return whether the <see cref="IUser">user</see> membership shall be processed for the Group export
		/// </summary>
		/// <param name="group">The group</param>
		/// <param name="userMember">The user member</param>
		/// <returns>whether the membership shall be processed</returns>
		bool ShallProcessMembership(IGroup group, IUser userMember);

		/// <summary>
		/// Return whether the <see cref="IGroup">group</see> membership shall be processed for the Group export
		/// </summary>
		/// <param name="group">The group</param>
		/// <param name="groupMember">The group member</param>
		/// <returns>whether the membership shall be processed</returns>
		bool ShallProcessMembership(IGroup group, IGroup groupMember);

		/// <summary>
		/// Notifies that the <see cref="IUser">user</see> has been processed for the User export
		/// </summary>
		/// <param name="user">The user</param>
		void ProcessedUser(IUser user);

		/// <summary>
		/// Notifies that the <see cref="IGroup">group</see> has been processed for the Group export
		/// </summary>
		/// <param name="group">The group</param>
		void ProcessedGroup(IGroup group);

		/// <summary>
		/// Notifies that the <see cref="IUser">user</see> membership has been processed for the Group export
		/// </summary>
		/// <param name="group">The group</param>
		/// <param name="userMember">The user member</param>
		void ProcessedMembership(IGroup group, IUser userMember);

		/// <summary>
		/// Notifies that the <see cref="IGroup">group</see> membership has been processed for the Group export
		/// </summary>
		/// <param name="group">The group</param>
		/// <param name="groupMember">The group member</param>
		void ProcessedMembership(IGroup group, IGroup groupMember);

		/// <summary>
		/// Notifies that the export/import process of users and groups has finished
		/// </summary>
		/// <param name="users">all users to be exported / imported</param>
		/// <param name="groups">all groups to be exported / imported</param>
		/// <param name="memberships">the number of memberships to be exported / imported</param>
		void Finished(IEnumerable<IUser> users, IEnumerable<IGroup> groups, int memberships);
	}
}
