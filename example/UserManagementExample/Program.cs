using System;
using _3S.CoDeSys.UserManagement;

namespace UserManagementExample
{
	/// <summary>
	/// Shows how a caller meets the user management's exceptions.
	/// </summary>
	static class Program
	{
		class Permission : IPermission
		{
			public Guid Id => Guid.Empty;
			public string TargetName => "Application";
			public string ActionName => "Download";
			public bool Editable => false;
		}

		static void Main()
		{
			try
			{
				throw new UserNotExistingException("alice");
			}
			catch (UserNotExistingException ex)
			{
				Console.WriteLine(ex.Message);
			}

			try
			{
				// No user is logged on and handle 99 belongs to no open project.
				throw new PermissionNotGrantedException(new Permission(), null, 99);
			}
			catch (PermissionNotGrantedException ex)
			{
				Console.WriteLine(ex.Message);
			}
		}
	}
}
