using System;
using System.ComponentModel;
using _3S.CoDeSys.Core.Components;


namespace _3S.CoDeSys.UserManagement
{
	/// <summary>
	/// Event Args for get notified, if a user Add, Remove, Change as occurred.
	/// </summary>
	[ReleasedClass]
	public class UserEventArgs : EventArgs
	{
		private IUser _user;
		private Guid _userId;

		/// <summary>
		/// Initializes a new instance of the UserEventArgs class.
		/// </summary>
		/// <param name="user">The user that is added, removed or modified</param>
		public UserEventArgs(IUser user)
		{
			_user = user;
			// A null user is accepted; UserId then becomes Guid.Empty, so handlers cannot tell it
			// apart from the Guid constructor given Guid.Empty.
			_userId = (_user != null) ? _user.Id : Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the UserEventArgs class.
		/// </summary>
		/// <param name="userId">The id of the user that is added, removed or modified</param>
		public UserEventArgs(Guid userId)
		{
			// User stays null with this constructor; handlers that need the object must look it up
			// by UserId.
			_userId = userId;
		}

		/// <summary>
		/// The user that is added, removed or modified
		/// </summary>
		public IUser User
		{
			get { return _user; }
		}

		/// <summary>
		/// The id of the user that is added, removed or modified
		/// </summary>
		public Guid UserId
		{
			get { return _userId; }
		}
	}

	/// <summary>
	/// Cancelable Event Args for get notified, if a user will Add, Remove, Change.
	/// </summary>
	[ReleasedClass]
	public class UserCancelEventArgs : CancelEventArgs
	{
		private IUser _user;
		private Guid _userId;

		/// <summary>
		/// Initializes a new instance of the UserCancelEventArgs class.
		/// </summary>
		/// <param name="user">The user that will be added, removed or modified</param>
		public UserCancelEventArgs(IUser user)
		{
			_user = user;
			// A null user gives UserId Guid.Empty instead of throwing.
			_userId = (_user != null) ? _user.Id : Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the UserCancelEventArgs class.
		/// </summary>
		/// <param name="userId">The id of the user that will be added, removed or modified</param>
		public UserCancelEventArgs(Guid userId)
		{
			// User stays null here, so handlers may only rely on UserId.
			_userId = userId;
		}

		/// <summary>
		/// The user that will be added, removed or modified
		/// </summary>
		public IUser User
		{
			get { return _user; }
		}

		/// <summary>
		/// The id of the user that will be added, removed or modified
		/// </summary>
		public Guid UserId
		{
			get { return _userId; }
		}
	}

    /// <summary>
    /// Cancelable user event args that include additional information about 
    /// the project handle and the exception that occurred, if a user action (adding a user, removing a user ...)  was canceled. 
    /// </summary>
    [ReleasedClass]
	public class UserCancelEventArgs2 : UserCancelEventArgs
	{
		/// <summary>
		/// The handle is kept as given; it is not checked against the open projects.
		/// </summary>
		private int _nProjectHandle;
		/// <summary>
		/// The exception starts as null and is set only through CancelAction.
		/// </summary>
		private Exception _ex;

		/// <summary>
		/// Initializes a new instance of the UserCancelEventArgs2 class.
		/// </summary>
		/// <param name="nProjectHandle">The project handle</param>
		/// <param name="user">The user that will be added, removed or modified</param>
		public UserCancelEventArgs2(int nProjectHandle, IUser user) : base(user)
		{
			_nProjectHandle = nProjectHandle;
		}

		/// <summary>
		/// Initializes a new instance of the UserCancelEventArgs2 class.
		/// </summary>
		/// <param name="nProjectHandle">The project handle</param>
		/// <param name="userId">The id of the user that will be added, removed or modified</param>
		public UserCancelEventArgs2(int nProjectHandle, Guid userId) : base(userId)
		{
			_nProjectHandle = nProjectHandle;
		}

		/// <summary>
		/// The project handle
		/// </summary>
		public int ProjectHandle
		{
			get { return _nProjectHandle; }
		}

		/// <summary>
		/// The exception that occurred, if a user action (adding a user, removing a user ...)  was canceled. 
		/// </summary>
		public Exception Exception
		{
			get { return _ex; }
		}

