/*
 * Holds a USB device's device ID, Plug and Play device ID and description, set once in the
 * constructor and read-only afterwards.
 */
namespace zenvara.sat.uteis
{
    public class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceID, string pnpDeviceID, string description)
        {
            this.DeviceID = deviceID;
            this.PnpDeviceID = pnpDeviceID;
            this.Description = description;
        }
        public string DeviceID { get; private set; }
        public string PnpDeviceID { get; private set; }
        public string Description { get; private set; }
    }
}
