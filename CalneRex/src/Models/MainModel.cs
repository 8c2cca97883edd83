/*
 * Holds what the main screen edits and lists: cameras, association texts, the Gpf1 text and
 * VxInfo. The collections are created once, while replacing Gpf1 or VxInfo raises change notices.
 */
using Prism.Mvvm;
using CalneRex.Collections;
using LormeBex.Models;

namespace CalneRex.Models
{
    internal class MainModel : BindableBase
    {
        public CameraInfoCollection Cameras { get; }
        public GenericCollection<string> Associations { get; }

        private string _gpf1;

        private VxInfoModel _vxInfo;

        public MainModel()
        {
            Cameras = new CameraInfoCollection();
            Associations = new GenericCollection<string>();
            VxInfo = new VxInfoModel();
        }

        public string Gpf1 { get => _gpf1; set => SetProperty(ref _gpf1, value); }
        public VxInfoModel VxInfo { get => _vxInfo; set => SetProperty(ref _vxInfo, value); }
    }
}
