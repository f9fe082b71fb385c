namespace ZalteTia
{
    public class QuavotraRecords
    {
        public string stationid = "";
        public string custID = "";
        public string OS = "";
        public string cName = "";
        public string PcName = "";
        public string IP = "";
        public string CPUNAME = "";
        public string TotalRamSlots = "";
        public string TotalRam = "";
        public string HDD = "";
        public string AssVer = "";
        public string UpDatetime = "";
        public string FireWall = "";
        public string SysRestore = "";
        public string AntiVResult = "";
        public string myip = "";
        public string netcon = "";
        public string SerialNumber = "";
        public string Manufacturer = "";
        public string Videocard = "";
        public string WorkGroup = "";
        public string Motherboard = "";
        public string Ram = "";
        public string NetSpeed = "";
        public string RouterIP = "";
        public string uploadspeed = "";
        public string downloadspeed = "";
        public string cpu = "";
        public string memory = "";
        public string operationSystemActivated = "";
        public string ComputerType = "";
        public string Bios = "";
        public string BatteryInfo = "";
        public string LogMeinStation = "";
        public string Success = "";
        public string AssVerafter = "";
        public string DnsIP = "";
    }

    public class Printer
    {
        public string stationid = "";
        public string custID = "";
        public string printer_type = "";
        public string IsShared = "";
        public string IsLocal = "";
        public string IsDefault = "";
        public string Capabilities = "";
        public string IsNetwork = "";
        public string SerialNumber = "";
        public string name = "";
        public string BidirectionalEnabled = "";
    }

    public class Problems
    {
        public string stationame = "";
        public string stationid = "";
        public string custID = "";
        public string problemdesc = "";
        public string emailsendflag = "";
        public string problemcode = "";
        public string pcval = "";
        public string taskid = "";
        public string SerialNumber = "";
    }

    public class register
    {
        public string user_login = "";
        public string user_pass = "";
        public string user_station = "";
        public string update_time = "";
        public string update_date = "";
        public string customer_name = "";
        public string station_name = "";
        public string custid = "";
        public string install_userid = "";
        public string myip = "";
        public string SerialNumber = "";
    }
}
