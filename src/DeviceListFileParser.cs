using System.IO;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

namespace NMCFirmwareUpdateUtility
{
    // --------------------------------------------------------------------------------------------
    // Class: DeviceListFileParser
    // 
    // Description: Parser class for filling the master device list with network device information 
    //   or creating a template device list file in the event that the device file is empty.
    // 
    // --------------------------------------------------------------------------------------------
    internal class DeviceListFileParser
    {
        // --- Private properties
        private string deviceListFilename;
        private Globals._DevicePlatform devicePlatform;
        private bool devicesImported;

        // --- Public methods

        // ----------------------------------------------------------------------
        // Method: DeviceListFileParser (constructor)
        // Description: Default constructor.
        // ----------------------------------------------------------------------
        public DeviceListFileParser()
        {
            this.deviceListFilename = "devices.txt";
            this.devicePlatform = Globals._DevicePlatform.DeviceNMC2;
        }

        // ----------------------------------------------------------------------
        // Method: DeviceListFileParser (constructor)
        // Description: Takes in a string specifying the name of the device file
        //    and uses that as the name of the device file.
        // ----------------------------------------------------------------------
        public DeviceListFileParser(string sDeviceFilename)
        {
            this.deviceListFilename = sDeviceFilename;
            this.devicePlatform = Globals._DevicePlatform.DeviceNMC2;
        }

        // ----------------------------------------------------------------------
        // Method: DeviceListFileParser (constructor)
        // Description: Takes in the platform of devices to recognize in the device file.
        // ----------------------------------------------------------------------
        public DeviceListFileParser(Globals._DevicePlatform ePlatform)
        {
            this.deviceListFilename = "devices.txt";
            this.devicePlatform = ePlatform;
        }

        // ----------------------------------------------------------------------
        // Method: DeviceListFileParser (constructor)
        // Description: Takes in a string specifying the name of the device file
        //    and uses that as the name of the device file.  Also takes in the 
        //    platform of devices to recognize in the device file.
        // ----------------------------------------------------------------------
        public DeviceListFileParser(string sDeviceFilename, Globals._DevicePlatform ePlatform)
        {
            this.deviceListFilename = sDeviceFilename;
            this.devicePlatform = ePlatform;
        }

