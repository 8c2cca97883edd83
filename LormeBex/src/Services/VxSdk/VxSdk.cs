/*
 * Wraps one VX SDK session: Login opens it, Logout disposes it, and most other public methods
 * return early or return an empty result while no session exists. A Gpf1 association becomes a
 * door-specific copy of the situation types under external/calteto with the chosen cameras linked,
 * and the association map is also saved as JSON in a private data object owned by the logged-in
 * user. AddNewEvent injects each event under a door-specific or default situation type, then may
 * inject a second system access event picked by operation id. Most SDK calls run on worker threads
 * through Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CPPCli;
using NLog;
using Newtonsoft.Json;
using LormeBex.Extensions;
using LormeBex.Global;
using LormeBex.Models;
using LormeBex.Services.VxSdk.Types;

namespace LormeBex.Services.VxSdk
{
  internal class VxSdk : IVxSdk
  {
    /// <summary>
    /// A session exists exactly when _system is non-null, and a failed login leaves it null.
    /// </summary>
    public bool IsLoggedIn => _system != null;

    public VxSdk()
    {
      // The SDK log level is set to Debug, with logs written at the path RootDir returns, only
      // when DebugLogging returns true.
      if (Utils.I.DebugLogging())
      {
        VxGlobal.SetLogPath(Utils.I.RootDir());
        VxGlobal.SetLogLevel(CPPCli.LogLevel.Value.Debug);
      }
    }

    /// <summary>
    /// Null info is ignored, and any existing session is logged out first. Ok or AlreadyLoggedIn
    /// keeps the new system; any other result logs an error, disposes the system and leaves the
    /// service logged out. _vxInfo is stored even when the login fails.
    /// </summary>
    public async Task Login(VxInfoModel vxInfo)
    {
      if (vxInfo == null) return;

      if (_system != null) await Logout();

      _vxInfo = vxInfo;

      VXSystem system = new VXSystem(_vxInfo.VxHost, _vxInfo.VxPort, true, "<VX_SDK_INTEGRATION_KEY>");
      var r = await Task.Run(() => system.Login(_vxInfo.VxUsername, _vxInfo.VxPassword));
      switch (r)
      {
        case Results.Value.Ok:
        case Results.Value.AlreadyLoggedIn:
          break;
        default:
          Log.Error($"{r}: Unable to login to VideoXpert");
          system.Dispose();
          system = null;
          break;
      }

      _system = system;
    }

    /// <summary>
    /// Disposes the session and clears _system so that IsLoggedIn turns false, and a call while
    /// logged out only clears the cache.
    /// </summary>
    public Task Logout()
    {
      if (_system != null)
      {
        _system.Dispose();
        _system = null;
      }

      // The cached settings belong to this session, so the next login reads its own.
      _vxSettings = null;

      return Task.CompletedTask;
    }

    /// <summary>
    /// Creates only the default situation types, without a Gpf1 part, whose Type is not already on
    /// the system, leaving existing ones untouched. Errors are logged rather than thrown.
    /// </summary>
    public async Task AddDefaultSituations()
    {
      if (!IsLoggedIn) return;

      try
      {
        var newSituations = GetNewSituations();
        var allSituations = await GetSituations();
        // Deferred query that is evaluated on the worker thread when the loop below enumerates it.
        var situationsToAdd = newSituations.Where(ns => !allSituations.Any(s => s.Type == ns.Type));
        await Task.Run(() =>
        {
          foreach (var s in situationsToAdd)
            _system.AddSituation(s);
        });
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to add situations");
      }
    }

    /// <summary>
    /// Requires a session, a non-null association and a Gpf1 that passes IsValid. If situations for
    /// this Gpf1 exist, all their links are removed and the association's cameras are relinked;
    /// otherwise the full Gpf1 situation set is created and linked. Cameras whose id matches no
    /// camera data source are skipped. Last, the association replaces any stored entry for its key
    /// and the settings are saved.
    /// </summary>
    public async Task AddAssociation(CameraAssociation association)
    {
      if (!IsLoggedIn) return;

      if (association == null) return;

      if (!association.Gpf1.IsValid()) return;

      try
      {
        var dataSources = await GetDataSources();
        var allSituations = await GetSituations();
        // Matches every situation whose type contains "external/calteto/_{gpf1}_", ignoring case,
        // e.g. "external/calteto/_7_16" for gpf1 "7".
        var gpf1Situations = allSituations.Where(s => s.Type.InsensitiveContains(string.Format(Gpf1Fmt, association.Gpf1)));
        if (gpf1Situations.Any())
        {
          await Task.Run(() =>
          {
            // Unlinking everything first makes the links match the new camera list exactly, which
            // drops cameras that are no longer associated.
            foreach (var s in gpf1Situations)
            foreach (var ld in s.LinkedDataSources)
              s.UnLink(ld);

            foreach (var s in gpf1Situations)
            foreach (var ac in association.AssociatedCameras)
            {
              var ds = dataSources.FirstOrDefault(d => d.Id == ac.Id);
              if (ds != null) s.Link(ds);
            }
          });
        }
        else
        {
          var newSituations = GetNewSituations(association.Gpf1);
          await Task.Run(() =>
          {
            foreach (var s in newSituations)
              _system.AddSituation(s);

            // Each new situation is fetched back by type so that cameras can be linked to it, and
            // the using block disposes each fetched situation.
            foreach (var ns in newSituations)
            using (var situation = _system.GetSituationByType(ns.Type))
            foreach (var ac in association.AssociatedCameras)
            {
              var ds = dataSources.FirstOrDefault(d => d.Id == ac.Id);
              if (ds != null) situation.Link(ds);
            }
          });
        }

        var vxSettings = await GetVxSettings();
        // Remove before Add replaces the entry, because Add alone throws on a key that already
        // exists.
        if (vxSettings.CameraAssociations.ContainsKey(association.Gpf1))
          vxSettings.CameraAssociations.Remove(association.Gpf1);
        vxSettings.CameraAssociations.Add(association.Gpf1, association.AssociatedCameras);
        await SetVxSettings(vxSettings);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to add associations");
      }
    }

    /// <summary>
    /// Requires a session and a Gpf1 that passes IsValid. Deletes each situation whose type
    /// contains the Gpf1 marker, ignoring case, then drops the key from the stored map and saves
    /// the map even when the key was absent.
    /// </summary>
    public async Task RemoveAssociation(string gpf1)
    {
      if (!IsLoggedIn) return;

      if (!gpf1.IsValid()) return;

      try
      {
        var allSituations = await GetSituations();
        // The marker has an underscore on each side, so gpf1 "7" matches "_7_16" but not "_17_16".
        allSituations = allSituations.Where(s => s.Type.InsensitiveContains(string.Format(Gpf1Fmt, gpf1)));
        await Task.Run(() =>
        {
          foreach (var s in allSituations)
            _system.DeleteSituation(s);
        });

        var vxSettings = await GetVxSettings();
        if (vxSettings.CameraAssociations.ContainsKey(gpf1))
          vxSettings.CameraAssociations.Remove(gpf1);
        await SetVxSettings(vxSettings);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while attempting to remove situations");
      }
    }

    /// <summary>
    /// Returns one CameraInfo per camera data source. The list is empty when logged out or when
    /// fetching fails, since GetDataSources logs and swallows its own errors.
    /// </summary>
    public async Task<IEnumerable<CameraInfo>> GetCameras()
    {
      var cameraInfos = new List<CameraInfo>();
      if (!IsLoggedIn) return cameraInfos;

      try
      {
        var dataSources = await GetDataSources();
        foreach (var ds in dataSources)
          cameraInfos.Add(new CameraInfo(ds));
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to get all cameras");
      }
      
      return cameraInfos;
    }

    /// <summary>
    /// Ignored when logged out or given null. Injects the event with its properties under a type
    /// built from the operation id, then injects a mapped system access event when MapEvent finds
    /// one. Each injection is stamped with the current UTC time, and a non-Ok result is logged as a
    /// warning without stopping the second injection.
    /// </summary>
    public async Task AddNewEvent(NewVxEvent caltetoEvent)
    {
      if (!IsLoggedIn) return;

      if (caltetoEvent == null) return;

      string situationGpf1Part = string.Empty;
      var vxSettings = await GetVxSettings();
      // Door-specific situation types are used only when that door has a stored association;
      // otherwise the event goes to the default type, e.g. "external/calteto/16" rather than
      // "external/calteto/_7_16".
      if (vxSettings.CameraAssociations.Any(ca => ca.Key == caltetoEvent.Gpf1))
        situationGpf1Part = $"_{caltetoEvent.Gpf1}_";

      // The operation id is used as text, so any id forms a type, but AllSituations creates
      // situations only for ids 1–129, 1000–1005 and 2000–2005.
      string situationType = $"{SituationBaseName}/{situationGpf1Part}{caltetoEvent.OperationId}";

      var newEvent = new NewEvent
      {
        SituationType = situationType,
        SourceDeviceId = caltetoEvent.SourceDeviceId,
        Time = DateTime.UtcNow,
        Properties = caltetoEvent.Properties
      };

      Results.Value r;
      try
      {
        r = await Task.Run(() => _system.InjectEvent(newEvent));
        if (r != Results.Value.Ok)
          Log.Warn($"{r}: Unable to inject Calteto event into VX");
        else Log.Debug("Successfully injected Calteto event into VX");

        var mappedEvent = MapEvent(caltetoEvent);
        if (mappedEvent != null)
        {
          r = await Task.Run(() => _system.InjectEvent(mappedEvent));
          if (r != Results.Value.Ok)
            Log.Warn($"{r}: Unable to inject Calteto System event into VX");
          else Log.Debug("Successfully injected Calteto System event into VX");
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to add new event");
      }
    }

    /// <summary>
    /// Maps a numeric operation id to one system access event type by checking the opened, denied,
    /// closed, propped and forced lists in that order. Null input, non-numeric ids and ids in no
    /// list return null. For example, id "62" yields system/access_door_propped and id "57" yields
    /// null.
    /// </summary>
    private NewEvent MapEvent(NewVxEvent caltetoEvent)
    {
      if (caltetoEvent == null) return null;

      if (!int.TryParse(caltetoEvent.OperationId, out var operationId)) return null;

      NewEvent mappedEvent = null;
      if (DoorOpeningEvents.Any(oid => oid == operationId))
      {
        mappedEvent = new NewEvent
        {
          SituationType = DoorOpenedEvent,
          SourceDeviceId = caltetoEvent.SourceDeviceId,
          Time = DateTime.UtcNow
        };
      }
      else if (AccessDeniedEvents.Any(did => did == operationId))
      {
        mappedEvent = new NewEvent
        {
          SituationType = AccessDeniedEvent,
          SourceDeviceId = caltetoEvent.SourceDeviceId,
          Time = DateTime.UtcNow
        };
      }
      else if (DoorClosingEvents.Any(cid => cid == operationId))
      {
        mappedEvent = new NewEvent
        {
          SituationType = DoorClosedEvent,
          SourceDeviceId = caltetoEvent.SourceDeviceId,
          Time = DateTime.UtcNow
        };
      }
      else if (DoorProppedEvents.Any(pid => pid == operationId))
      {
        mappedEvent = new NewEvent
        {
          SituationType = DoorProppedEvent,
          SourceDeviceId = caltetoEvent.SourceDeviceId,
          Time = DateTime.UtcNow
        };
      }
      else if (DoorForcedEvents.Any(fid => fid == operationId))
      {
        mappedEvent = new NewEvent
        {
          SituationType = DoorForcedEvent,
          SourceDeviceId = caltetoEvent.SourceDeviceId,
          Time = DateTime.UtcNow
        };
      }

      if (mappedEvent != null)
      {
        // Only DoorName and DoorExtID carry over, renamed to access_point_name and
        // access_point_id; each is added only when present, using its first matching pair.
        var mappedProperties = new List<KeyValuePair<string, string>>();

        var door = caltetoEvent.Properties.FirstOrDefault(kv => kv.Key == "DoorName");
        // A default KeyValuePair has a null Key, which is how a missing property is detected.
        if (door.Key != null) mappedProperties.Add(new KeyValuePair<string, string>("access_point_name", door.Value));
        door = caltetoEvent.Properties.FirstOrDefault(kv => kv.Key == "DoorExtID");
        if (door.Key != null) mappedProperties.Add(new KeyValuePair<string, string>("access_point_id", door.Value));

        mappedEvent.Properties = mappedProperties;
      }

      return mappedEvent;
    }

    /// <summary>
    /// Returns the current SDK user wrapped in VxUser, or null when logged out or when the SDK
    /// reports no current user.
    /// </summary>
    public async Task<VxUser> GetUser()
    {
      VxUser user = null;
      if (!IsLoggedIn) return user;

      var u = await Task.Run(() => _system.Currentuser);
      if (u != null) user = new VxUser(u);

      return user;
    }

    /// <summary>
    /// Uses the cached copy if SetVxSettings stored one, and otherwise loads the JSON data object.
    /// Never returns null, falling back to empty settings when nothing is stored or when logged
    /// out. A loaded copy is not cached, so each call without a cached copy queries the SDK again.
    /// </summary>
    public async Task<VxSettings> GetVxSettings()
    {
      var vxSettings = _vxSettings;
      if (vxSettings == null)
        vxSettings = await GetData<VxSettings>(DataObjectClientTypeId);

      return vxSettings ?? new VxSettings();
    }

    /// <summary>
    /// Caches before saving, so GetVxSettings returns these settings even when SaveData skips the
    /// save for lack of a session. Null becomes empty settings.
    /// </summary>
    public async Task SetVxSettings(VxSettings vxSettings)
    {
      _vxSettings = vxSettings ?? new VxSettings();
      await SaveData(DataObjectClientTypeId, _vxSettings);
    }

    /// <summary>
    /// Serializes data to JSON and stores it in the user's data object for id. It creates a private
    /// data object when none exists and otherwise assigns the JSON to the existing object's Data.
    /// It does nothing when logged out, when data is null or when the JSON fails IsValid.
    /// </summary>
    public async Task SaveData<T>(string id, T data)
    {
      if (!IsLoggedIn || data == null) return;

      var json = JsonConvert.SerializeObject(data);
      if (!json.IsValid()) return;

      var dataObject = await GetDataObject(id);
      if (dataObject == null)
      {
        var newDataObject = new NewDataObject
        {
          IsPrivate = true,
          ClientType = id,
          Data = json
        };
        await Task.Run(() => _system.AddDataObject(newDataObject));
      }
      else dataObject.Data = json;
    }

    /// <summary>
    /// Returns default(T) when logged out or when the user has no data object for id. Otherwise it
    /// deserializes the stored JSON, and Json.NET throws on malformed text.
    /// </summary>
    public async Task<T> GetData<T>(string id)
    {
      var data = default(T);
      if (!IsLoggedIn) return data;

      var dataObject = await GetDataObject(id);
      if (dataObject != null)
        data = JsonConvert.DeserializeObject<T>(dataObject.Data);

      return data;
    }

    /// <summary>
    /// Picks the first data object whose ClientType equals id and whose non-empty OwnerName equals
    /// the current user's Name. Returns null if none matches. Unlike GetDataObjects, this method
    /// does not catch SDK errors, so they reach the caller.
    /// </summary>
    private async Task<DataObject> GetDataObject(string id)
    {
      var user = await GetUser();
      var dataObjects = await Task.Run(() => _system.GetDataObjects());
      var dataObject = dataObjects.FirstOrDefault(obj => obj.ClientType == id && obj.OwnerName.IsValid() && obj.OwnerName == user.Name);
      return dataObject;
    }

    /// <summary>
    /// Returns an empty list when logged out or when the SDK call throws, and logs the error.
    /// </summary>
    private async Task<IEnumerable<DataObject>> GetDataObjects()
    {
      var dataObjects = new List<DataObject>();
      if (!IsLoggedIn) return dataObjects;

      try
      {
        dataObjects = await Task.Run(() => _system.GetDataObjects());
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to get all data objects");
      }
      
      return dataObjects;
    }

    /// <summary>
    /// Fetches only camera-type data sources, and returns an empty list when logged out or on a
    /// logged error.
    /// </summary>
    private async Task<IEnumerable<DataSource>> GetDataSources()
    {
      var dataSources = new List<DataSource>();
      if (!IsLoggedIn) return dataSources;

      try
      {
        dataSources = await Task.Run(() => _system.GetDataSourcesByType(DataSource.Types.Camera));
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to get all dataSources");
      }
      
      return dataSources;
    }

    /// <summary>
    /// Returns every situation on the system, or an empty list when logged out or when the call
    /// throws.
    /// </summary>
    private async Task<IEnumerable<Situation>> GetSituations()
    {
      var situations = new List<Situation>();
      if (!IsLoggedIn) return situations;

      try
      {
        situations = await Task.Run(() => _system.GetSituations());
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Threw while trying to get all situations");
      }
      
      return situations;
    }

    /// <summary>
    /// Builds situation type names for ids 1–129, 1000–1005 and 2000–2005, 141 in all. A valid gpf1
    /// adds its marker, e.g. gpf1 "7" gives "external/calteto/_7_1" through
    /// "external/calteto/_7_2005"; otherwise the names look like "external/calteto/1".
    /// </summary>
    private IEnumerable<string> AllSituations(string gpf1 = "")
    {
      gpf1 = gpf1.IsValid() ? $"_{gpf1}_" : string.Empty;

      var situations = new List<string>();
      for (int i = 1; i < 130; i++)
        situations.Add($"{SituationBaseName}/{gpf1}{i}");
      for (int i = 1000; i < 1006; i++)
        situations.Add($"{SituationBaseName}/{gpf1}{i}");
      for (int i = 2000; i < 2006; i++)
        situations.Add($"{SituationBaseName}/{gpf1}{i}");

      return situations;
    }

    /// <summary>
    /// Wraps each name from AllSituations in a NewSituation with the same fixed options: logged and
    /// notified, severity 5, no acknowledgement needed, no audible alert, and AutoAcknowledge set
    /// to 60.
    /// </summary>
    private IEnumerable<NewSituation> GetNewSituations(string gpf1 = "")
    {
      var newSituations = new List<NewSituation>();
      foreach (var s in AllSituations(gpf1))
      {
        var newSituation = new NewSituation
        {
          IsAckNeeded = false,
          ShouldAudiblyNotify = false,
          AutoAcknowledge = 60,
          ShouldLog = true,
          ShouldNotify = true,
          Severity = 5,
          Type = s
        };
        newSituations.Add(newSituation);
      }

      return newSituations;
    }

    /// <summary>
    /// Connection details from the last Login call, kept even when that login failed.
    /// </summary>
    private VxInfoModel _vxInfo;
    private VXSystem _system;
    /// <summary>
    /// Settings cache that only SetVxSettings fills and Logout clears, while GetVxSettings reads it
    /// without ever filling it.
    /// </summary>
    private VxSettings _vxSettings;
    private static Logger Log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Format of the Gpf1 marker in situation types, where gpf1 "7" gives "external/calteto/_7_".
    /// </summary>
    private static string Gpf1Fmt = SituationBaseName + "/_{0}_";

    private const string SituationBaseName = "external/calteto";
    /// <summary>
    /// ClientType that identifies the stored VxSettings data object among the user's data objects.
    /// </summary>
    private const string DataObjectClientTypeId = "D3AF89EF-44A1-4393-8C09-99D3D9FDA845";

    /// <summary>
    /// System access event types that MapEvent uses for the second injected event.
    /// </summary>
    private const string DoorOpenedEvent = "system/access_door_opened";
    private const string AccessDeniedEvent = "system/access_denied";
    private const string DoorClosedEvent = "system/access_door_closed";
    private const string DoorProppedEvent = "system/access_door_propped";
    private const string DoorForcedEvent = "system/access_door_forced";

    /// <summary>
    /// Operation ids for each mapped event type, where no id appears in more than one list.
    /// </summary>
    private static readonly int[] DoorOpeningEvents = { 16, 17, 18, 19, 20, 21, 22, 25, 26, 27, 28, 29 };
    private static readonly int[] AccessDeniedEvents = { 81, 82, 83, 84, 85, 87, 88, 89, 90, 92, 93, 95, 96, 97, 98, 100, 101, 102, 103 };
    private static readonly int[] DoorClosingEvents = { 33, 34, 35, 36 };
    private static readonly int[] DoorProppedEvents = { 62 };
    private static readonly int[] DoorForcedEvents = { 56, 58 };
  }
}
