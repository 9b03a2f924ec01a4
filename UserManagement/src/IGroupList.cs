using System;
using System.Collections;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Delegate for GroupChanged, GroupRemoved and GroupAdded events.
	/// </summary>
	[ReleasedDelegate]
	public delegate void GroupEventHandler(object sender, GroupEventArgs e);

    /// <summary>
    /// Interface for accessing the groups in a user management pool.
    /// </summary>
	[ReleasedInterface]
	public interface IGroupList : IEnumerable
	{
		/// <summary>
		/// Creates a new group and add it to the list.
		/// </summary>
		/// <param name="stName">Name of the group.</param>
		/// <returns>A group instance</returns>
		/// <exception cref="GroupAlreadyExistingException">GroupAlreadyExistingException will be raised, if group already exist in the IGroupList</exception>
		IGroup Create(string stName);

		/// <summary>
		/// Gets a group with a specific id out of the user management pool.
		/// </summary>
		IGroup this[Guid id] { get; }

		/// <summary>
		/// Find a group object by his unique name
		/// </summary>
		IGroup this[string stName] { get; }

		/// <summary>
		/// remove an existing group in the group list
		/// </summary>
		/// <param name="id">Id of the group that gets removed</param>
		/// <exception cref="GroupNotExistingException">GroupNotExistingException will be raised, when the group with the specified Id does not exists</exception>
		/// <exception cref="CannotRemoveEveryoneGroupException">CannotRemoveEveryoneGroupException will be raised, if the everyone group will be removed</exception>
		/// <exception cref="CannotRemoveOwnerGroupException">CannotRemoveOwnerGroupException will be raised, if the owner group will be removed</exception>
		void Remove(Guid id);

		/// <summary>
		/// Renames a group.
		/// </summary>
		/// <param name="id">Id of group that gets renamed</param>
		/// <param name="stNewName">New name of group</param>
		/// <exception cref="GroupNotExistingException">GroupNotExistingException will be raised, if the group does not exist in the IGroupList.</exception>
		void Rename(Guid id, string stNewName);

		/// <summary>
		/// Gets all groups in the group list
		/// </summary>
		/// <returns>A array of all groups.</returns>
		IGroup[] GetAll();

		/// <summary>
		/// see <see cref="IGroupList2.Adding"/> for behavioral difference
		/// </summary>
		event GroupEventHandler Added;

		/// <summary>
		/// see <see cref="IGroupList2.Removing"/> for behavioral difference
		/// </summary>
		event GroupEventHandler Removed;

		/// <summary>
		/// see <see cref="IGroupList2.Changing"/> for behavioral difference
		/// </summary>
		event GroupEventHandler Changed;
	}
}
