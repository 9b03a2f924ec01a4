using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Delegate for the LoggedIn, LoggedOut and Changed events of users.
	/// </summary>
	[ReleasedDelegate]
	public delegate void UserEventHandler(object sender, UserEventArgs e);

	/// <summary>
	/// Delegate for the Changing event of users.
	/// </summary>
	[ReleasedDelegate]
	public delegate void UserCancelEventHandler(object sender, UserCancelEventArgs e);

	/// <summary>
	/// Delegate for the SettingsChanged event.
	/// </summary>
	[ReleasedDelegate]
	public delegate void SettingsEventHandler(object sender, SettingsEventArgs e);

	/// <summary>
	/// Delegate for the SettingsChanging event.
	/// </summary>
	[ReleasedDelegate]
	public delegate void SettingsCancelEventHandler(object sender, SettingsCancelEventArgs e);

	/// <summary>
	/// The state of a permission for a group.
	/// </summary>
	[ReleasedClass]
	public enum PermissionState
	{
		/// <summary> The group has no own setting; the state is resolved from another group or the default </summary>
		Default,

		/// <summary> The permission is granted </summary>
		Granted,

		/// <summary> The permission is denied </summary>
		Denied
	}

	/// <summary>
	/// The kind of a permission on an object, see <see cref="IObjectPermissionChecker"/>.
	/// </summary>
	[ReleasedClass]
	public enum ObjectPermissionKind
	{
	}

	/// <summary>
	/// The format of a password hash, see <see cref="IUserAuthentication4"/>.
	/// </summary>
	[ReleasedClass]
	public enum PasswordHashType
	{
		/// <summary> The old format: an md5 hash </summary>
		Md5,

		/// <summary> The new hash format, see <see cref="ISession6.EnableNewHashFormat"/> </summary>
		NewFormat
	}
}
