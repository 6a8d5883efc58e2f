/*
 * Builds and searches the set of known devices. GetDevices always puts the PC device first. Then,
 * only when the device folder exists and RapiHook.RapiAvaliable is true, it loads every file in
 * that folder through RapiDevice.LoadFromFile inside RapiDevice.WrapInRapi. Lookups scan the list
 * in order, return the first match, and return null or false when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARRALIA.Util;
using GARRALIA.Project;

namespace GARRALIA.FieldCast
{
    /// <summary>
    /// A simple factory design pattern to create device instances from
    /// some of our cumbersome data sources.
    /// </summary>
    public class DeviceList : List<Device>
    {
        public static DeviceList GetDevices()
        {
            try
            {
                var result = new DeviceList();
                result.Add(PCDevice.Instance);
                if (Directory.Exists(Configuration.Instance.DeviceDirectory) &&
                    RapiHook.RapiAvaliable)
                {
                    // GetFiles is called with no pattern, so every file goes to LoadFromFile,
                    // whatever its extension, in the order the file system returns.
                    string[] deviceFileList = Directory.GetFiles(Configuration.Instance.DeviceDirectory);
                    RapiDevice.WrapInRapi(() =>
                                             {
                                                 foreach (string file in deviceFileList)
                                                 {
                                                     result.Add(RapiDevice.LoadFromFile(file));
                                                 }
                                             });
                }
                return result;
            }
            catch (Exception e)
            {
                // Any failure is rethrown wrapped, so callers never get a partial list, not even
                // the PC device alone.
                throw new Exception("Error getting device list", e);
            }
        }

        /// <summary>
        /// This overload sits beside List&lt;Device&gt;.Contains(Device); passing a Guid selects
        /// this ID scan.
        /// </summary>
        public bool Contains(Guid deviceID)
        {
            try
            {
                foreach (Device column in this)
                {
                    if (column.DeviceID == deviceID)
                        return true;
                }
                return false;
            }
            catch (Exception e) { throw new Exception("DeviceList::ContainsDevice(GUID), unexpected error.", e); }
        }

        public bool ContainsDevice(string deviceName)
        {
            try
            {
                foreach (Device column in this)
                {
                    // Plain string equality, so names match ordinally and case-sensitively; among
                    // duplicate names, the first in list order counts.
                    if (column.Name == deviceName)
                        return true;
                }
                return false;
            }
            catch (Exception e) { throw new Exception("DeviceList::ContainsDevice(string), unexpected error.", e); }
        }

        /// <summary>
        /// Unlike List's int indexer, this ID indexer returns null rather than throwing when
        /// nothing matches.
        /// </summary>
        public Device this[Guid deviceID]
        {
            get
            {
                try
                {
                    foreach (Device column in this)
                    {
                        if (column.DeviceID == deviceID)
                            return column;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    throw new Exception("DeviceList::GetDevice(GUID), unexpected error.", e);
                }
            }
        }

        public Device GetDevice(string deviceName)
        {
            try
            {
                foreach (Device column in this)
                {
                    if (column.Name == deviceName)
                        return column;
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception("DeviceList::GetDevice(string), unexpected error.", e);
            }
        }
    }
}
