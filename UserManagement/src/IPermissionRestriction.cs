using _3S.CoDeSys.Core.Components;

namespace _3S.CoDeSys.UserManagement
{
    /// <summary>
    /// Interface for permissions with restrictions.
    /// </summary>
    [ReleasedInterface()]
    public interface IPermissionRestriction
    {
        /// <summary> 
        /// indicates whether permissions are denied by default
        /// </summary>
        bool DeniedPerDefault { get; }
    }
}
