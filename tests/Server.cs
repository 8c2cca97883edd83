using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LormeBex;
using LormeBex.Models;
using LormeBex.Services.VxSdk;
using Newtonsoft.Json.Linq;
using Prism.Unity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LormeBex.Tests
{
    /// <summary>
    /// A copy of the tests' server file at a temporary path, which the CPPCli stand-in serves, and
    /// containers joined as the program joins CaltetoModule.
    /// </summary>
    public abstract class ServerTests : IDisposable
    {
        protected readonly string ServerPath = Path.GetTempFileName();

        protected ServerTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vxsystem.json"), ServerPath, true);
            Environment.SetEnvironmentVariable("VXSYSTEM_FILE", ServerPath);
        }

        public void Dispose() => File.Delete(ServerPath);

        protected static UnityContainerAdapter NewContainer()
        {
            var container = new UnityContainerAdapter();
            var module = new CaltetoModule();
            module.RegisterTypes(container);
            module.OnInitialized(container);
            return container;
        }

        /// <summary>
        /// A new VxSdk from a fresh container, logged in with these details.
        /// </summary>
        protected static async Task<IVxSdk> Login(string user = "admin", string password = "admin-pass")
        {
            var vxSdk = NewContainer().Resolve<IVxSdk>();
            await vxSdk.Login(Details(user, password));
            return vxSdk;
        }

        /// <summary>
        /// Login details for the tests' server file.
        /// </summary>
        protected static VxInfoModel Details(string user, string password) =>
            new VxInfoModel { VxHost = "localhost", VxPort = 443, VxUsername = user, VxPassword = password };

        protected JObject Read() => JObject.Parse(File.ReadAllText(ServerPath));

        /// <summary>
        /// The situations on the server whose type starts with the prefix.
        /// </summary>
        protected List<JToken> Situations(string prefix) =>
            Read()["Situations"].Where(s => ((string)s["Type"]).StartsWith(prefix)).ToList();

        protected static IEnumerable<string> Linked(JToken situation) =>
            situation["LinkedDataSourceIds"].Select(id => (string)id);
    }
}
