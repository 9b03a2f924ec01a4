/*
 * Tests that the user-management exceptions write the user name, trials left, permission action
 * and target, and project id into their messages. Small fakes of the user, permission and project
 * interfaces supply only these values. One test registers a fake project with the engine under
 * handle 700, so the exception built with that handle can name the project. The project is closed
 * after the message is read.
 */
using System;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.UserManagement;
using Xunit;

namespace Tests
{
	public class UserManagementTests
	{
		/// <summary>
		/// The fakes use Guid.Empty ids and fixed or null values for everything the assertions do
		/// not check.
		/// </summary>
		class FakeUser : IUser
		{
			public Guid Id => Guid.Empty;
			public string Name { get; set; }
			public string FullName { get; set; }
			public string Description { get; set; }
			public bool Active { get; set; }
		}

		class FakePermission : IPermission
		{
			public Guid Id => Guid.Empty;
			public string TargetName => "Device";
			public string ActionName => "Modify";
			public bool Editable => true;
		}

		class FakeProject : IProject
		{
			public int Handle { get; set; }
			public string Path => null;
			public string Id { get; set; }
			public ISVNode[] SelectedSVNodes => null;
			public Guid ActiveApplication => Guid.Empty;
		}

		[Fact]
		public void UserAlreadyExisting_NamesTheUser()
		{
			Assert.Contains("bob", new UserAlreadyExistingException("bob").Message);
		}

		[Fact]
		public void InvalidPassword_NamesUserAndTrialsLeft()
		{
			string st = new InvalidPasswordException(new FakeUser { Name = "bob" }, 3).Message;
			Assert.Contains("bob", st);
			Assert.Contains("3", st);
		}

		[Fact]
		public void PermissionNotGranted_NamesActionTargetUserAndProject()
		{
			// The project is added under handle 700, the same handle passed to the exception, and
			// the message is read before CloseProject removes the project again.
			var engine = (Engine)SystemInstances.Engine;
			var project = new FakeProject { Handle = 700, Id = "project-7" };
			engine.AddProject(project, false);

			string st = new PermissionNotGrantedException(new FakePermission(), new FakeUser { Name = "bob" }, 700).Message;
			engine.CloseProject(project);

			Assert.Contains("Modify", st);
			Assert.Contains("Device", st);
			Assert.Contains("bob", st);
			Assert.Contains("project-7", st);
		}

		[Fact]
		public void PermissionNotGranted_WithoutUserAndProject_SaysNobodyAndNone()
		{
			// A null user and handle 4200, which no project here is added under, make the message
			// fall back to its placeholder texts.
			string st = new PermissionNotGrantedException(new FakePermission(), null, 4200).Message;

			Assert.Contains("(nobody)", st);
			Assert.Contains("(none)", st);
		}
	}
}
