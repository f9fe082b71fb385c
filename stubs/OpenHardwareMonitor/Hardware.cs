// Stand-in for the OpenHardwareMonitor library (served by no registry): only the members Quavotra calls, reading the temperatures Linux exposes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace OpenHardwareMonitor.Hardware
{
    public enum HardwareType { Mainboard, SuperIO, CPU, RAM, GpuNvidia, GpuAti, TBalancer, Heatmaster, HDD }

    public enum SensorType { Voltage, Clock, Temperature, Load, Fan, Flow, Control, Level, Factor, Power, Data, SmallData }

    public interface ISensor
    {
        IHardware Hardware { get; }
        string Identifier { get; }
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
    }

    public interface IHardware
    {
        HardwareType HardwareType { get; }
        string Name { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    /// <summary>A temperature read from one sysfs file (millidegrees Celsius).</summary>
    class TemperatureSensor : ISensor
    {
        readonly string file;
        public TemperatureSensor(IHardware hardware, string name, string file, int index)
        {
            Hardware = hardware; Name = name; this.file = file;
            Identifier = "/" + hardware.HardwareType.ToString().ToLowerInvariant() + "/" + index + "/temperature/" + index;
        }
        public IHardware Hardware { get; }
        public string Identifier { get; }
        public string Name { get; }
        public SensorType SensorType => SensorType.Temperature;
        public float? Value { get; private set; }

        public void Read()
        {
            try
            {
                Value = float.Parse(File.ReadAllText(file).Trim(), CultureInfo.InvariantCulture) / 1000f;
            }
            catch (IOException) { Value = null; }
            catch (System.FormatException) { Value = null; }
            catch (System.UnauthorizedAccessException) { Value = null; }
        }
    }

    class SysfsHardware : IHardware
    {
        readonly List<TemperatureSensor> sensors = new List<TemperatureSensor>();
        public SysfsHardware(HardwareType type, string name) { HardwareType = type; Name = name; }
        public HardwareType HardwareType { get; }
        public string Name { get; }
        public ISensor[] Sensors => sensors.ToArray();
        public void Add(string name, string file) => sensors.Add(new TemperatureSensor(this, name, file, sensors.Count));
        public void Update() { foreach (var s in sensors) s.Read(); }
    }

    public class Computer
    {
        readonly string sysRoot;
        readonly List<IHardware> hardware = new List<IHardware>();

        public Computer() : this("/sys/class") { }

        /// <summary>sysClass is the folder holding thermal/ and hwmon/ (normally /sys/class).</summary>
        public Computer(string sysClass) { sysRoot = sysClass; }

        public bool CPUEnabled { get; set; }
        public bool GPUEnabled { get; set; }
        public bool HDDEnabled { get; set; }
        public IHardware[] Hardware { get { Scan(); return hardware.ToArray(); } }

        public void Open() => Scan();

        public void Close() => hardware.Clear();

        void Scan()
        {
            hardware.Clear();
            var cpu = new SysfsHardware(HardwareType.CPU, "CPU");
            var thermal = Path.Combine(sysRoot, "thermal");
            if (Directory.Exists(thermal))
                foreach (var zone in Directory.GetDirectories(thermal, "thermal_zone*"))
                    if (File.Exists(Path.Combine(zone, "temp")))
                        cpu.Add(ReadName(Path.Combine(zone, "type"), Path.GetFileName(zone)), Path.Combine(zone, "temp"));
            var hdd = new SysfsHardware(HardwareType.HDD, "HDD");
            var hwmon = Path.Combine(sysRoot, "hwmon");
            if (Directory.Exists(hwmon))
                foreach (var dir in Directory.GetDirectories(hwmon))
                {
                    var chip = ReadName(Path.Combine(dir, "name"), Path.GetFileName(dir));
                    var target = chip == "drivetemp" || chip.StartsWith("nvme") ? hdd
                        : chip == "coretemp" || chip == "k10temp" || chip == "zenpower" ? cpu : null;
                    if (target == null) continue;
                    foreach (var input in Directory.GetFiles(dir, "temp*_input"))
                        target.Add(chip + " " + Path.GetFileName(input), input);
                }
            if (CPUEnabled && cpu.Sensors.Length > 0) hardware.Add(cpu);
            if (HDDEnabled && hdd.Sensors.Length > 0) hardware.Add(hdd);
        }

        static string ReadName(string file, string fallback)
        {
            try { return File.Exists(file) ? File.ReadAllText(file).Trim() : fallback; }
            catch (IOException) { return fallback; }
        }
    }
}
