using LormeBex.Models;
using LormeBex.Services.VxSdk.Types;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LormeBex.Services.VxSdk
{
    public interface IVxSdk
    {
        // Login methods
        bool IsLoggedIn { get; }
        /// <summary>
        /// Login sets IsLoggedIn when it succeeds; call it before the other methods.
        /// </summary>
        Task Login(VxInfoModel vxInfo);
        Task Logout();

        // Settings methods
        Task<VxSettings> GetVxSettings();
        Task SetVxSettings(VxSettings vxSettings);

        // Camera methods
        Task<IEnumerable<CameraInfo>> GetCameras();
        Task AddAssociation(CameraAssociation association);
        /// <summary>
        /// Removes the association keyed by gpf1.
        /// </summary>
        Task RemoveAssociation(string gpf1);

        // Event methods
        Task AddDefaultSituations();
        Task AddNewEvent(NewVxEvent newEvent);

        // User methods
        Task<VxUser> GetUser();

        // Data methods
        Task SaveData<T>(string id, T data);
        /// <summary>
        /// Reads data stored by SaveData under the same id and type.
        /// </summary>
        Task<T> GetData<T>(string id);
    }
}
