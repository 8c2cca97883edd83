using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LormeBex.Services.Crypto;
using LormeBex.Services.VxSdk;
using LormeBex.Services.VxSdk.Types;
using Xunit;

namespace LormeBex.Tests
{
    public class VxSdkTests : ServerTests
    {
        /// <summary>
        /// Only a run of digits straight after "external/calteto/" matches: "external/calteto/62"
        /// does, while "external/calteto/_7_16" and "external/calteto/E1" do not.
        /// </summary>
        private static readonly Regex DefaultType = new Regex(@"^external/calteto/\d+$");

        private static CameraAssociation Association(string gpf1, IEnumerable<CameraInfo> cameras) =>
            new CameraAssociation { Gpf1 = gpf1, AssociatedCameras = cameras.ToList() };

        private static NewVxEvent Event(string gpf1, string operationId)
        {
            var newEvent = new NewVxEvent { Gpf1 = gpf1, OperationId = operationId };
            newEvent.Properties.Add(new KeyValuePair<string, string>("DoorName", "Front"));
            newEvent.Properties.Add(new KeyValuePair<string, string>("DoorExtID", "F1"));
            return newEvent;
        }

        [Fact]
        public void CaltetoModule_RegistersOneSharedInstanceOfEach()
        {
            var container = NewContainer();

            // Two Resolve calls on one container must give the same object; Login builds a new
            // container on each call.
            Assert.Same(container.Resolve<IVxSdk>(), container.Resolve<IVxSdk>());
            Assert.Same(container.Resolve<ICrypto>(), container.Resolve<ICrypto>());
        }

        [Fact]
        public async Task Login_RightDetailsLogIn_WrongPasswordDoesNot_LogoutLogsOut()
        {
            var vxSdk = await Login();
            Assert.True(vxSdk.IsLoggedIn);

            await vxSdk.Logout();
            Assert.False(vxSdk.IsLoggedIn);

            // A wrong password must leave the new instance logged out without Login throwing.
            Assert.False((await Login(password: "wrong")).IsLoggedIn);
        }

        [Fact]
        public async Task GetCameras_ListsTheServersCameras_AndNothingWhileLoggedOut()
        {
            var vxSdk = await Login();

            Assert.Equal(new[] { "cam-1", "cam-2", "cam-3" }, (await vxSdk.GetCameras()).Select(c => c.Id));

            await vxSdk.Logout();
            // After Logout, GetCameras must give an empty list rather than throw.
            Assert.Empty(await vxSdk.GetCameras());
        }

        [Fact]
        public async Task AddAssociation_CreatesTheDoorsSituationsLinkedToTheCameras_AndRelinksThem()
        {
            var vxSdk = await Login();
            var cameras = (await vxSdk.GetCameras()).ToList();

            await vxSdk.AddAssociation(Association("7", cameras.Take(2)));

            // The prefix ends in an underscore, so door 17's types, "external/calteto/_17_...",
            // are not counted with door 7's.
            var situations = Situations("external/calteto/_7_");
            Assert.Equal(141, situations.Count);
            Assert.All(situations, s => Assert.Equal(new[] { "cam-1", "cam-2" }, Linked(s)));
            Assert.Equal(new[] { "7" }, (await vxSdk.GetVxSettings()).CameraAssociations.Keys);

            // Re-adding door 7 with Skip(1), that is cam-2 and cam-3, must keep 141 situations and
            // replace the links, dropping cam-1, rather than add a second set.
            await vxSdk.AddAssociation(Association("7", cameras.Skip(1)));

            situations = Situations("external/calteto/_7_");
            Assert.Equal(141, situations.Count);
            Assert.All(situations, s => Assert.Equal(new[] { "cam-2", "cam-3" }, Linked(s)));
            Assert.Equal(new[] { "cam-2", "cam-3" }, (await vxSdk.GetVxSettings()).CameraAssociations["7"].Select(c => c.Id));
        }

        [Fact]
        public async Task AddAssociation_WithBlankGpf1_ChangesNothing()
        {
            var vxSdk = await Login();
            var before = File.ReadAllText(ServerPath);

            // A Gpf1 of only whitespace counts as blank: the server file must stay byte for byte
            // the same and no association is stored.
            await vxSdk.AddAssociation(Association(" ", await vxSdk.GetCameras()));

            Assert.Equal(before, File.ReadAllText(ServerPath));
            Assert.Empty((await vxSdk.GetVxSettings()).CameraAssociations);
        }

