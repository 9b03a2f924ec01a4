using System.Collections.Generic;
using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// interface of a password manager
	/// </summary>
	[ReleasedInterface]
	public interface IPasswordManager
	{
		/// <summary> get all subjects, for which a password is avalable </summary>
		IEnumerable<string> GetSubjects();

		/// <summary> check, whether the specified subject could be found </summary>
		bool ExistsSubject(string subject);

		/// <summary>
		/// get all users, for which a password is avalable
		/// </summary>
		/// <param name="subject">the subject for which passwords should be retrieved</param>
		IEnumerable<string> GetUsers(string subject);

		/// <summary> check, whether the specified username could be found within the given subject </summary>
		bool ExistsUser(string subject, string userName);

		/// <summary> returns the password for the specified subject and user; the masterpassword also must be set </summary>
		string GetPassword(string subject, string userName, string masterPassword);

		/// <summary>
		/// sets the password for the specified subject and user; the masterpassword also must be set.
		/// Overwrites an already existing password.
		/// </summary>
		/// <returns> true, if the password was successfully set. Returns false, if the masterpassword was not set.</returns>
		bool SetPassword(string subject, string userName, string password, string masterPassword);

		/// <summary> remove a password of a specific username and subject</summary>
		bool RemovePassword(string subject, string userName);

		/// <summary>
		/// change the master password. If old password is null, set a new one
		/// </summary>
		bool ChangeMasterPassword(string oldMasterPassword, string newMasterPassword);

		/// <summary>
		/// check whether the input string indicates the correct master password
		/// </summary>
		bool CheckMasterPassword(string masterPassword);

		/// <summary>
		/// remove all passwords
		/// </summary>
		void Clear();
	}
}
