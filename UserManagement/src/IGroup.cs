using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// interface for accessing groups
	/// </summary>
	[ReleasedInterface]
	public interface IGroup
	{
		/// <summary>
		/// get the group id
		/// </summary>
		Guid Id { get; }

		/// <summary>
		/// Get the name of group.
		/// </summary>
		string Name { get;} 

		/// <summary>
		/// Get or set the description of group.
		/// </summary>
		string Description { get; set; } 

		/// <summary>
		/// Adds a new member to the group.
		/// </summary>
		/// <param name="userOrGroupId">Id of the user or group, that will be member of the group.</param>
		/// <exception cref="UserAlreadyExistingException">UserAlreadyExistingException will be raised, if user is already member of the group</exception>
		/// <exception cref="UserOrGroupNotExistingException">UserOrGroupNotExistingException will be raised, if the user or group does not exist in the IUserList or IGroupList</exception>
		/// <exception cref="GroupCycleException">GroupCycleException will be raised, if group is a member</exception>
		/// <exception cref="CannotRemoveMemberFromEveryoneGroupException">CannotRemoveMemberFromEveryoneGroupException will be raised, if the everyone group will be modified</exception>
		void AddMember(Guid userOrGroupId);

		/// <summary>
		/// Removes a new member from the group.
		/// </summary>
		/// <param name="userOrGroupId">Id of the user or group, that will be removed as member of the group.</param>
		/// <exception cref="UserNotExistingException">UserNotExistingException will be raised, if the user does not exist in the IUserList or IGroupList</exception>
		/// <exception cref="UserOrGroupIsNotMemberOfGroupException">UserOrGroupIsNotMemberOfGroupException will be raised, if user is not a member of the group</exception>
		/// <exception cref="CannotRemoveMemberFromEveryoneGroupException">CannotRemoveMemberFromEveryoneGroupException will be raised, if the everyone group will be modified</exception>
		/// <exception cref="CannotRemoveLastMemberFromOwnerGroupException">CannotRemoveLastMemberFromOwnerGroupException will be raised, if the last member of the owner group will be removed</exception>
		void RemoveMember(Guid userOrGroupId);

		/// <summary>
		/// Check whether a user or group is a direct member of the group. If the group is recursive the users will be search.
		/// </summary>
		/// <param name="userOrGroupId">Id of user or group, that will be checked, whether it is a member of the group</param>
		/// <returns>true, if the user or group is a member, else false</returns>
		bool IsMember(Guid userOrGroupId);

		/// <summary>
		/// Gets all member users of all groups, that are members of this group
		/// </summary>
		/// <param name="bRecurse">true, if all users shall be determined from all recursive groups, that are members; otherwise false</param>
		/// <returns>An array with all unique users being a member of this group</returns>
		IUser[] GetAllUserMembers(bool bRecurse);

		/// <summary>
		/// Gets all member group of members with all of the member member groups
		/// </summary>
		/// <returns>An array with all unique groups being a member of this group.</returns>
		IGroup[] GetAllGroupMembers();

		/// <summary>return whether this is the 'everyone' group</summary>
		bool IsEveryoneGroup { get;}

		/// <summary>return whether this is the 'owner' group</summary>
		bool IsOwnerGroup { get;}
	}
}
