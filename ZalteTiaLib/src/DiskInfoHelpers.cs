using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace ZalteTia
{
    /// <summary>One SMART attribute of a physical disk, as the drive reports it.</summary>
    public class SmartAttribute
    {
        public int Id;
        public int Current;
        public int Worst;
        public int Threshold;
        public long Data;
        public bool HasData => Current != 0 || Worst != 0 || Data != 0;
    }

    /// <summary>A physical disk: whether it predicts no failure, and its SMART attributes by id.</summary>
    public class HDD
    {
        public bool IsOK = true;
        public string Model = "";
        public Dictionary<int, SmartAttribute> Attributes = new Dictionary<int, SmartAttribute>();
    }

    public class DiskInfoWmi
    {
        public string InterfaceType = "";
        public string Size = "";
    }

    public static class ConvertionHelper
    {
        public static double ConvertBytesToMegabytes(long bytes) => bytes / 1024f / 1024f;

        public static double ConvertBytesToGigabytes(long bytes) => bytes / 1024f / 1024f / 1024f;
    }

    public static class DiskInfoHelpers
    {
        // SMART attributes whose raw count above zero means sectors are failing:
        // reallocated sectors, reallocation events, pending sectors, uncorrectable sectors.
        static readonly int[] CautionAttributes = { 5, 196, 197, 198 };

        /// <summary>Volumes under one gigabyte are measured in megabytes, larger ones in gigabytes.</summary>
        public static eDiskMeasureType DiskMeasure(long bytes)
        {
            return ConvertionHelper.ConvertBytesToGigabytes(bytes) < 1 ? eDiskMeasureType.Megabyte : eDiskMeasureType.Gigabyte;
        }

        /// <summary>The SMART data WMI gives, keyed by the physical drive (\\.\PHYSICALDRIVEn).</summary>
        public static Dictionary<string, HDD> GetHddsOfPartitionsDevices()
        {
            var hdds = new Dictionary<string, HDD>();
            var byPnp = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var drives = new ManagementObjectSearcher("SELECT DeviceID, PNPDeviceID, Model FROM Win32_DiskDrive"))
                foreach (ManagementObject drive in drives.Get())
                {
                    var deviceId = (string)drive["DeviceID"];
                    hdds[deviceId] = new HDD { Model = (drive["Model"] ?? "").ToString().Trim() };
                    byPnp[((drive["PNPDeviceID"] ?? "").ToString())] = deviceId;
                }
            var scope = new ManagementScope(@"\root\WMI");
            HDD Find(ManagementObject mo)
            {
                // InstanceName is the PNP device id followed by "_0".
                var instance = (mo["InstanceName"] ?? "").ToString();
                var pnp = byPnp.Keys.FirstOrDefault(k => k.Length > 0 && instance.StartsWith(k, StringComparison.OrdinalIgnoreCase));
                return pnp == null ? null : hdds[byPnp[pnp]];
            }
            using (var status = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM MSStorageDriver_FailurePredictStatus")))
                foreach (ManagementObject mo in status.Get())
                {
                    var hdd = Find(mo);
                    if (hdd != null) hdd.IsOK = !(bool)mo["PredictFailure"];
                }
            using (var data = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM MSStorageDriver_FailurePredictData")))
                foreach (ManagementObject mo in data.Get())
                {
                    var hdd = Find(mo);
                    if (hdd == null) continue;
                    var bytes = (byte[])mo["VendorSpecific"];
                    // 30 entries of 12 bytes after a 2-byte header: id, flags(2), current, worst, raw(6), reserved.
                    for (int i = 2; i + 12 <= bytes.Length && i < 2 + 30 * 12; i += 12)
                    {
                        int id = bytes[i];
                        if (id == 0) continue;
                        hdd.Attributes[id] = new SmartAttribute
                        {
                            Id = id, Current = bytes[i + 3], Worst = bytes[i + 4],
                            Data = bytes[i + 5] | (bytes[i + 6] << 8) | (bytes[i + 7] << 16) | ((long)bytes[i + 8] << 24)
                        };
                    }
                }
            using (var thresholds = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM MSStorageDriver_FailurePredictThresholds")))
                foreach (ManagementObject mo in thresholds.Get())
                {
                    var hdd = Find(mo);
                    if (hdd == null) continue;
                    var bytes = (byte[])mo["VendorSpecific"];
                    for (int i = 2; i + 12 <= bytes.Length && i < 2 + 30 * 12; i += 12)
                        if (hdd.Attributes.TryGetValue(bytes[i], out var attribute))
                            attribute.Threshold = bytes[i + 1];
                }
            return hdds;
        }

        /// <summary>The index of the physical disk that holds the drive letter, e.g. "0".</summary>
        public static string GetPartitionNumber(char driveLetter)
        {
            var query = "ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + driveLetter + ":'} WHERE AssocClass=Win32_LogicalDiskToPartition";
            using (var partitions = new ManagementObjectSearcher(query))
                foreach (ManagementObject partition in partitions.Get())
                    return partition["DiskIndex"].ToString();
            return string.Empty;
        }

        public static DiskInfoWmi GetDiskWmiInformation(string partitionNumber)
        {
            using (var drives = new ManagementObjectSearcher("SELECT InterfaceType, Size FROM Win32_DiskDrive WHERE Index = " + int.Parse(partitionNumber)))
                foreach (ManagementObject drive in drives.Get())
                    return new DiskInfoWmi { InterfaceType = (drive["InterfaceType"] ?? "").ToString(), Size = (drive["Size"] ?? "").ToString() };
            return null;
        }

        /// <summary>A disk that predicts no failure is in caution when it counts failing sectors or an attribute fell to its threshold.</summary>
        public static bool IsDiskInCautionMode(HDD hdd)
        {
            return hdd.Attributes.Values.Any(a => (CautionAttributes.Contains(a.Id) && a.Data > 0) || (a.Threshold > 0 && a.Current <= a.Threshold));
        }

        public static bool HasSmartAttributes(HDD hdd)
        {
            return hdd.Attributes.Values.Any(a => a.HasData);
        }

        /// <summary>Whether the drive letter lies on a solid-state disk (Storage WMI MediaType 4).</summary>
        public static bool isSSD(char driveLetter)
        {
            var disk = GetPartitionNumber(driveLetter);
            var scope = new ManagementScope(@"\\.\root\Microsoft\Windows\Storage");
            using (var disks = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT MediaType FROM MSFT_PhysicalDisk WHERE DeviceId = '" + disk + "'")))
                foreach (ManagementObject mo in disks.Get())
                    return Convert.ToInt32(mo["MediaType"]) == 4;
            return false;
        }
    }
}