        [Fact]
        public async Task RemoveAssociation_DeletesThatDoorsSituationsAndEntry_AndLeavesAnothers()
        {
            var vxSdk = await Login();
            var cameras = (await vxSdk.GetCameras()).ToList();
            await vxSdk.AddAssociation(Association("7", cameras.Take(1)));
            await vxSdk.AddAssociation(Association("17", cameras.Take(1)));

            // Removing door 7 must leave door 17's 141 situations and its entry in place.
            await vxSdk.RemoveAssociation("7");

            Assert.Empty(Situations("external/calteto/_7_"));
            Assert.Equal(141, Situations("external/calteto/_17_").Count);
            Assert.Equal(new[] { "17" }, (await vxSdk.GetVxSettings()).CameraAssociations.Keys);
        }

        [Fact]
        public async Task StoredSettings_AreReadBackByANewVxSdk_AndNotByAnotherUser_EvenOnTheSameVxSdk()
        {
            var vxSdk = await Login();
            var cameras = (await vxSdk.GetCameras()).ToList();
            await vxSdk.AddAssociation(Association("7", cameras.Take(1)));
            await vxSdk.AddAssociation(Association("8", cameras.Skip(2)));

            // A new VxSdk from a fresh container must read both associations back, so they are
            // kept in the server file, not in the first instance.
            var stored = (await (await Login()).GetVxSettings()).CameraAssociations;
            Assert.Equal(new[] { "cam-1" }, stored["7"].Select(c => c.Id));
            Assert.Equal(new[] { "cam-3" }, stored["8"].Select(c => c.Id));

            Assert.Empty((await (await Login("operator", "operator-pass")).GetVxSettings()).CameraAssociations);

            // Logging in again as operator on the same instance, without Logout, must make
            // GetVxSettings give the operator's empty settings, not the admin's.
            await vxSdk.Login(Details("operator", "operator-pass"));
            Assert.Empty((await vxSdk.GetVxSettings()).CameraAssociations);
        }

        [Fact]
        public async Task AddDefaultSituations_Adds141Types_AndASecondCallAddsNone()
        {
            var vxSdk = await Login();

            await vxSdk.AddDefaultSituations();
            Assert.Equal(141, Situations("external/calteto/").Count(s => DefaultType.IsMatch((string)s["Type"])));

            // A second call must leave the count at 141, so existing types are not added again.
            await vxSdk.AddDefaultSituations();
            Assert.Equal(141, Situations("external/calteto/").Count(s => DefaultType.IsMatch((string)s["Type"])));
        }

        [Fact]
        public async Task AddNewEvent_InjectsIntoTheDoorsOrTheDefaultType_AndTheMappedSystemType()
        {
            var vxSdk = await Login();
            await vxSdk.AddDefaultSituations();
            await vxSdk.AddAssociation(Association("7", (await vxSdk.GetCameras()).Take(1)));

            await vxSdk.AddNewEvent(Event("7", "16"));
            await vxSdk.AddNewEvent(Event("9", "62"));
            await vxSdk.AddNewEvent(Event("9", "E1"));

            // Three calls record five events in this order, so some calls inject into two types;
            // door 7, which has an association, gets "_7_" plus its operation id, while door 9,
            // with none, gets "external/calteto/" plus the id alone.
            var events = Read()["Events"];
            Assert.Equal(new[] { "external/calteto/_7_16", "system/access_door_opened", "external/calteto/62", "system/access_door_propped", "external/calteto/E1" },
                events.Select(e => (string)e["SituationType"]));
            // The second recorded event, of type system/access_door_opened, carries the door
            // properties renamed: DoorName=Front becomes access_point_name=Front and DoorExtID=F1
            // becomes access_point_id=F1.
            Assert.Equal(new[] { "access_point_name=Front", "access_point_id=F1" },
                events[1]["Properties"].Select(p => $"{p["Key"]}={p["Value"]}"));
        }

        [Fact]
        public async Task GetUser_FullNameFallsBackToName_WhenFirstAndLastNamesAreEmpty()
        {
            // "Ada Admin" is expected from the admin's names, while for the operator the expected
            // value is its Name, "operator".
            Assert.Equal("Ada Admin", (await (await Login()).GetUser()).FullName);
            Assert.Equal("operator", (await (await Login("operator", "operator-pass")).GetUser()).FullName);
        }
    }
}
