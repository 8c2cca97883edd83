// Stand-in for the VideoXpert server: its whole state is one JSON file, read for every call and
// written back at once on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CPPCli
{
    internal class ServerFile
    {
        public string Host { get; set; }
        public ushort Port { get; set; }
        public List<User> Users { get; set; } = new List<User>();
        public List<DataSource> DataSources { get; set; } = new List<DataSource>();
        public List<SituationRecord> Situations { get; set; } = new List<SituationRecord>();
        public List<DataObjectRecord> DataObjects { get; set; } = new List<DataObjectRecord>();
        public List<NewEvent> Events { get; set; } = new List<NewEvent>();

        /// <summary>
        /// VXSYSTEM_FILE names the file, else vxsystem.json in the working directory.
        /// </summary>
        private static string FilePath => Environment.GetEnvironmentVariable("VXSYSTEM_FILE") ?? "vxsystem.json";

        private static readonly object Lock = new object();

        /// <summary>
        /// Null when there is no server file.
        /// </summary>
        public static ServerFile Read()
        {
            lock (Lock)
            {
                return File.Exists(FilePath) ? JsonConvert.DeserializeObject<ServerFile>(File.ReadAllText(FilePath)) : null;
            }
        }

        public static T Read<T>(Func<ServerFile, T> query) => query(Read());

        public static void Change(string what, Action<ServerFile> change)
        {
            lock (Lock)
            {
                var file = Read();
                change(file);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(file, Formatting.Indented));
                VxGlobal.Log(what);
            }
        }

        public SituationRecord Situation(string type) => Situations.First(s => s.Type == type);
    }

    internal class SituationRecord : NewSituation
    {
        public List<string> LinkedDataSourceIds { get; set; } = new List<string>();
    }

    internal class DataObjectRecord : NewDataObject
    {
        public string Id { get; set; }
        public string OwnerName { get; set; }
    }
}
