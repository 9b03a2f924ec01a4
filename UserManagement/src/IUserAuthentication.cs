using System;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// Interfcae for authentification of users. 
    /// </summary>
    [ReleasedInterface]
    public interface IUserAuthentication
    {
        /// <summary>
        /// returns the hash of the password that is used to authenticate the user
        /// </summary>
        /// <param name="userId">user id of the password hash to be returned</param>
        /// <returns>the hash of the password of the user</returns>
        /// <exception cref="UserNotExistingException">UserNotExistingException will be raised, if the user does not exist in the IUserList</exception>
        string GetPasswordHash(Guid userId);

        /// <summary>
        /// Check whether the password is the users passwort to compensate password or user changes
        /// </summary>
        /// <param name="userId">Id of the user, whose password will be checked.</param>
        /// <param name="stPassword">Password, that will be checked as user password</param>
        /// <returns>"true if the specified password is the users password, otherwise false</returns>
        /// <exception cref="UserOrPasswordIsWrongException">UserOrPasswordIsWrongException will be raised, if the user or password is wrong.</exception>
        bool CheckPassword(Guid userId, string stPassword);

        /// <summary>
        /// Sets a passwort to a specified user
        /// </summary>
        /// <param name="userId">Id of the user, whose password will be changed.</param>
        /// <param name="stPassword">Password, that will set as user password</param>
        /// <exception cref="UserNotExistingException">UserNotExistingException will be raised, if the user does not exist in the IUserList</exception>
        void SetPassword(Guid userId, string stPassword);

        /// <summary>
        /// Notify about a change of the password or username for an existing user. 
        /// </summary>
        event UserEventHandler Changed;
    }

    /// <summary>
    /// Notify about a change of the password or username for an existing user. 
    /// </summary>
    [ReleasedInterface]
    public interface IUserAuthentication2 : IUserAuthentication
    {
        /// <summary>
        /// Notify about a change of the password or username for an existing user, 
        /// before they will be changed. 
        /// </summary>
        event UserCancelEventHandler Changing;
    }

    /// <summary>
    /// interface for authentification of users (extended)
    /// </summary>
    [ReleasedInterface]
    public interface IUserAuthentication3 : IUserAuthentication2
    {
        /// <summary>
        /// sets a passwort hash to a specified user
        /// </summary>
        /// <param name="userId">Id of the user, whose password will be changed.</param>
        /// <param name="passwordHash">Password hash, that will set as user password</param>
        /// <exception cref="UserNotExistingException">UserNotExistingException will be raised, if the user does not exist in the IUserList</exception>
        void SetPasswordHash(Guid userId, string passwordHash);
    }

    /// <summary>
    /// interface for authentification of users (extended)
    /// </summary>
    [ReleasedInterface]
    public interface IUserAuthentication4 : IUserAuthentication3
    {
        /// <summary>
        /// Check whether the password is the users password to compensate password or user changes. 
        /// A version of CheckPassword that allows to check old hashes!
        /// </summary>
        /// <param name="userId">Id of the user, whose password will be checked.</param>
        /// <param name="stPassword">Password, that will be checked as user password</param>
        /// <param name="oldHashType">whether for this user md5-hashes are still be in use</param>
        /// <returns>true if the specified password is the users password, otherwise false</returns>
        /// <exception cref="UserOrPasswordIsWrongException">UserOrPasswordIsWrongException will be raised, if the user or password is wrong.</exception>
        bool CheckPassword(Guid userId, string stPassword, out PasswordHashType oldHashType);

        /// <summary>
        /// Create a replacement hash if necessary, i.e. if the new hash format is enabled while old hashes are still in use.
        /// </summary>
        /// <param name="stPassword">Password, that will be checked as user password</param>
        /// <param name="oldHashType">whether for this user md5-hashes are still be in use</param>
        /// <returns>The new hash or null</returns>
        string CreateReplacementHashIfNecessary(string stPassword, PasswordHashType oldHashType);
    }
}