        /// <summary>
        /// Is called from a user action (adding a user, removing a user ...) to cancel the action and to keep an exception for the callee
        /// </summary>
        /// <param name="ex">The exception that occurred while processing the user action.
        /// It will be stored, if no other exception was raised until this function is called.</param>
		public void CancelAction(Exception ex)
		{
			// A null exception is rejected before Cancel is touched, so a faulty call never
			// cancels the action without a reason.
			if (ex == null)
			{
				throw new ArgumentNullException("ex");
			}

			// Cancel is set before the exception is kept, so the action is cancelled on every
			// call, even when a previous handler already supplied the exception.
			Cancel = true;

			// The first exception wins: later handlers still cancel, but they cannot replace the
			// reason the caller will report.
			if (_ex == null)
			{
				_ex = ex;
			}
		}
	}

	/// <summary>
	/// Event Args for notify, if a group has been added, removed or changed.
	/// </summary>
	[ReleasedClass]
	public class GroupEventArgs : EventArgs
	{
		private IGroup _group;
		private Guid _groupId;

		/// <summary>
		/// Initializes a new instance of the GroupEventArgs class.
		/// </summary>
		/// <param name="group">The group that has been added, removed or changed</param>
		public GroupEventArgs(IGroup group)
		{
			_group = group;
			// A null group gives GroupId Guid.Empty instead of throwing.
			_groupId = (_group != null) ? _group.Id : Guid.Empty;
		}

		/// <summary>
		/// Gets a new instance of the GroupEventArgs class.
		/// </summary>
		/// <param name="groupId">The id of the group that has been added, removed or changed</param>
		public GroupEventArgs(Guid groupId)
		{
			// Group stays null with this constructor; only GroupId is filled.
			_groupId = groupId;
		}

		/// <summary>
		/// The group that has been added, removed or changed
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}

		/// <summary>
		/// The id of the group that has been added, removed or changed
		/// </summary>
		public Guid GroupId
		{
			get { return _groupId; }
		}
	}

	/// <summary>
	/// Cancelable Event Args for notify, if a group will be added, removed or changed.
	/// </summary>
	[ReleasedClass]
	public class GroupCancelEventArgs : CancelEventArgs
	{
		private IGroup _group;
		private Guid _groupId;

		/// <summary>
		/// Initializes a new instance of the GroupCancelEventArgs class.
		/// </summary>
		/// <param name="group">the group that will be added, removed or changed</param>
		public GroupCancelEventArgs(IGroup group)
		{
			_group = group;
			// A null group gives GroupId Guid.Empty instead of throwing.
			_groupId = (_group != null) ? _group.Id : Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the GroupCancelEventArgs class.
		/// </summary>
		/// <param name="groupId">the id of the group that will be added, removed or changed</param>
		public GroupCancelEventArgs(Guid groupId)
		{
			// Group stays null here, so handlers may only rely on GroupId.
			_groupId = groupId;
		}

		/// <summary>
		/// The group that will be added, removed or changed
		/// </summary>
		public IGroup Group
		{
			get { return _group; }
		}

		/// <summary>
		/// The id of the group that will be added, removed or changed
		/// </summary>
		public Guid GroupId
		{
			get { return _groupId; }
		}
	}

    /// <summary>
    /// Cancelable Event Args for notify, if a group will be added, removed or changed.
    /// </summary>
    [ReleasedClass]
	public class GroupCancelEventArgs2 : GroupCancelEventArgs
	{
		private int _nProjectHandle;
		/// <summary>
		/// The exception starts as null and is set only through CancelAction.
		/// </summary>
		private Exception _ex;

		/// <summary>
		/// Initializes a new instance of the GroupCancelEventArgs2 class.
		/// </summary>
		/// <param name="nProjectHandle">The project handle</param>
		/// <param name="group">The group that will be added, removed or changed</param>
		public GroupCancelEventArgs2(int nProjectHandle, IGroup group) : base(group)
		{
			_nProjectHandle = nProjectHandle;
		}

		/// <summary>
		/// Initializes a new instance of the GroupCancelEventArgs2 class.
		/// </summary>
		/// <param name="nProjectHandle">The project handle</param>
		/// <param name="groupId">The id of the group that will be added, removed or changed</param>
		public GroupCancelEventArgs2(int nProjectHandle, Guid groupId) : base(groupId)
		{
			_nProjectHandle = nProjectHandle;
		}

