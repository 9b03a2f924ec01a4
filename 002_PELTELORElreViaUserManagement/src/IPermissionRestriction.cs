using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.UserManagement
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
