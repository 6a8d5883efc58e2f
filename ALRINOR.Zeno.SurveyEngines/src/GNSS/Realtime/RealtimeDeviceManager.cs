/*
 * Keeps in-memory lists of mobile phones and radios for realtime use and stores both in one XML
 * file under SettingsPath. Adds and removes match devices by their Guid ID and set a dirty flag
 * that Load and Save clear, so IsDirty reports unsaved changes. Load replaces both lists from the
 * file, and Save rewrites the whole file from them, using the same section-name constants that
 * Load reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using ALRINOR.Zeno;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    internal class RealtimeDeviceManager
    {
        const string    c_strMobilePhones = "MobilePhones";
        const string    c_strFile = "RealtimeDevices.xml";
        const string    c_strRadioDevices = "Radios";

        /// <summary>
        /// Set by every add, every clear and every successful remove, including clears of an
        /// already-empty list; only Load and Save reset it.
        /// </summary>
        bool        m_bDirty = false;
        string      m_strSettingsPath;
        List<ALRINOR.Zeno.Devices.IMobilePhone> m_lstMobilePhones = new List<ALRINOR.Zeno.Devices.IMobilePhone>();
        List<ALRINOR.Zeno.Devices.IRadio> m_lstRadios = new List<ALRINOR.Zeno.Devices.IRadio>();

        /// <summary>
        /// Leaves SettingsPath null; because the file name is built by concatenation, where null
        /// counts as empty, the path should be set before Load or Save.
        /// </summary>
        public RealtimeDeviceManager()
        {
        }

        /// <summary>
        /// Validates through SettingsPath, so a null or empty path throws here.
        /// </summary>
        public RealtimeDeviceManager(string strPath)
        {
            SettingsPath = strPath;
        }

        public string SettingsPath
        {
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException();
                else
                    m_strSettingsPath = value;
            }

            get
            {
                return m_strSettingsPath;
            }
        }

        public bool IsDirty()
        {
            return m_bDirty;
        }

        /// <summary>
        /// Throws when a phone with the same ID is already in the list, before the list or the
        /// dirty flag changes; a null phone skips the ID comparison and is added.
        /// </summary>
        public void AddPhone(ALRINOR.Zeno.Devices.IMobilePhone Phone)
        {
            foreach (ALRINOR.Zeno.Devices.IMobilePhone mp in m_lstMobilePhones)
            {
                if (Phone != null && mp.ID.CompareTo(Phone.ID) == 0)
                {
                    throw new System.Exception("Device already exists");
                }
            }
            // Additions and removals set this flag, so IsDirty reports any change since the last
            // Load or Save.
            m_bDirty = true;
            m_lstMobilePhones.Add(Phone);
        }

        public void AddRadio(ALRINOR.Zeno.Devices.IRadio Radio)
        {
            foreach (ALRINOR.Zeno.Devices.IRadio r in m_lstRadios)
            {
                if (Radio != null && r.ID.CompareTo(Radio.ID) == 0)
                {
                    throw new System.Exception("Device already exists");
                }
            }
            m_bDirty = true;
            m_lstRadios.Add(Radio);
        }

        /// <summary>
        /// ToArray copies the list, so changing the returned array leaves the stored list alone,
        /// though the device objects themselves are shared.
        /// </summary>
        public ALRINOR.Zeno.Devices.IMobilePhone[] GetPhones()
        {
            return m_lstMobilePhones.ToArray();
        }

        public ALRINOR.Zeno.Devices.IRadio[] GetRadios()
        {
            return m_lstRadios.ToArray();
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public ALRINOR.Zeno.Devices.IRadio GetRadio(int nIndex)
        {
            return m_lstRadios[nIndex];
        }

        public void ClearAll()
        {
            m_lstMobilePhones.Clear();
            m_lstRadios.Clear();
            m_bDirty = true;
        }

        public void RemoveAllPhones()
        {
            m_lstMobilePhones.Clear();
            m_bDirty = true;
        }

        public void RemoveAllRadios()
        {
            m_lstRadios.Clear();
            m_bDirty = true;
        }

        public int NumberOfPhones
        {
            get
            {
                return m_lstMobilePhones.Count;
            }
        }

        public int NumberOfRadios
        {
            get
            {
                return m_lstRadios.Count;
            }
        }

        public void Load()
        {
            // Both lists are cleared first, so a missing file, or a section that deserializes to
            // null, leaves that list empty while the dirty flag still ends cleared.
            m_lstRadios.Clear();
            m_lstMobilePhones.Clear();

            // With a settings path of Settings the name becomes Settings\.\RealtimeDevices.xml;
            // the dot segment refers to the same directory.
            string strFileName = m_strSettingsPath + "\\.\\" + c_strFile;
            if (File.Exists(strFileName))
            {
                using (FileStream fs = File.Open(strFileName, FileMode.Open, FileAccess.Read))
                {
                    using (XmlFormatter fmt = new XmlFormatter(XmlFormatter.CreateReader(fs)))
                    {
                        // The same type array is passed to both Deserialize calls, naming the two
                        // list types together with the concrete device and connection classes.
                        Type[] lstTypes = new Type[] { 
                                  typeof(List<ALRINOR.Zeno.Devices.IRadio>),
                                  typeof(List<ALRINOR.Zeno.Devices.IMobilePhone>),
                                  typeof(BeaconRadio),
                                  typeof(CGRRadio),
                                  typeof(Radio),
                                  typeof(SBASDevice),
                                  typeof(MobilePhone),
                                  typeof(ATCommands), 
                                  typeof(ComPortConnection), 
                                  typeof(BluetoothConnection), 
                                  typeof(InternalGSMConnection),
                                  typeof(SBASConnection),
                                  typeof(RadioConnection),
                                  typeof(DialUpConnection),
                                  typeof(InternetConnectionAPN),
                                  typeof(InternetConnectionDialUp),
                                  typeof(InternetConnectionActive)};

                        // Each section is read under the name that Save wrote it with; a null
                        // result keeps the list that was just cleared.
                        List<ALRINOR.Zeno.Devices.IMobilePhone> lstPhones = (List<ALRINOR.Zeno.Devices.IMobilePhone>)fmt.Deserialize(c_strMobilePhones, lstTypes);
                        if (lstPhones != null)
                            m_lstMobilePhones = lstPhones;

                        List<ALRINOR.Zeno.Devices.IRadio> lstRadios = (List<ALRINOR.Zeno.Devices.IRadio>)fmt.Deserialize(c_strRadioDevices, lstTypes);
                        if (lstRadios != null)
                            m_lstRadios = lstRadios;
                    }
                }
            }
            m_bDirty = false;
        }

        public void Save()
        {
            string strFileName = m_strSettingsPath + "\\.\\" + c_strFile;

            // FileMode.Create truncates an existing file, so each Save replaces the previous
            // contents with the current lists inside a single Root element.
            using (FileStream fs = File.Open(strFileName, FileMode.Create, FileAccess.Write))
            {
                using (XmlFormatter fmt = new XmlFormatter(XmlFormatter.CreateWriter(fs)))
                {
                    XmlWriter xw = fmt.Writer;
                    xw.WriteStartElement("Root");
                    fmt.Serialize(c_strMobilePhones, m_lstMobilePhones);
                    fmt.Serialize(c_strRadioDevices, m_lstRadios);
                    xw.WriteEndElement();
                    // Flushes the writer before the formatter and the stream are disposed.
                    xw.Flush();
                }
            }
            m_bDirty = false;
        }

        /// <summary>
        /// Removes only the first device whose ID matches, and an unknown ID changes nothing, not
        /// even the dirty flag. The match is found before Remove is called because the list cannot
        /// be changed while foreach is enumerating it.
        /// </summary>
        public void RemovePhone(Guid Id)
        {
            Zeno.Devices.IMobilePhone mp = null;
            foreach (Zeno.Devices.IMobilePhone device in m_lstMobilePhones)
            {
                if (device.ID.CompareTo(Id) == 0)
                {
                    mp = device;
                    break;
                }
            }

            if (mp != null)
            {
                m_lstMobilePhones.Remove(mp);
                m_bDirty = true;
            }
        }

        public void RemoveRadio(Guid Id)
        {
            Zeno.Devices.IRadio radio = null;
            foreach (Zeno.Devices.IRadio device in m_lstRadios)
            {
                if (device.ID.CompareTo(Id) == 0)
                {
                    radio = device;
                    break;
                }
            }

            if (radio != null)
            {
                m_lstRadios.Remove(radio);
                m_bDirty = true;
            }
        }
    }
}