		/// <summary>
		/// The project handle
		/// </summary>
		public int ProjectHandle
		{
			get { return _nProjectHandle; }
		}

		/// <summary>
		/// The exception that occurred, if a group action was canceled. 
		/// </summary>
		public Exception Exception
		{
			get { return _ex; }
		}

        /// <summary>
        /// Is called from a group action (adding, removing or changing a group) to cancel the action and to keep an exception for the callee
        /// </summary>
        /// <param name="ex">The exception that occurred while processing the group action.
        /// It will be stored, if no other exception was raised until this function is called.</param>
		public void CancelAction(Exception ex)
		{
			// A null exception is rejected before Cancel is touched, so a faulty call never
			// cancels the group action without a reason.
			if (ex == null)
			{
				throw new ArgumentNullException("ex");
			}

			// Cancel is set on every valid call, even when an earlier handler already stored an
			// exception.
			Cancel = true;

			// The first exception wins; later handlers only add to the cancellation, not to the
			// reported reason.
			if (_ex == null)
			{
				_ex = ex;
			}
		}
	}

    /// <summary>
    /// Event Args for get notified, if the settings has changed.
    /// </summary>
    [ReleasedClass]
	public class SettingsEventArgs : EventArgs
	{
	}

    /// <summary>
    /// Cancelable Event Args for get notified, if the settings has changed.
    /// </summary>
    [ReleasedClass]
	public class SettingsCancelEventArgs : EventArgs
	{
		private int _nProjectHandle;
		private Exception _ex;

        /// <summary>
        /// Initializes a new instance of the SettingsCancelEventArgs class.
        /// </summary>
        /// <param name="nProjectHandle">The project handle</param>
		public SettingsCancelEventArgs(int nProjectHandle)
		{
			// No exception is stored yet; Exception stays null until a receiver calls Cancel.
			_nProjectHandle = nProjectHandle;
		}

		/// <summary>
		/// The project handle
		/// </summary>
		public int ProjectHandle
		{
			get { return _nProjectHandle; }
		}

		/// <summary>
		/// The exception that occurred, if a change was canceled.
		/// </summary>
		public Exception Exception
		{
			get { return _ex; }
		}

        /// <summary>
        /// Is called from a receiver of the event, if it wants to cancel the change of the settings.
        /// </summary>
        /// <param name="ex">The exception that occurred while processing the action.
        /// It will be stored, if no other exception was raised until this function is called.</param>
		public void Cancel(Exception ex)
		{
			// This type derives from EventArgs and has no Cancel flag, so the only sign of
			// cancellation the sender can read is a non-null Exception.
			if (ex == null)
			{
				throw new ArgumentNullException("ex");
			}

			// The first exception passed is kept; later calls leave it unchanged.
			if (_ex == null)
			{
				_ex = ex;
			}
		}
	}

    /// <summary>
    /// Event Args for request a user to identify with username/password.
    /// </summary>
    [ReleasedClass]
	public class RequestAuthorizationEventArgs : CancelEventArgs
	{
		private IPermissionChecker _permissionChecker;
		private Guid _permissionId;
		private int _nProjectHandle;

		/// <summary>
		/// Initializes a new instance of the RequestAuthorizationEventArgs class.
		/// </summary>
		/// <param name="permissionChecker">The permission checker that informs about the missing permission.</param>
		/// <param name="permissionId">The id of the missing permission.</param>
		/// <param name="nProjectHandle">The project handle of the project in which the session is.</param>
		public RequestAuthorizationEventArgs(IPermissionChecker permissionChecker, Guid permissionId, int nProjectHandle)
		{
			// None of the arguments is checked; a null checker or Guid.Empty is passed on to
			// handlers unchanged.
			_permissionChecker = permissionChecker;
			_permissionId = permissionId;
			_nProjectHandle = nProjectHandle;
		}

		/// <summary>
		/// The permission checker that informs about the missing permission.
		/// </summary>
		public IPermissionChecker PermissionChecker
		{
			get { return _permissionChecker; }
		}

		/// <summary>
		/// The id of the missing permission.
		/// </summary>
		public Guid PermissionId
		{
			get { return _permissionId; }
		}

		/// <summary>
		/// The project handle of the session.
		/// </summary>
		public int ProjectHandle
		{
			get { return _nProjectHandle; }
		}
	}

