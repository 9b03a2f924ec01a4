using System;
using _3S.CoDeSys.Core.Components;


namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Exception if a user already exists in UserList when using IUserList.Add!
	/// </summary>
	[ReleasedClass]
	public class UserAlreadyExistingException : ApplicationException
	{
		string _stName;
		Guid _id;

		/// <summary>
		/// Creates a new instance of the UserAlreadyExistingException.
		/// </summary>
		/// <param name="stName">The name of the user that already exists.</param>
		public UserAlreadyExistingException(string stName) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserAlreadyExistingException1"), stName))
		{
			// Only the name is set with this constructor; Id stays Guid.Empty.
			_stName = stName;
		}

		/// <summary>
		/// Creates a new instance of the UserAlreadyExistingException.
		/// </summary>
		/// <param name="id">The id of the user that already exists.</param>
		public UserAlreadyExistingException(Guid id) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserAlreadyExistingException2"))
		{
			// Only the id is set here; Name stays null, and the message does not contain the id.
			_id = id;
		}

		/// <summary>The name of the user that already exists.</summary>
		public string Name
		{
			get { return _stName; }
		}

		/// <summary>The id of the user that already exists.</summary>
		public Guid Id
		{
			get { return _id; }
		}
	}

	/// <summary>
	/// Exception if Username or password of a call of IUserAuthentication.CheckPassword is wrong!
	/// </summary>
	[ReleasedClass]
	public class UserOrPasswordIsWrongException : ApplicationException
	{
		/// <summary>
		/// Creates a new instance of the UserOrPasswordIsWrongException.
		/// </summary>
		public UserOrPasswordIsWrongException() : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UsernameOrPasswordIsWrong"))
		{
		}
	}

	/// <summary>
	/// Exception if a user does not exists in the UserList when accessed!
	/// </summary>
	[ReleasedClass]
	public class UserNotExistingException : ApplicationException
	{
		string _stName;
		Guid _id;

		/// <summary>
		/// Creates a new instance of the UserNotExistingException.
		/// </summary>
		/// <param name="stName">The name of the user that doesn't exist.</param>
		public UserNotExistingException(string stName) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserNotExistingException1"), stName))
		{
			// Only the name is set with this constructor; Id stays Guid.Empty.
			_stName = stName;
		}

		/// <summary>
		/// Creates a new instance of the UserNotExistingException.
		/// </summary>
		/// <param name="id">The id of the user that doesn't exist.</param>
		public UserNotExistingException(Guid id) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserNotExistingException2"))
		{
			// Only the id is set here; Name stays null.
			_id = id;
		}

		/// <summary>The name of the user that doesn't exist.</summary>
		public string Name
		{
			get { return _stName; }
		}

		/// <summary>The id of the user that doesn't exist.</summary>
		public Guid Id
		{
			get { return _id; }
		}
	}

	/// <summary>
	/// Exception if a user is not active!
	/// </summary>
	[ReleasedClass]
	public class UserNotActiveException : ApplicationException
	{
		string _stName;
		Guid _id;

		/// <summary>
		/// Creates a new instance of the UserNotActiveException.
		/// </summary>
		/// <param name="stName">The name of the user that is not active.</param>
		public UserNotActiveException(string stName)
			: base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserNotActiveException1"), stName))
		{
			// Only the name is set with this constructor; Id stays Guid.Empty.
			_stName = stName;
		}

		/// <summary>
		/// Creates a new instance of the UserNotActiveException.
		/// </summary>
		/// <param name="id">The id of the user that is not active.</param>
		public UserNotActiveException(Guid id) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserNotActiveException2"))
		{
			// Only the id is set here; Name stays null.
			_id = id;
		}

		/// <summary>The name of the user that is not active.</summary>
		public string Name
		{
			get { return _stName; }
		}

		/// <summary>The id of the user that is not active.</summary>
		public Guid Id
		{
			get { return _id; }
		}
	}

	/// <summary>
	/// Exception if a user is already member of a group when adding him to the group!
	/// </summary>
	[ReleasedClass]
	public class UserIsAlreadyMemberOfGroupException : ApplicationException
	{
		private Guid _userId;
		private Guid _groupId;

		/// <summary>
		/// Creates a new instance of the UserIsAlreadyMemberOfGroupException.
		/// </summary>
		/// <param name="userId">The id of the user that is already a member of the group.</param>
		/// <param name="groupId">The id of the group the user already is a member of.</param>
		public UserIsAlreadyMemberOfGroupException(Guid userId, Guid groupId) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserIsAlreadyMemberOfGroupException"))
		{
			// The ids are kept for handlers only; the message text does not include them.
			_userId = userId;
			_groupId = groupId;
		}

		/// <summary>The id of the user that is already a member of the group.</summary>
		public Guid UserId
		{
			get { return _userId; }
		}

		/// <summary>The id of the group the user already is a member of.</summary>
		public Guid GroupId
		{
			get { return _groupId; }
		}
	}

	/// <summary>
	/// Exception if a group already exists in GroupList when using IGroupList.Add!
	/// </summary>
	[ReleasedClass]
	public class GroupAlreadyExistingException : ApplicationException
	{
		string _stName;
		Guid _id;

		/// <summary>
		/// Creates a new instance of the GroupAlreadyExistingException.
		/// </summary>
		/// <param name="stName">The name of the group that already exists.</param>
		public GroupAlreadyExistingException(string stName) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "GroupAlreadyExistingException1"), stName))
		{
			// Only the name is set with this constructor; Id stays Guid.Empty.
			_stName = stName;
		}

		/// <summary>
		/// Creates a new instance of the GroupAlreadyExistingException.
		/// </summary>
		/// <param name="id">The id of the group that already exists.</param>
		public GroupAlreadyExistingException(Guid id) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "GroupAlreadyExistingException2"))
		{
			// Only the id is set here; Name stays null.
			_id = id;
		}

		/// <summary>The name of the group that already exists.</summary>
		public string Name
		{
			get { return _stName; }
		}

		/// <summary>The id of the group that already exists.</summary>
		public Guid Id
		{
			get { return _id; }
		}
	}

	/// <summary>
	/// Exception if a group does not exists in the GroupList when accessed!
	/// </summary>
	[ReleasedClass]
	public class GroupNotExistingException : ApplicationException
	{
		private Guid _id;

		/// <summary>
		/// Creates a new instance of the GroupNotExistingException.
		/// </summary>
		/// <param name="id">The id of the group that doesn't exist.</param>
		public GroupNotExistingException(Guid id) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "GroupNotExistingException"))
		{
			// The id is only stored; the message text does not include it.
			_id = id;
		}

		/// <summary>The id of the group that doesn't exist.</summary>
		public Guid Id
		{
			get { return _id; }
		}
	}

	/// <summary>
	/// Exception, if the everyone group should be removed
	/// </summary>
	[ReleasedClass]
	public class CannotRemoveEveryoneGroupException : ApplicationException
	{
		private IGroup _group;

		/// <summary>
		/// Creates a new instance of the CannotRemoveEveryoneGroupException.
		/// </summary>
		/// <param name="group">The group, that equals the 'Everyone' group.</param>
		public CannotRemoveEveryoneGroupException(IGroup group) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "CannotRemoveEveryoneGroupException"), group.Name))
		{
			// The group must not be null, because group.Name is read for the message before this
			// line runs.
			_group = group;
		}

		/// <summary>
		/// The group, that equals the 'Everyone' group.
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}
	}

	/// <summary>
	/// Exception, if the owner group should be removed
	/// </summary>
	[ReleasedClass]
	public class CannotRemoveOwnerGroupException : ApplicationException
	{
		private IGroup _group;

		/// <summary>
		/// Creates a new instance of the CannotRemoveOwnerGroupException.
		/// </summary>
		/// <param name="group">The group, that equals the 'Owner' group.</param>
		public CannotRemoveOwnerGroupException(IGroup group) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "CannotRemoveOwnerGroupException"), group.Name))
		{
			// The group must not be null, because group.Name is read for the message before this
			// line runs.
			_group = group;
		}

		/// <summary>
		/// The group, that equals the 'Owner' group.
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}
	}

	/// <summary>
	/// Exception, if a member should be removed from the everyone group
	/// </summary>
	[ReleasedClass]
	public class CannotRemoveMemberFromEveryoneGroupException : ApplicationException
	{
		private IGroup _group;

		/// <summary>
		/// Creates a new instance of the CannotRemoveMemberFromEveryoneGroupException.
		/// </summary>
		/// <param name="group">The everyone group.</param>
		public CannotRemoveMemberFromEveryoneGroupException(IGroup group) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "CannotRemoveMemberFromEveryoneGroupException"), group.Name))
		{
			// The group must not be null, because its name is formatted into the message before
			// this assignment.
			_group = group;
		}

		/// <summary>
		/// The everyone group.
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}
	}

	/// <summary>
	/// Exception, if the last member should be removed from the owner group
	/// </summary>
	[ReleasedClass]
	public class CannotRemoveLastMemberFromOwnerGroupException : ApplicationException
	{
		private IGroup _group;

		/// <summary>
		/// Creates a new instance of the CannotRemoveLastMemberFromOwnerGroupException.
		/// </summary>
		/// <param name="group">The owner group.</param>
		public CannotRemoveLastMemberFromOwnerGroupException(IGroup group) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "CannotRemoveLastMemberFromOwnerGroupException"), group.Name))
		{
			// The group must not be null, because its name is formatted into the message before
			// this assignment.
			_group = group;
		}

		/// <summary>
		/// The owner group.
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}
	}

	/// <summary>
	/// Exception, if the last active member in the owner group should be deactivated
	/// </summary>
	[ReleasedClass]
	public class CannotDeactivateLastMemberOfOwnerGroupException : ApplicationException
	{
		private IGroup _group;

		/// <summary>
		/// Creates a new instance of the CannotDeactivateLastMemberOfOwnerGroupException.
		/// </summary>
		/// <param name="group">The owner group.</param>
		public CannotDeactivateLastMemberOfOwnerGroupException(IGroup group) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "CannotDeactivateLastMemberOfOwnerGroupException"), group.Name))
		{
			// The group must not be null, because its name is formatted into the message before
			// this assignment.
			_group = group;
		}

		/// <summary>
		/// The owner group.
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}
	}

	/// <summary>
	/// Exception if a group is already member of another group when adding him to the group!
	/// </summary>
	[ReleasedClass]
	public class GroupIsAlreadyMemberOfGroupException : ApplicationException
	{
		private Guid _memberGroupId;
		private Guid _groupId;

		/// <summary>
		/// Creates a new instance of the GroupIsAlreadyMemberOfGroupException.
		/// </summary>
		/// <param name="memberGroupId">The id of the member group that is already member of the group.</param>
		/// <param name="groupId">The id of the group the member group already is a member of.</param>
		public GroupIsAlreadyMemberOfGroupException(Guid memberGroupId, Guid groupId) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "GroupIsAlreadyMemberOfGroupException"))
		{
			// The ids are kept for handlers only; the message text does not include them.
			_memberGroupId = memberGroupId;
			_groupId = groupId;
		}

		/// <summary>The id of the member group that is already member of the group.</summary>
		public Guid MemberGroupId
		{
			get { return _memberGroupId; }
		}

		/// <summary>The id of the group the member group already is a member of.</summary>
		public Guid GroupId
		{
			get { return _groupId; }
		}
	}

	/// <summary>
	/// Exception if a user or group does not exists in the User and GroupList when accessed!
	/// </summary>
	[ReleasedClass]
	public class UserOrGroupNotExistingException : ApplicationException
	{
		private Guid _id;

		/// <summary>
		/// Creates a new instance of the UserOrGroupNotExistingException.
		/// </summary>
		/// <param name="id">The id of the user or group that doesn't exist.</param>
		public UserOrGroupNotExistingException(Guid id) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserOrGroupNotExistingException"))
		{
			// The id may belong to either a user or a group; the exception does not record which.
			_id = id;
		}

		/// <summary>The id of the user or group that doesn't exist.</summary>
		public Guid Id
		{
			get { return _id; }
		}
	}

	/// <summary>
	/// Exception if a user or group is not member of a group when removing him from the group!
	/// </summary>
	[ReleasedClass]
	public class UserOrGroupIsNotMemberOfGroupException : ApplicationException
	{
		private Guid _memberUserOrGroupId;
		private Guid _groupId;

		/// <summary>
		/// Creates a new instance of the UserOrGroupIsNotMemberOfGroupException.
		/// </summary>
		/// <param name="memberUserOrGroupId">The id of the member group that is not a member of the group.</param>
		/// <param name="groupId">The id of the group the member user or group is not a member of.</param>
		public UserOrGroupIsNotMemberOfGroupException(Guid memberUserOrGroupId, Guid groupId) : base(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "UserOrGroupIsNotMemberOfGroupException"))
		{
			// The ids are kept for handlers only; the message text does not include them.
			_memberUserOrGroupId = memberUserOrGroupId;
			_groupId = groupId;
		}

		/// <summary>
		/// The id of the member user or group that is not a member of the group.
		/// </summary>
		public Guid MemberUserOrGroupId
		{
			get { return _memberUserOrGroupId; }
		}

		/// <summary>
		/// The group id the member user or group is not a member of.
		/// </summary>
		public Guid GroupId
		{
			get { return _groupId; }
		}
	}

	/// <summary>
	/// Exception InvalidPasswordException will be raised, if a user specified a wrong password!
	/// </summary>
	[ReleasedClass]
	public class InvalidPasswordException : ApplicationException
	{
		private IUser _user;
		private int _nTrialsLeft;

		/// <summary>
		/// Creates a new instance of the InvalidPasswordException.
		/// </summary>
		/// <param name="user">The User.</param>
		public InvalidPasswordException(IUser user): base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "InvalidPasswordException"), user.Name))
		{
			// The user must not be null, because the base constructor reads user.Name before this
			// line runs.
			_user = user;
			// -1 marks that no count of remaining trials was given; TrialsLeft returns it
			// unchanged.
			_nTrialsLeft = -1; 
		}

		/// <summary>
		/// Creates a new instance of the InvalidPasswordException.
		/// </summary>
		/// <param name="user">The User.</param>
		/// <param name="nTrialsLeft">The number of trials left.</param>
		public InvalidPasswordException(IUser user, int nTrialsLeft) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "InvalidPasswordException2"), user.Name, nTrialsLeft))
		{
			_user = user;
			// The count is stored as given; 0 or negative values are not checked.
			_nTrialsLeft = nTrialsLeft;
		}

		/// <summary>
		/// the user, which has an invalid password setting
		/// </summary>
		public IUser User
		{
			get { return _user; }
		}

		/// <summary>
		/// how many trials are left until the account will be inactivated; -1, if not specified
		/// </summary>
		public int TrialsLeft
		{
			get { return _nTrialsLeft; }
		}
	}

	/// <summary>
	/// Exception, if adding a group to another group would create a cycle!
	/// </summary>
	[ReleasedClass]
	public class GroupCycleException : ApplicationException
	{
		private IGroup _targetGroup;
		private IGroup _groupToAdd;

		/// <summary>
		/// Creates a new instance of the GroupCycleException.
		/// </summary>
		/// <param name="targetGroup">The target group.</param>
		/// <param name="groupToAdd">The group to add.</param>
		public GroupCycleException(IGroup targetGroup, IGroup groupToAdd) : base(string.Format(Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "GroupCycleException"), groupToAdd.Name, targetGroup.Name))
		{
			// Both groups must be non-null, because their names are read for the message before
			// the fields are set.
			_targetGroup = targetGroup;
			_groupToAdd = groupToAdd;
		}

		/// <summary>
		/// The target group.
		/// </summary>
		public IGroup TargetGroup
		{
			get { return _targetGroup; }
		}

		/// <summary>
		/// The group to add.
		/// </summary>
		public IGroup GroupToAdd
		{
			get { return _groupToAdd; }
		}
	}

	/// <summary>
	/// Exception, if the current thread is not authorized to perform this action!
	/// </summary>
	[ReleasedClass]
	public class PermissionNotGrantedException : ApplicationException
	{
		private IPermission _permission;
		private IUser _user;
		private int _nProjectHandle;

		/// <summary>
		/// Creates a new instance of the PermissionNotGrantedException.
		/// </summary>
		/// <param name="permission">The denied permission</param>
		/// <param name="user">The user, who is logged on</param>
		/// <param name="nProjectHandle">The project handle</param>
		public PermissionNotGrantedException(IPermission permission, IUser user, int nProjectHandle)
		{
			// The permission is required because Message dereferences it on every read; the user
			// may be null.
			if (permission == null)
			{
				throw new ArgumentNullException("permission");
			}

			_permission = permission;
			_user = user;
			// The handle is kept as a number and resolved only when Message is read.
			_nProjectHandle = nProjectHandle;
		}

		/// <summary> The denied permission </summary>
		public IPermission Permission
		{
			get { return _permission; }
		}

		/// <summary> The user, who is logged on or null, if no user is logged on </summary>
		public IUser User
		{
			get { return _user; }
		}

		/// <summary>
		/// Gets a message that describes the denied permission, the user and the project.
		/// </summary>
		public override string Message
		{
			get
			{
				// The text is built on every read of Message and is not cached, so the resource
				// lookup and project lookup run each time.
				string stFormat = Core.SystemInstances.Engine.ResourceManager.GetString(typeof(Strings), "PermissionNotGranted");
				// A null user is allowed by the constructor and is shown as "(nobody)" instead of
				// failing.
				string stUserName = (_user != null) ? _user.Name : "(nobody)";
				// The project is looked up each time Message is read, so the text reflects the
				// project state at that moment, and "(none)" appears once the handle no longer
				// resolves.
				_3S.CoDeSys.Core.IProject p = Core.SystemInstances.Engine.Projects.GetProjectByHandle(_nProjectHandle);
				string stProjectId = (p != null) ? p.Id : "(none)";

				// The format receives four arguments in this order: action name, target name, user
				// name, project id.
				return string.Format(stFormat, _permission.ActionName, _permission.TargetName, stUserName, stProjectId);
			}
		}
	}

	/// <summary>
	/// PermissionNotGrantedException that specifies whether the exception has already been correctly reported (to avoid double reporting)
	/// </summary>
	[ReleasedClass]
	public class PermissionNotGrantedException2 : PermissionNotGrantedException
	{
		/// <summary>
		/// whether the exception has already been correctly reported (to avoid double reporting)
		/// </summary>
		public bool AlreadyReported { get; private set;}

		/// <summary>
		/// Creates a new instance of the PermissionNotGrantedException2.
		/// </summary>
		/// <param name="permission">The denied permission</param>
		/// <param name="user">The user, who is logged on</param>
		/// <param name="nProjectHandle">The project handle</param>
		/// <param name="alreadyReported">Indicates whether the exception has already been correctly reported (to avoid double reporting)</param>
		public PermissionNotGrantedException2(IPermission permission, IUser user, int nProjectHandle, bool alreadyReported) : base(permission, user, nProjectHandle)
		{
			// The flag is set once here and cannot be changed afterwards, because the setter is
			// private.
			AlreadyReported = alreadyReported;
		}
	}

}
