namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Type that identifies the string resources of this component.
	/// </summary>
	internal class Strings
	{
	}
}
