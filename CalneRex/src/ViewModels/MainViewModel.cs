/*
 * Drives the main screen. On navigation it checks whether the service answers on the pipe and
 * whether the VxSdk is logged in, then reloads the camera and association lists. Save sends the
 * edited VxInfo to the service and logs in with it. The association commands change the settings
 * through the VxSdk and reload the list, and restart stops and starts the Windows service and
 * checks again. Both states show Busy while a check runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using NLog;
using CalneRex.Global;
using CalneRex.Services.PipeClient;
using LormeBex.Extensions;
using LormeBex.Messages.Requests;
using LormeBex.Messages.Responses;
using LormeBex.Services.Crypto;
using LormeBex.Services.VxSdk;
using LormeBex.Services.VxSdk.Types;
using Prism.Commands;
using Prism.Regions;
using CalneRex.Models;

namespace CalneRex.ViewModels
{
    internal class MainViewModel : BaseViewModel
    {
        #region Commands
        public DelegateCommand SaveCmd { get; }
        public DelegateCommand AddAssociationCmd { get; }
        public DelegateCommand RestartServiceCmd { get; }
        public DelegateCommand<IList> SelectionChangedCmd { get; }
        public DelegateCommand<string> RemoveAssociationCmd { get; }
        #endregion

        #region Properties
        public MainModel Model { get; }

        /// <summary>
        /// Set from the view's selected items as a lazy Cast over the list passed in, so it reads
        /// that list's contents when enumerated.
        /// </summary>
        public IEnumerable<CameraInfo> SelectedCameras { get; private set; }
        #endregion

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private readonly IPipeClient _pipe;
        private readonly ICrypto _crypto;
        private readonly IVxSdk _vxSdk;

        private ServiceState _serviceState;
        private VxSdkState _vxSdkState;

        public ServiceState ServiceState { get => _serviceState; set => SetProperty(ref _serviceState, value); }
        public VxSdkState VxSdkState { get => _vxSdkState; set => SetProperty(ref _vxSdkState, value); }

        public MainViewModel(IPipeClient pipe, ICrypto crypto, IVxSdk vxSdk)
        {
            _pipe = pipe;
            _crypto = crypto;
            _vxSdk = vxSdk;

            SaveCmd = new DelegateCommand(OnSave);
            AddAssociationCmd = new DelegateCommand(OnAddAssociation);
            RestartServiceCmd = new DelegateCommand(OnRestartService);
            SelectionChangedCmd = new DelegateCommand<IList>(OnSelectionChanged);
            RemoveAssociationCmd = new DelegateCommand<string>(OnRemoveAssociation);

            Model = new MainModel();
        }

        /// <summary>
        /// As an async void method it returns to the navigation call at once. States are read
        /// before data, so any login GetStates performs happens before the lists are fetched.
        /// </summary>
        public override async void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsBusy = true;
            base.OnNavigatedTo(navigationContext);
            await GetStates();
            await RefreshData();
            IsBusy = false;
        }

        #region Private methods
        #region Buttons
        /// <summary>
        /// Pushes the screen's VxInfo first, then reloads the lists under the resulting login.
        /// </summary>
        private async void OnSave()
        {
            IsBusy = true;
            await SetStates();
            await RefreshData();
            IsBusy = false;
        }

        private async void OnAddAssociation()
        {
            // Nothing is added without a Gpf1 that IsValid accepts and a selection.
            // SelectedCameras stays null until the first selection change.
            if (!Model.Gpf1.IsValid())
            {
                return;
            }

            if (SelectedCameras == null)
            {
                return;
            }

            // ToList copies the current selection, so later selection changes do not alter the
            // association that is sent.
            var association = new CameraAssociation
            {
                Gpf1 = Model.Gpf1,
                AssociatedCameras = SelectedCameras.ToList()
            };

            IsBusy = true;

            await _vxSdk.AddAssociation(association);
            await RefreshAssociations();

            IsBusy = false;
        }

        private async void OnRemoveAssociation(string association)
        {
            IsBusy = true;

            // The list holds only display text, so the key is found by rebuilding each entry's
            // text with AssociationText and matching it.
            var cameraAssociations = (await _vxSdk.GetVxSettings()).CameraAssociations;
            var pair = cameraAssociations.FirstOrDefault(ca => association == AssociationText(ca));

            // With no match, FirstOrDefault yields a pair with a null Key, and removal runs only
            // when IsValid accepts the Key.
            if (pair.Key.IsValid())
            {
                await _vxSdk.RemoveAssociation(pair.Key);
            }

            await RefreshAssociations();

            IsBusy = false;
        }

        private async void OnRestartService()
        {
            IsBusy = true;

            try
            {
                // Each service wait can block for up to a minute, so the work runs on the thread
                // pool.
                await Task.Run(() =>
                {
                    using (var ctl = new ServiceController("CaltetoMiddleware"))
                    {
                        var timeout = TimeSpan.FromMinutes(1);

                        // Stop is called only when the service is not already stopped, since Stop
                        // on a stopped service throws. After that, the service is started and the
                        // code waits for Running.
                        if (ctl.Status != ServiceControllerStatus.Stopped)
                        {
                            ctl.Stop();
                            ctl.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                        } 

                        ctl.Start();
                        ctl.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    }
                });
            }
            catch (Exception e)
            {
                // A failed restart is only logged. The states are still read again below, so the
                // screen shows the outcome.
                Log.Error(e, "Threw while trying to restart the service");
            }

            await GetStates();
            await RefreshData();

            IsBusy = false;
        }

        private void OnSelectionChanged(IList selectedItems)
        {
            SelectedCameras = selectedItems.Cast<CameraInfo>();
        }
        #endregion Buttons

        #region RefreshData
        /// <summary>
        /// The list is cleared before the await, so it stays empty while the SDK answers.
        /// </summary>
        private async Task RefreshCameraList()
        {
            Model.Cameras.Clear();
            
            var cameras = await _vxSdk.GetCameras();

            Model.Cameras.AddRange(cameras);
        }

        private async Task RefreshAssociations()
        {
            Model.Associations.Clear();

            var result = await _vxSdk.GetVxSettings();

            Model.Associations.AddRange(result.CameraAssociations.Select(AssociationText));
        }

        /// <summary>
        /// The list entry for an association, which OnRemoveAssociation gets back to find it.
        /// </summary>
        private static string AssociationText(KeyValuePair<string, List<CameraInfo>> ca) => $"{ca.Key} ({ca.Value.Count} Cameras)";

        /// <summary>
        /// Cameras load before associations, and each call replaces the whole list contents.
        /// </summary>
        private async Task RefreshData()
        {
            await RefreshCameraList();
            await RefreshAssociations();
        }
        #endregion RefreshData

        #region Set & get states
        /// <summary>
        /// Marks both states Busy, pings the service and sends the VxInfo only if the service
        /// answers. The SDK login runs either way, so the SDK can show Connected while the service
        /// shows Disconnected.
        /// </summary>
        private async Task SetStates()
        {
            ServiceState = ServiceState.Busy;
            VxSdkState = VxSdkState.Busy;

            var response = await _pipe.SendAndGetMessage<PingResponse>(new GetPingRequest());

            ServiceState = response != null ? ServiceState.Connected : ServiceState.Disconnected;

            if (ServiceState == ServiceState.Connected)
            {
                var request = new SetVxInfoRequest
                {
                    VxInfo = Model.VxInfo
                };

                await _pipe.SendMessage(request);
            }

            await _vxSdk.Login(Model.VxInfo);
            if (_vxSdk.IsLoggedIn)
            {
                VxSdkState = VxSdkState.Connected;
            }
            else
            {
                VxSdkState = VxSdkState.Disconnected;
            }
        }

        /// <summary>
        /// Reads the service's VxInfo into the model and logs in with it. If the service is down or
        /// returns no VxInfo, the SDK state reflects the existing login, and no new login is tried.
        /// </summary>
        private async Task GetStates()
        {
            ServiceState = ServiceState.Busy;
            VxSdkState = VxSdkState.Busy;

            var response = await _pipe.SendAndGetMessage<PingResponse>(new GetPingRequest());
            ServiceState = response != null ? ServiceState.Connected : ServiceState.Disconnected;

            if (ServiceState == ServiceState.Connected)
            {
                var request = new GetVxInfoRequest();

                var vxInfoResponse = await _pipe.SendAndGetMessage<VxInfoResponse>(request);
                if (vxInfoResponse == null)
                {
                    VxSdkState = _vxSdk.IsLoggedIn ? VxSdkState.Connected : VxSdkState.Disconnected;
                    return;
                }

                // Replacing VxInfo raises a change notice, so the screen shows the service's
                // values.
                Model.VxInfo = vxInfoResponse.VxInfo;

                await _vxSdk.Login(Model.VxInfo);
                if (_vxSdk.IsLoggedIn)
                {
                    VxSdkState = VxSdkState.Connected;
                }
                else
                {
                    VxSdkState = VxSdkState.Disconnected;
                }
            }
            else
            {
                VxSdkState = _vxSdk.IsLoggedIn ? VxSdkState.Connected : VxSdkState.Disconnected;
            }
        }
        #endregion Set & get states
        #endregion Private methods
    }
}
