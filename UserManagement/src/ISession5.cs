using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// Interface for user login (extended).
    /// </summary>
	[ReleasedInterface]
	public interface ISession5 : ISession4
	{
		/// <summary>
		/// Occurs just before changes are made to the user administration settings
		/// </summary>
		event SettingsCancelEventHandler SettingsChanging;

		/// <summary>
		/// Occurs after changes are made to the user administration settings
		/// </summary>
		event SettingsEventHandler SettingsChanged;
	}
}