    /// <summary>
    /// Event Args for requesting a user to identify with username/password.
    /// The 'upstream' property can be set to tell, that the request is already handled outside the UserManagement.
    /// This inhibits further processing by this component.
    /// </summary>
    [ReleasedClass]
	public class RequestAuthorizationUpstreamEventArgs : RequestAuthorizationEventArgs
	{
        /// <summary>
        /// Initializes a new instance of the RequestAuthorizationUpstreamEventArgs class.
        /// </summary>
        /// <param name="permissionChecker">The permission checker that informs about the missing permission.</param>
        /// <param name="permissionId">The id of the missing permission.</param>
        /// <param name="nProjectHandle">The project handle of the project in which the session is.</param>
        public RequestAuthorizationUpstreamEventArgs(IPermissionChecker permissionChecker, Guid permissionId, int nProjectHandle)
			: base(permissionChecker, permissionId, nProjectHandle)
		{
		}

		/// <summary>
		/// Property to inform, whether login has already been handled
		/// </summary>
		public bool Handled { get; set; }
	}

	/// <summary>
	/// Event Args before permission state(s) has been set
	/// </summary>
	[ReleasedClass]
	public class BeforeSetPermissionStatesEventArgs : CancelEventArgs
	{
		private IPermissionChecker _permissionChecker;
		/// <summary>
		/// The array reference is kept as passed, so handlers see the same array the sender will
		/// apply.
		/// </summary>
		private IPermissionStateSetting[] _permissionStateSettings;
		/// <summary>
		/// The silent flag is only passed along here; this class does not act on it.
		/// </summary>
		private bool _silent;

		/// <summary>
		/// Initializes a new instance of the BeforeSetPermissionStatesEventArgs class.
		/// </summary>
		/// <param name="permissionChecker">The permission checker that informs about the change.</param>
		/// <param name="permissionStateSettings">The permission state settings to be set.</param>
		/// <param name="silent">Whether this will be a 'silent' change</param>
		public BeforeSetPermissionStatesEventArgs(IPermissionChecker permissionChecker, IPermissionStateSetting[] permissionStateSettings, bool silent)
		{
			_permissionChecker = permissionChecker;
			// A null array is accepted and returned unchanged by PermissionStateSettings.
			_permissionStateSettings = permissionStateSettings;
			_silent = silent;
		}

		/// <summary>
		/// The permission checker that performs the change.
		/// </summary>
		public IPermissionChecker PermissionChecker
		{
			get { return _permissionChecker; }
		}

		/// <summary>
		/// The permission state settings to be set.
		/// </summary>
		public IPermissionStateSetting[] PermissionStateSettings
		{
			// The array is returned as stored, not copied; changes to its elements are visible to
			// the sender.
			get { return _permissionStateSettings; }
		}

		/// <summary>
		/// whether this will be a 'silent' change.
		/// </summary>
		public bool Silent
		{
			get { return _silent; }
		}
	}

	/// <summary>
	/// Event Args after permission state(s) has been set
	/// </summary>
	[ReleasedClass]
	public class AfterSetPermissionStatesEventArgs : EventArgs
	{
		private IPermissionChecker _permissionChecker;
		private IPermissionStateSetting[] _permissionStateSettings;

		/// <summary>
		/// Initializes a new instance of the AfterSetPermissionStatesEventArgs class.
		/// </summary>
		/// <param name="permissionChecker">The permission checker that performed the change.</param>
		/// <param name="permissionStateSettings">The permission state settings to be set.</param>
		public AfterSetPermissionStatesEventArgs(IPermissionChecker permissionChecker, IPermissionStateSetting[] permissionStateSettings)
		{
			_permissionChecker = permissionChecker;
			// The array reference is kept as passed; it is the same instance that was offered
			// before the change when the sender reuses it.
			_permissionStateSettings = permissionStateSettings;
		}

		/// <summary>
		/// The permission checker that performed the change.
		/// </summary>
		public IPermissionChecker PermissionChecker
		{
			get { return _permissionChecker; }
		}

		/// <summary>
		/// The permission state settings that were be set.
		/// </summary>
		public IPermissionStateSetting[] PermissionStateSettings
		{
			get { return _permissionStateSettings; }
		}
	}
}
