using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using OpenHardwareMonitor.Hardware;

namespace ZalteTia
{
    /// <summary>CPU load in percent, from the Processor / % Processor Time / _Total counter.</summary>
    public static class CpuDetection
    {
        // One counter for the process: each reading is the load since the previous one.
        static PerformanceCounter counter;

        public static float GetCpu()
        {
            if (counter == null)
            {
                counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                counter.NextValue();
            }
            return Math.Min(100f, Math.Max(0f, counter.NextValue()));
        }
    }

    /// <summary>CPU temperature in °C from the temperature sensors, as RefreshSensorData reads them; 0 when there is none.</summary>
    public static class CpuHotDetection
    {
        public static float GetHotCpu()
        {
            var computer = new Computer { CPUEnabled = true };
            computer.Open();
            try
            {
                float hottest = 0;
                foreach (var hardware in computer.Hardware.Where(h => h.HardwareType == HardwareType.CPU))
                {
                    hardware.Update();
                    foreach (var sensor in hardware.Sensors)
                        if (sensor.SensorType == SensorType.Temperature && sensor.Value > hottest)
                            hottest = sensor.Value.Value;
                }
                return hottest;
            }
            finally
            {
                computer.Close();
            }
        }
    }

    /// <summary>Occupied physical memory in percent.</summary>
    public static class RamDetection
    {
        public static double RamPercentOccupied()
        {
            var info = new Microsoft.VisualBasic.Devices.Computer().Info;
            return 100.0 * (info.TotalPhysicalMemory - info.AvailablePhysicalMemory) / info.TotalPhysicalMemory;
        }
    }

    /// <summary>How long the user has not touched keyboard or mouse.</summary>
    public static class InputTimer
    {
        [StructLayout(LayoutKind.Sequential)]
        struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        public static TimeSpan GetInputIdleTime()
        {
            var info = new LASTINPUTINFO { cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO)) };
            try
            {
                if (!GetLastInputInfo(ref info))
                    return TimeSpan.Zero;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // No user32 here (Mono on Linux): no idle time is known.
                return TimeSpan.Zero;
            }
            return TimeSpan.FromMilliseconds(unchecked((uint)Environment.TickCount - info.dwTime));
        }
    }
}
