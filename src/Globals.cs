namespace NMCFirmwareUpdateUtility
{
    // --------------------------------------------------------------------------------------------
    // Class: Globals
    // 
    // Description: Enumerations shared by the classes of the firmware update utility.
    // 
    // --------------------------------------------------------------------------------------------
    internal static class Globals
    {
        public enum _DevicePlatform { DeviceNMC2, DeviceNMC3 }

        public enum _DeviceFileStatus { DeviceFileParseSuccess, DeviceFileParseFailed, DeviceFileNotFound }

        public enum _LogStorage { LogUpdate, LogError }

        public enum _AccessProtocol { AccessProtocolSCP, AccessProtocolFTP }
    }
}
