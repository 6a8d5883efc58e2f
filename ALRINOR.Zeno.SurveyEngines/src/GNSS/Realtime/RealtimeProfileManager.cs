/*
 * Keeps an ordered in-memory list of realtime profiles loaded from XML files in a folder, and
 * tracks one current profile. LoadProfiles keeps files that have a Root/ProfileDefinition node and
 * load into a profile whose Type is not None, and it keeps only the first profile named "SBAS".
 * The first Active profile found becomes current. The CurrentProfile setter deactivates the old
 * profile, raises OnCurrentProfileChanged and activates the new one. ScanProfiles starts a thread
 * that disconnects the current device, then tries each Active profile in list order until one
 * device connects. Other list operations find profiles by their Guid ID through QueryProfile or
 * SearchProfile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Manages the realtime profiles stored in the profile folder.
    /// </summary>
    internal class RealtimeProfileManager
    {
        /// <summary>
        /// Compared with profile.Name in LoadProfiles to spot duplicate SBAS profiles.
        /// </summary>
        private string c_strSbasProfileName = "SBAS";
        private string m_strStoragePath;
        private IRealtimeProfile m_RealtimeProfile;
        private List<IRealtimeProfile> m_lstProfiles = new List<IRealtimeProfile>();
        /// <summary>
        /// Used by CreateProfile to join the storage path and the file name.
        /// </summary>
        private string m_strDirSep = Path.DirectorySeparatorChar.ToString();

        public event RealtimeProfileManagerEvents.OnProfileScanProgressEventHandler OnProfileScanProgress;
        public event RealtimeProfileManagerEvents.OnCurrentProfileChangedEventHandler OnCurrentProfileChanged;

        public RealtimeProfileManager()
        {
        }

        public RealtimeProfileManager(string strPath)
            : this()
        {
            this.StoragePath = strPath;
        }

        public int Count
        {
            get { return m_lstProfiles.Count; }
        }

        public string StoragePath
        {
            get { return m_strStoragePath; }
            set { m_strStoragePath = value; }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for positions outside 0 to Count - 1.
        /// </summary>
        public IRealtimeProfile this[int pos]
        {
            get { return m_lstProfiles[pos]; }
        }

        /// <summary>
        /// Gets or sets the active profile. The previous profile is deactivated when the profile changes.
        /// </summary>
        public IRealtimeProfile CurrentProfile
        {
            get { return m_RealtimeProfile; }
            set
            {
                bool bChanged = false;
                // A change is a non-null value that does not Equals the current one, or null
                // replacing a non-null profile. Setting the same profile again skips Deactivate,
                // the event and Activate.
                if ((value != null && !value.Equals(m_RealtimeProfile)) || (value == null && m_RealtimeProfile != null))
                {
                    if (m_RealtimeProfile != null)
                    {
                        m_RealtimeProfile.Active = false;
                        // The old profile is deactivated before the event is raised. The event
                        // receives the new value, which may be null.
                        m_RealtimeProfile.Deactivate();
                    }
                    if (OnCurrentProfileChanged != null)
                        OnCurrentProfileChanged(value);
                    bChanged = true;
                }

                m_RealtimeProfile = value;
                if (m_RealtimeProfile != null)
                {
                    // Active is set to true on every set. Activate runs only when the profile
                    // actually changed.
                    m_RealtimeProfile.Active = true;
                    if (bChanged)
                        m_RealtimeProfile.Activate();
                }
            }
        }

        public void Clear()
        {
            // Only the list is emptied; CurrentProfile keeps its value.
            m_lstProfiles.Clear();
        }

        /// <summary>
        /// Connects to the first active profile on a background thread.
        /// </summary>
        public void ScanProfiles()
        {
            // Returns at once. The scan result is reported only through OnProfileScanProgress and
            // CurrentProfile changes.
            Thread thrdScan = new Thread(new ThreadStart(ScanForActiveProfiles));
            thrdScan.Start();
        }

        public void LoadProfiles()
        {
            LoadProfiles(null);
        }

        /// <summary>
        /// Loads the profiles from the given folder, or from the storage path when no folder is given.
        /// </summary>
        public void LoadProfiles(string strFolder)
        {
            // Directory.GetFiles throws when the folder does not exist; that exception is not
            // caught here.
            string[] arrFiles = Directory.GetFiles(string.IsNullOrEmpty(strFolder) ? m_strStoragePath : strFolder, "*.xml");
            if (arrFiles == null) return;

            bool bSbasProfileFound = false;
            foreach (string strFile in arrFiles)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(strFile);
                    // Files that fail to parse as XML, or that lack Root/ProfileDefinition, are
                    // skipped without notice.
                    if (xmlDoc.SelectSingleNode("Root/ProfileDefinition") == null)
                        continue;
                }
                catch (Exception)
                {
                    continue;
                }

                IRealtimeProfile profile = new RealtimeProfile();
                profile.FileName = strFile;
                try
                {
                    profile.Load();
                }
                catch (Exception)
                {
                    continue;
                }

                if (profile.Type == RealtimeProfileType.None)
                    continue;

                // Only the first "SBAS" profile met in this call is kept. Files of later SBAS
                // profiles are deleted from disk, and delete errors are ignored.
                if (!bSbasProfileFound)
                {
                    if (profile.Name == c_strSbasProfileName)
                        bSbasProfileFound = true;
                }
                else if (profile.Name == c_strSbasProfileName)
                {
                    // Only one SBAS profile is kept.
                    try
                    {
                        File.Delete(profile.FileName);
                    }
                    catch
                    {
                    }
                    continue;
                }

                // InsertProfile throws on a duplicate ID and nothing here catches it, so reloading
                // without Clear stops at the first profile already in the list.
                InsertProfile(m_lstProfiles.Count, profile);
                // The first Active profile goes through the setter and is activated. Later Active
                // profiles only have their flag cleared in memory, not in their files.
                if (m_RealtimeProfile == null && profile.Active)
                    CurrentProfile = profile;
                else if (m_RealtimeProfile != null && profile.Active)
                    profile.Active = false;
            }
        }

        /// <summary>
        /// Reorders the profiles according to the given list of profile IDs.
        /// </summary>
        public void RearrangeProfileList(Guid[] arrProfileIds)
        {
            try
            {
                if (m_lstProfiles.Count <= 1 || arrProfileIds.Length <= 1) return;

                int nIndex = -1;
                int nNewPos = 0;
                // Each found ID moves to the next slot at the front, in the given order; unknown
                // IDs are skipped. Example: [A,B,C] with [C,A] gives [C,A,B] after C, and A then
                // stays at index 1.
                foreach (Guid id in arrProfileIds)
                {
                    IRealtimeProfile profile = SearchProfile(id, out nIndex);
                    if (nIndex >= 0 && profile != null)
                    {
                        m_lstProfiles.RemoveAt(nIndex);
                        m_lstProfiles.Insert(nNewPos, profile);
                        nNewPos++;
                    }
                }

                // The first Active profile in the new order becomes current; all exceptions in the
                // method are swallowed.
                foreach (IRealtimeProfile profile in m_lstProfiles)
                {
                    if (profile.Active)
                    {
                        CurrentProfile = profile;
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        public IRealtimeProfile CreateProfile()
        {
            if (string.IsNullOrEmpty(m_strStoragePath))
                throw new Exception("Folder not set.");

            IRealtimeProfile profile = new RealtimeProfile();
            // With storage path "/p" this gives "/p/./Profile{guid}.xml", and "B" puts braces
            // around the GUID. The profile is not added to the list; AddProfile does that.
            profile.FileName = string.Format("{0}{1}.{1}Profile{2}.xml", m_strStoragePath, m_strDirSep, profile.ID.ToString("B"));
            return profile;
        }

        public IRealtimeProfile QueryProfile(Guid ID)
        {
            foreach (IRealtimeProfile profile in m_lstProfiles)
            {
                if (profile.ID.CompareTo(ID) == 0)
                    return profile;
            }
            return null;
        }

        /// <summary>
        /// Matches either the ID or the name, so a different profile with the same name also
        /// counts.
        /// </summary>
        public bool ProfileExists(Guid ID, string strProfileName)
        {
            foreach (IRealtimeProfile profile in m_lstProfiles)
            {
                if (profile.ID.CompareTo(ID) == 0 || profile.Name == strProfileName)
                    return true;
            }
            return false;
        }

        public void AddProfile(IRealtimeProfile Profile)
        {
            if (QueryProfile(Profile.ID) != null)
                throw new Exception("Profile already exists");
            m_lstProfiles.Add(Profile);
        }

        public void InsertProfile(int Index, IRealtimeProfile Profile)
        {
            // Throws on a duplicate ID. Index must lie between 0 and Count, or List.Insert throws.
            if (QueryProfile(Profile.ID) != null)
                throw new Exception("Profile already exists");
            m_lstProfiles.Insert(Index, Profile);
        }

        public void MoveProfile(Guid ID, int ToIndex)
        {
            int nIndex;
            IRealtimeProfile profile = SearchProfile(ID, out nIndex);
            if (profile == null)
                throw new Exception("Profile not found");
            // ToIndex refers to the list after removal; moving A to 2 in [A,B,C] gives [B,C,A]. An
            // unknown ID throws before anything changes.
            m_lstProfiles.RemoveAt(nIndex);
            m_lstProfiles.Insert(ToIndex, profile);
        }

        public void RemoveProfile(Guid ID)
        {
            try
            {
                int nIndex;
                // For an unknown ID, the null profile makes the delete and the ID comparison
                // throw, and both catches swallow it, so nothing changes.
                IRealtimeProfile profile = SearchProfile(ID, out nIndex);
                if (profile != null)
                    m_lstProfiles.RemoveAt(nIndex);

                try
                {
                    File.Delete(profile.FileName);
                }
                catch
                {
                }

                if (CurrentProfile != null)
                {
                    // Clearing through the setter deactivates the removed profile and raises
                    // OnCurrentProfileChanged with null.
                    if (CurrentProfile.ID.CompareTo(profile.ID) == 0)
                        CurrentProfile = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ScanForActiveProfiles()
        {
            try
            {
                if (CurrentProfile != null)
                {
                    // The current device is disconnected before the scan so that only one device
                    // tries to connect.
                    IRealtimeDevice currentDevice = CurrentProfile.Device;
                    if (currentDevice != null)
                        currentDevice.Disconnect();
                }

                if (m_lstProfiles.Count <= 0) return;

                for (int i = 0; i < m_lstProfiles.Count; i++)
                {
                    IRealtimeProfile profile = m_lstProfiles[i];
                    if (!profile.Active) continue;

                    IRealtimeDevice device = profile.Device;
                    if (device == null) continue;

                    if (OnProfileScanProgress != null)
                        OnProfileScanProgress(profile, profile.Name);

                    // Each candidate becomes current before Connect is tried. If every connect
                    // fails, the last one tried remains current.
                    CurrentProfile = profile;
                    try
                    {
                        device.Connect();
                        // Stops at the first device that connects without throwing.
                        return;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private IRealtimeProfile SearchProfile(Guid ID, out int iIndex)
        {
            // -1 and null mean the ID was not found.
            iIndex = -1;
            for (int i = 0; i < m_lstProfiles.Count; i++)
            {
                if (m_lstProfiles[i].ID.CompareTo(ID) == 0)
                {
                    iIndex = i;
                    return m_lstProfiles[i];
                }
            }
            return null;
        }
    }
}