        // ----------------------------------------------------------------------
        // Method: Parse
        // Description: Parses the device list file for NMC entries.
        // ----------------------------------------------------------------------
        public Globals._DeviceFileStatus Parse(List<NMC> inDeviceList)
        {
            string sLine;
            Match matchFound;
            bool deviceHeaderFound = false;
            NMC nmcNew = new NMC(string.Empty, 22, string.Empty, string.Empty, string.Empty);
            bool logCreated = false;
            Logger logger = new Logger(null, "update.log", "error.log");


            try
            {
                using (StreamReader srDeviceList = new StreamReader(deviceListFilename))
                {
                    while ((sLine = srDeviceList.ReadLine()) != null)
                    {
                        // Ignore possible comments
                        if (!sLine.StartsWith(";") && sLine.Length != 0)
                        {
                            // Any line containing "[Device]" anywhere, in any case, counts as a
                            // header, since the pattern is not anchored.
                            if ((matchFound = Regex.Match(sLine, ".*\\[Device].*", RegexOptions.IgnoreCase)).Success)
                            {
                                if (deviceHeaderFound)
                                {
                                    // A pending entry is stored only when address, user name and
                                    // password are all non-empty; protocol, port and language may
                                    // stay at their defaults. A failed entry is logged but does
                                    // not stop the parse.
                                    if (nmcNew.GetAddress() != string.Empty && nmcNew.GetUserName() != string.Empty && nmcNew.GetUserPassword() != string.Empty)
                                    {
                                        if (!logCreated)
                                        {
                                            // The opening message is written once, just before the
                                            // first device that imports successfully.
                                            logger.AddEvent(Globals._LogStorage.LogUpdate, "Device file found; importing devices into list...");
                                            logCreated = true;
                                        }


                                        inDeviceList.Add(nmcNew);
                                        devicesImported = true;
                                        logger.AddEvent(Globals._LogStorage.LogUpdate, "Device {0} was successfully imported from the device file.", nmcNew.GetAddress());
                                    }
                                    else
                                        logger.AddEvent(Globals._LogStorage.LogUpdate, "Device {0} failed to import from the device file.", nmcNew.GetAddress());
                                    // Every entry starts with port 22, the template's default.
                                    nmcNew = new NMC(string.Empty, 22, string.Empty, string.Empty, string.Empty);
                                }
                                else
                                    deviceHeaderFound = true;
                            }
                            else if ((matchFound = Regex.Match(sLine, ".*Host[\\s]*=[\\s]*([^;]+)", RegexOptions.IgnoreCase)).Success)
                            {
                                // A field line before any [Device] header aborts the whole parse
                                // with nothing added for it.
                                if (!deviceHeaderFound)
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                nmcNew.SetAddress(matchFound.Groups[1].Value.Trim());
                            }
                            else if ((matchFound = Regex.Match(sLine, ".*Protocol[\\s]*=[\\s]*([^;]+)", RegexOptions.IgnoreCase)).Success)
                            {
                                if (!deviceHeaderFound)
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                // "FTP" in any case selects FTP; any other value selects SCP.
                                nmcNew.SetProtocol(matchFound.Groups[1].Value.Trim().Equals("FTP", StringComparison.OrdinalIgnoreCase) ? Globals._AccessProtocol.AccessProtocolFTP : Globals._AccessProtocol.AccessProtocolSCP);
                            }
                            else if ((matchFound = Regex.Match(sLine, ".*Port[\\s]*=[\\s]*([^;]+)", RegexOptions.IgnoreCase)).Success)
                            {
                                if (!deviceHeaderFound)
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                // A value that is not a whole number fails the parse; entries
                                // already added stay in the list.
                                int iPort;
                                if (!int.TryParse(matchFound.Groups[1].Value, out iPort))
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                nmcNew.SetPort(iPort);
                            }
                            else if ((matchFound = Regex.Match(sLine, ".*Username[\\s]*=[\\s]*([^;]+)", RegexOptions.IgnoreCase)).Success)
                            {
                                if (!deviceHeaderFound)
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                nmcNew.SetUserName(matchFound.Groups[1].Value.Trim());
                            }
                            else if ((matchFound = Regex.Match(sLine, ".*Password[\\s]*=[\\s]?([^;]+)", RegexOptions.IgnoreCase)).Success)
                            {
                                if (!deviceHeaderFound)
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                nmcNew.SetUserPassword(matchFound.Groups[1].Value.Trim());
                            }
                            else if ((matchFound = Regex.Match(sLine, ".*Language[\\s]*=[\\s]?([^;]+)", RegexOptions.IgnoreCase)).Success)
                            {
                                if (!deviceHeaderFound)
                                    return Globals._DeviceFileStatus.DeviceFileParseFailed;

                                nmcNew.SetLanguage(matchFound.Groups[1].Value.Trim());
                            }
                        }
                    }

                    // A file with no [Device] header, such as the generated template whose lines
                    // are all commented out, is reported as not found, although no template is
                    // written in this case.
                    if (!deviceHeaderFound)
                        return Globals._DeviceFileStatus.DeviceFileNotFound;

                    // The last entry has no following header to close it, so it is checked here;
                    // unlike entries closed by a header, an incomplete last entry fails the whole
                    // parse, even though earlier entries were already added to the list.
                    if (nmcNew.GetAddress() != string.Empty && nmcNew.GetUserName() != string.Empty && nmcNew.GetUserPassword() != string.Empty)
                    {
                        if (!logCreated)
                        {
                            logger.AddEvent(Globals._LogStorage.LogUpdate, "Device file found; importing devices into list...");
                            logCreated = true;
                        }

                        inDeviceList.Add(nmcNew);
                        devicesImported = true;
                        logger.AddEvent(Globals._LogStorage.LogUpdate, "Device {0} was successfully imported from the device file.", nmcNew.GetAddress());
                    }
                    else
                        return Globals._DeviceFileStatus.DeviceFileParseFailed;
                }
            }
            catch(FileNotFoundException)
            {
                // Only a missing file writes a template; other I/O errors are not caught here.
                CreateDeviceListFile(devicePlatform);
                return Globals._DeviceFileStatus.DeviceFileNotFound;
            }

            return Globals._DeviceFileStatus.DeviceFileParseSuccess;
        }

        // ----------------------------------------------------------------------
        // Method: CreateDeviceListFile
        // Description: Creates an empty template device list file with no 
        //   device entries.  This method is called if a device file is not
        //   found or the file is empty.  The file is used to input network 
        //   device information (IP address, username, password, etc.) so that
        //   they can be populated in the master device list and scanned for 
        //   identities.  The end-user may also type in entries via the UI.
        // ----------------------------------------------------------------------
        private void CreateDeviceListFile(Globals._DevicePlatform eDevicePlatform)
        {
            StreamWriter fileDevice = new StreamWriter(deviceListFilename);

            fileDevice.WriteLine("; Firmware Update Device File for Network Management Card " + (eDevicePlatform == Globals._DevicePlatform.DeviceNMC2 ? "2" : "3") + " Devices");
            fileDevice.WriteLine("; Auto-generated on: " + DateTime.Now);
            fileDevice.WriteLine("");
            fileDevice.WriteLine(";[Device]");
            fileDevice.WriteLine(";Host=0.0.0.0");
            fileDevice.WriteLine(";Protocol=SCP");
            fileDevice.WriteLine(";Port=" + 22);
            fileDevice.WriteLine(";Username=admin");
            fileDevice.WriteLine(";Password=<password>");

            // Only the NMC 2 platform uses a Language field
            if (eDevicePlatform == Globals._DevicePlatform.DeviceNMC2)
                fileDevice.WriteLine(";Language=");

            fileDevice.Close();
        }

        // ----------------------------------------------------------------------
        // Method: DevicesSuccessfullyImported
        // Description: Accessor method that tells if devices were successfully
        //	imported from the device file.
        // ----------------------------------------------------------------------
        public bool DevicesSuccessfullyImported()
        {
            return devicesImported;
        }
    }
}
