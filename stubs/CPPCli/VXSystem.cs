// Stand-in for the VideoXpert SDK: a connection to the server that ServerFile stands for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CPPCli
{
    public class VXSystem : IDisposable
    {
        private readonly string _host;
        private readonly ushort _port;

        /// <summary>
        /// useSsl and the key are not checked.
        /// </summary>
        public VXSystem(string host, ushort port, bool useSsl, string key)
        {
            _host = host;
            _port = port;
        }

        public User Currentuser { get; private set; }

        public Results.Value Login(string user, string password)
        {
            if (Currentuser != null)
            {
                return Results.Value.AlreadyLoggedIn;
            }

            var file = ServerFile.Read();
            if (file == null || !string.Equals(file.Host, _host, StringComparison.OrdinalIgnoreCase) || file.Port != _port)
            {
                return Results.Value.UnableToConnect;
            }

            var found = file.Users.FirstOrDefault(u => u.Name == user);
            if (found == null || found.Password != password)
            {
                return Results.Value.Unauthorized;
            }

            Currentuser = found;
            return Results.Value.Ok;
        }

        public List<DataSource> GetDataSourcesByType(DataSource.Types type) =>
            ServerFile.Read(f => f.DataSources.Where(d => d.Type == type).ToList());

        public List<Situation> GetSituations() => ServerFile.Read(f => f.Situations.Select(s => new Situation(s.Type)).ToList());

        public Situation GetSituationByType(string type) =>
            ServerFile.Read(f => f.Situations.Any(s => s.Type == type) ? new Situation(type) : null);

        public void AddSituation(NewSituation situation)
        {
            ServerFile.Change($"Added situation {situation.Type}", f => f.Situations.Add(new SituationRecord
            {
                Type = situation.Type,
                Severity = situation.Severity,
                AutoAcknowledge = situation.AutoAcknowledge,
                IsAckNeeded = situation.IsAckNeeded,
                ShouldAudiblyNotify = situation.ShouldAudiblyNotify,
                ShouldLog = situation.ShouldLog,
                ShouldNotify = situation.ShouldNotify
            }));
        }

        public void DeleteSituation(Situation situation) =>
            ServerFile.Change($"Deleted situation {situation.Type}", f => f.Situations.RemoveAll(s => s.Type == situation.Type));

        /// <summary>
        /// Records the event when a situation of its type exists.
        /// </summary>
        public Results.Value InjectEvent(NewEvent newEvent)
        {
            if (ServerFile.Read(f => f.Situations.All(s => s.Type != newEvent.SituationType)))
            {
                return Results.Value.NotFound;
            }

            ServerFile.Change($"Injected event {newEvent.SituationType}", f => f.Events.Add(newEvent));
            return Results.Value.Ok;
        }

        /// <summary>
        /// A private data object is listed only to its owner.
        /// </summary>
        public List<DataObject> GetDataObjects() => ServerFile.Read(f => f.DataObjects
            .Where(o => !o.IsPrivate || o.OwnerName == Currentuser?.Name)
            .Select(o => new DataObject(o.Id, o.ClientType, o.OwnerName, o.Data)).ToList());

        public void AddDataObject(NewDataObject dataObject)
        {
            ServerFile.Change($"Added data object {dataObject.ClientType}", f => f.DataObjects.Add(new DataObjectRecord
            {
                Id = Guid.NewGuid().ToString(),
                OwnerName = Currentuser?.Name,
                IsPrivate = dataObject.IsPrivate,
                ClientType = dataObject.ClientType,
                Data = dataObject.Data
            }));
        }

        public void Dispose()
        {
            Currentuser = null;
        }
    }
}
