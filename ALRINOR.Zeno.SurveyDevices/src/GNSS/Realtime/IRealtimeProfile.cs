using System;

namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// Realtime profile.
  /// </summary>
  internal interface IRealtimeProfile
  {
    /// <summary>
    /// Unique profile ID.
    /// </summary>
    Guid ID
    {
      // ID has no setter, so it stays fixed for the life of the profile and can serve as its key.
      get;
    }
    /// <summary>
    /// Active profile.
    /// </summary>
    bool Active
    {
      // Active and Locked are plain flags. Activate and Deactivate are the operations that change
      // the profile's state.
      get;
      set;
    }
    /// <summary>
    /// Profile locked.
    /// </summary>
    bool Locked
    {
      get;
      set;
    }
    /// <summary>
    /// Profile name
    /// </summary>
    string Name
    {
      get;
      set;
    }
    /// <summary>
    /// Profile filename
    /// </summary>
    string FileName
    {
      get;
      set;
    }
    /// <summary>
    /// Multi-lingual profile description
    /// </summary>
    string Description
    {
      get;
      set;
    }
    /// <summary>
    /// Profile type
    /// </summary>
    RealtimeProfileType Type
    {
      // Type has no setter, so a profile's kind is fixed once it is created.
      get;
    }
    /// <summary>
    /// Realtime device for the profile.
    /// </summary>
    IRealtimeDevice Device
    {
      // The device attached to this profile. It can be swapped while the profile exists.
      get;
      set;
    }
    /// <summary>
    /// Load profile.
    /// </summary>
    void Load();
    /// <summary>
    /// Save profile.
    /// </summary>
    void Save();
    /// <summary>
    /// Activate profile.
    /// </summary>
    void Activate();
    /// <summary>
    /// Deactivate profile.
    /// </summary>
    void Deactivate();
  };
}
