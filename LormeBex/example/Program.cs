/*
 * Builds a container, registers and initializes CaltetoModule in it, and resolves ICrypto and
 * IVxSdk as a host would. It then stores a login from the arguments, reads it back, and walks the
 * VxSdk through login, cameras, default situations, one association, one door event, removal and
 * logout, printing after each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeBex.Models;
using LormeBex.Services.Crypto;
using LormeBex.Services.VxSdk;
using LormeBex.Services.VxSdk.Types;
using Prism.Unity;

namespace LormeBex.Example
{
    /// <summary>
    /// Does the host's part for CaltetoModule, then runs each job once and prints what it returns.
    /// Arguments: host port user password gpf1 operationId.
    /// </summary>
    internal static class Program
    {
        private static async Task Main(string[] args)
        {
            var container = new UnityContainerAdapter();
            var module = new CaltetoModule();
            module.RegisterTypes(container);
            module.OnInitialized(container);
            var crypto = container.Resolve<ICrypto>();
            var vxSdk = container.Resolve<IVxSdk>();
            // Arguments are indexed directly, so a missing one throws IndexOutOfRangeException
            // where it is first read; args[5] is read only at the event step, after login and the
            // association.
            var gpf1 = args[4];

            // Stores the login through crypto and reads it back, so what is printed and used for
            // Login comes from the settings, not straight from the arguments.
            new VxInfoModel { VxHost = args[0], VxPort = ushort.Parse(args[1]), VxUsername = args[2], VxPassword = args[3] }.ToSettings(crypto);
            var vxInfo = VxInfoModel.FromSettings(crypto);
            Console.WriteLine($"Stored login: {vxInfo.VxUsername} at {vxInfo.VxHost}:{vxInfo.VxPort}");

            await vxSdk.Login(vxInfo);
            Console.WriteLine($"Logged in: {vxSdk.IsLoggedIn}");
            Console.WriteLine($"User: {(await vxSdk.GetUser())?.FullName}");
            // Listed once, so the printed cameras are the same ones whose first two (fewer if
            // there are fewer) go into the association.
            var cameras = (await vxSdk.GetCameras()).ToList();
            Console.WriteLine($"Cameras: {string.Join(", ", cameras.Select(c => $"{c.Name} ({c.Id})"))}");

            await vxSdk.AddDefaultSituations();
            Console.WriteLine("AddDefaultSituations done");
            await vxSdk.AddAssociation(new CameraAssociation { Gpf1 = gpf1, AssociatedCameras = cameras.Take(2).ToList() });
            await PrintAssociations(vxSdk);

            var newEvent = new NewVxEvent { Gpf1 = gpf1, OperationId = args[5] };
            newEvent.Properties.Add(new KeyValuePair<string, string>("DoorName", $"Door {gpf1}"));
            newEvent.Properties.Add(new KeyValuePair<string, string>("DoorExtID", gpf1));
            await vxSdk.AddNewEvent(newEvent);
            Console.WriteLine($"AddNewEvent done for door {gpf1}, operation {args[5]}");

            await vxSdk.RemoveAssociation(gpf1);
            await PrintAssociations(vxSdk);
            await vxSdk.Logout();
            Console.WriteLine($"Logged in: {vxSdk.IsLoggedIn}");
        }

        private static async Task PrintAssociations(IVxSdk vxSdk)
        {
            var associations = (await vxSdk.GetVxSettings()).CameraAssociations;
            // Each association prints as its key and its camera names; door 7 with cameras A and B
            // gives "7 (A, B)".
            Console.WriteLine($"Associations: {string.Join(", ", associations.Select(a => $"{a.Key} ({string.Join(", ", a.Value.Select(c => c.Name))})"))}");
        }
    }
}
