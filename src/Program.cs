using System;
using System.Collections.Generic;

namespace NMCFirmwareUpdateUtility
{
    // --------------------------------------------------------------------------------------------
    // Class: Program
    // 
    // Description: Start of the utility: imports the device file into the master device list
    //   and prints the parse status and the imported devices.
    // 
    // --------------------------------------------------------------------------------------------
    internal class Program
    {
        // --- Public methods

        // ----------------------------------------------------------------------
        // Method: Main
        // Description: Usage: NMCFirmwareUpdateUtility [device file] [NMC2|NMC3]
        //    Exits with 0 when the device file was parsed successfully.
        // ----------------------------------------------------------------------
        public static int Main(string[] args)
        {
            string sDeviceFilename = args.Length > 0 ? args[0] : "devices.txt";
            Globals._DevicePlatform ePlatform = args.Length > 1 && args[1].Equals("NMC3", StringComparison.OrdinalIgnoreCase) ? Globals._DevicePlatform.DeviceNMC3 : Globals._DevicePlatform.DeviceNMC2;
            List<NMC> masterDeviceList = new List<NMC>();
            DeviceListFileParser parser = new DeviceListFileParser(sDeviceFilename, ePlatform);

            Globals._DeviceFileStatus eStatus = parser.Parse(masterDeviceList);
            Console.WriteLine(eStatus);

            if (parser.DevicesSuccessfullyImported())
            {
                foreach (NMC nmc in masterDeviceList)
                    Console.WriteLine("{0} {1} {2} {3} {4}", nmc.GetAddress(), nmc.GetProtocol() == Globals._AccessProtocol.AccessProtocolFTP ? "FTP" : "SCP", nmc.GetPort(), nmc.GetUserName(), nmc.GetLanguage());
            }

            return eStatus == Globals._DeviceFileStatus.DeviceFileParseSuccess ? 0 : 1;
        }
    }
}
