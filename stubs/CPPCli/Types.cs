// Stand-in for the VideoXpert SDK: the objects that VXSystem hands out and takes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CPPCli
{
    public class User
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }

        [JsonProperty]
        internal string Password { get; set; }
    }

    public class DataSource
    {
        public enum Types { Camera }

        public string Id { get; set; }
        public string Name { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public Types Type { get; set; }
    }

    public class NewSituation
    {
        public string Type { get; set; }
        public int Severity { get; set; }
        public int AutoAcknowledge { get; set; }
        public bool IsAckNeeded { get; set; }
        public bool ShouldAudiblyNotify { get; set; }
        public bool ShouldLog { get; set; }
        public bool ShouldNotify { get; set; }
    }

    public class Situation : IDisposable
    {
        internal Situation(string type)
        {
            Type = type;
        }

        public string Type { get; }

        /// <summary>
        /// Asks the server on every read, so each read gives a new list.
        /// </summary>
        public List<DataSource> LinkedDataSources => ServerFile.Read(f =>
            f.DataSources.Where(d => f.Situation(Type).LinkedDataSourceIds.Contains(d.Id)).ToList());

        public void Link(DataSource dataSource) => ServerFile.Change($"Linked {dataSource.Id} to {Type}", f =>
        {
            var ids = f.Situation(Type).LinkedDataSourceIds;
            if (!ids.Contains(dataSource.Id))
            {
                ids.Add(dataSource.Id);
            }
        });

        public void UnLink(DataSource dataSource) =>
            ServerFile.Change($"Unlinked {dataSource.Id} from {Type}", f => f.Situation(Type).LinkedDataSourceIds.Remove(dataSource.Id));

        public void Dispose()
        {
        }
    }

    public class NewEvent
    {
        public string SituationType { get; set; }
        public string SourceDeviceId { get; set; }
        public DateTime Time { get; set; }
        public List<KeyValuePair<string, string>> Properties { get; set; }
    }

    public class NewDataObject
    {
        public bool IsPrivate { get; set; }
        public string ClientType { get; set; }
        public string Data { get; set; }
    }

    public class DataObject
    {
        private readonly string _id;
        private string _data;

        internal DataObject(string id, string clientType, string ownerName, string data)
        {
            _id = id;
            ClientType = clientType;
            OwnerName = ownerName;
            _data = data;
        }

        public string ClientType { get; }
        public string OwnerName { get; }

        /// <summary>
        /// Setting it stores the new data on the server.
        /// </summary>
        public string Data
        {
            get => _data;
            set
            {
                ServerFile.Change($"Set data of {ClientType}", f => f.DataObjects.First(o => o.Id == _id).Data = value);
                _data = value;
            }
        }
    }
}
