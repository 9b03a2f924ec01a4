using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Delegate for Changing, Removing and Adding events.
	/// </summary>
	[ReleasedDelegate]
	public delegate void GroupCancelEventHandler(object sender, GroupCancelEventArgs e);

    /// <summary>
    /// Interface for accessing the groups in a user management pool (extended).
    /// </summary>
	[ReleasedInterface]
	public interface IGroupList2 : IGroupList
	{
        /// <summary>
        /// Is raised whenever a new group will be added.
        /// </summary>
		event GroupCancelEventHandler Adding;

        /// <summary>
        /// Is raised whenever a group will be removed.
        /// </summary>
		event GroupCancelEventHandler Removing;

        /// <summary>
        /// Is raised whenever a group will be changed.
        /// </summary>
		event GroupCancelEventHandler Changing;
	}
}
