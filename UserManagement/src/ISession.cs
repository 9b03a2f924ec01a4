using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// Interface for user login.
    /// </summary>
	[ReleasedInterface] 
	public interface ISession
	{
		/// <summary> Gets the id of the user that has Logged in for this session, Guid.Empty if there is no user logged in </summary>
		Guid LoggedOnUserId{ get;}

		/// <summary> Gets the date and time the user has logged in. DateTime.MinValue if there is no user logged in </summary>
		DateTime LoginTime { get;}

		/// <summary>
		/// Login a specified user.
		/// </summary>
		/// <param name="stUserName">Username.</param>
		/// <param name="stPassword">Userpassword.</param>
		/// <exception cref="UserAlreadyLoggedInException">UserAlreadyLoggedInException will be raised, if there is already another user logged in</exception>
		/// <exception cref="InvalidPasswordException">InvalidPassword will be raised, if the password of the user is invalid.</exception>
		/// <exception cref="UserNotActiveException">UserNotActiveException will be raised, if the specified user has been deactivated.</exception>
		/// <exception cref="UserNotExistingException">UserNotExistingException will be raised, if the specified user is not existing.</exception>
		void Login(string stUserName, string stPassword);

        /// <summary>
        /// Logout a user.
        /// </summary>
        /// <exception cref="InvalidOperationException">InvalidOperationException will be raised, if there is no user logged in.</exception>
		void Logout();

		/// <summary>
		/// Enable or disable maximal login trials.
		/// </summary>
		bool EnableMaxAuthenticationTrials { get; set; }

		/// <summary>
		/// Maximal retrials for authentification.
		/// </summary>
		int MaxAuthenticationTrials { get;set;}

		/// <summary>
		/// Enable or disable maximal time of inactivity
		/// </summary>
        bool EnableMaxTimeOfInactivity { get; set; }

		/// <summary>
		/// Maximal time of inactivity, while being logged-in without doing anything. 
		/// </summary>
        TimeSpan MaxTimeOfInactivity { get; set; }

		/// <summary>
		/// Gets the current time of inactivity
		/// </summary>
        TimeSpan CurrentTimeOfInactivity { get; }

		/// <summary>
		/// Fire a Event when a user has Logged In.
		/// </summary>
		event UserEventHandler LoggedIn;

		/// <summary>
		/// Fire a Event when a user has Logged Out.
		/// </summary>
		event UserEventHandler LoggedOut;
	}

    /// <summary>
    /// Interface for user login (extended).
    /// </summary>
	[ReleasedInterface] 
	public interface ISession2 : ISession
	{
		/// <summary>
		/// Gets the Password of the loggedOn User or String.Empty in cse the user has been loggedOff
		/// </summary>
		string LoggedOnPassword { get; }
	}

    /// <summary>
    /// Interface for user login (extended).
    /// </summary>
	[ReleasedInterface] 
	public interface ISession3 : ISession2
	{
		/// <summary>
		/// Make sure that login is given for all permissions of a group
		/// </summary>
		/// <param name="permissionChecker">The permission checker that is checked for a missing permission</param>
		/// <param name="permissionId">The id of the missing permission</param>
		/// <returns>if the login process was completed successfully</returns>
		bool LoginInteractively(IPermissionChecker permissionChecker, Guid permissionId);
	}

    /// <summary>
    /// Interface for user login (extended).
    /// </summary>
    [ReleasedInterface] 
	public interface ISession4 : ISession3
    {
        /// <summary>
        /// Promote a specified user. The original user will be restored, if the current thread's execution has ended.
        /// </summary>
        /// <param name="stUserName">Username.</param>
        void Promote(string stUserName);

        /// <summary>
        /// Demote a promotion (implemented by <see cref="Promote">Promote)</see>, without logging of, otherwise like <see cref="ISession.Logout">Logout</see>.
        /// </summary>
        void Demote();

        /// <summary> see <see cref="ISession.LoggedOnUserId">LoggedOnUserId</see>, except that it does not return the promoted user, but the original user </summary>
        Guid NonPromotedLoggedOnUserId { get; }
    }
}
