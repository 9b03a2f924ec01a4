using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// Interface to create a permission checker
    /// </summary>
    [ReleasedInterface]
    public interface IPermissionCheckerFactory
    {
        /// <summary> 
        /// Get the name of the permission checker provides by the factory
        /// </summary>
        string Name { get; }

        /// <summary> Create a permission checker </summary>
        /// <exception cref="ObjectNotAvailableException">is raised, if this factory is already used by another permission checker</exception>
        IPermissionChecker Create();
    }
}
