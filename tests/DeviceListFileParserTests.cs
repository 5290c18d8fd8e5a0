/*
 * Checks the device file parser against temporary device files, then checks the master device
 * list, the returned status and the new lines in update.log. Each test builds its files with
 * WriteDeviceFile and measures the log before parsing. It then reads only the bytes appended after
 * that point, so earlier runs that left lines in the shared log don't upset the counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace NMCFirmwareUpdateUtility
{
    // --------------------------------------------------------------------------------------------
    // Class: DeviceListFileParserTests
    // 
    // Description: Runs the parser as the program does, on device files in a temporary folder.
    //   Logger appends to update.log in the current folder, so these tests stay in one class,
    //   which xunit runs one test at a time.
    // 
    // --------------------------------------------------------------------------------------------
    public class DeviceListFileParserTests : IDisposable
    {
        // --- Private properties
        private string tempFolder = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// xunit makes a new instance for each test, so every test gets its own temporary folder,
        /// and this recursive delete removes it with all the files it holds.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(tempFolder, true);
        }

        private string WriteDeviceFile(params string[] lines)
        {
            // A random name keeps several device files written in one test from overwriting each
            // other.
            string sDeviceFilename = Path.Combine(tempFolder, Path.GetRandomFileName());
            File.WriteAllLines(sDeviceFilename, lines);
            return sDeviceFilename;
        }

        private static long UpdateLogLength()
        {
            // Zero when no log exists yet, so the later read starts at the first byte.
            return File.Exists("update.log") ? new FileInfo("update.log").Length : 0;
        }

        private static string[] UpdateLogLinesSince(long lStart)
        {
            using (FileStream fsLog = File.OpenRead("update.log"))
            {
                // Log lines are only ever appended, so everything past this byte offset was
                // written by the parse under test.
                fsLog.Seek(lStart, SeekOrigin.Begin);
                return new StreamReader(fsLog).ReadToEnd().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void ImportsEveryDeviceIntoTheListAndLogsEachImport()
        {
            // Covers comment and blank lines, spaces around the equals sign, a lowercase protocol
            // and a trailing comment after a value; the second device leaves out protocol, port
            // and language.
            string sDeviceFilename = WriteDeviceFile("; two devices", "", "[Device]", "Host = nmc-a.local", "Protocol = ftp", "Port = 21", "Username = admin", "Password = s3cret", "Language = English   ; language pack", "", "[Device]", "Host=nmc-b.local", "Username=ops", "Password=pw");
            List<NMC> masterDeviceList = new List<NMC>();
            DeviceListFileParser parser = new DeviceListFileParser(sDeviceFilename, Globals._DevicePlatform.DeviceNMC2);
            long lLogStart = UpdateLogLength();

            Assert.Equal(Globals._DeviceFileStatus.DeviceFileParseSuccess, parser.Parse(masterDeviceList));
            Assert.True(parser.DevicesSuccessfullyImported());
            Assert.Equal(2, masterDeviceList.Count);
            NMC nmcA = masterDeviceList[0], nmcB = masterDeviceList[1];
            Assert.Equal(("nmc-a.local", Globals._AccessProtocol.AccessProtocolFTP, 21, "admin", "s3cret", "English"), (nmcA.GetAddress(), nmcA.GetProtocol(), nmcA.GetPort(), nmcA.GetUserName(), nmcA.GetUserPassword(), nmcA.GetLanguage()));
            // The second device is expected to fall back to SCP, port 22 and an empty language.
            Assert.Equal(("nmc-b.local", Globals._AccessProtocol.AccessProtocolSCP, 22, "ops", "pw", ""), (nmcB.GetAddress(), nmcB.GetProtocol(), nmcB.GetPort(), nmcB.GetUserName(), nmcB.GetUserPassword(), nmcB.GetLanguage()));

            string[] logLines = UpdateLogLinesSince(lLogStart);
            // Exactly one "found" line plus one line per device; the comment, blank and section
            // lines add nothing to the log.
            Assert.Equal(3, logLines.Length);
            Assert.EndsWith(" Device file found; importing devices into list...", logLines[0]);
            Assert.EndsWith(" Device nmc-a.local was successfully imported from the device file.", logLines[1]);
            Assert.EndsWith(" Device nmc-b.local was successfully imported from the device file.", logLines[2]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WritesATemplateWhenTheDeviceFileIsMissing(bool isNMC2)
        {
            Globals._DevicePlatform ePlatform = isNMC2 ? Globals._DevicePlatform.DeviceNMC2 : Globals._DevicePlatform.DeviceNMC3;
            string sDeviceFilename = Path.Combine(tempFolder, "devices.txt");
            List<NMC> masterDeviceList = new List<NMC>();

            // The first parse of a missing file writes a template there and still reports not
            // found.
            Assert.Equal(Globals._DeviceFileStatus.DeviceFileNotFound, new DeviceListFileParser(sDeviceFilename, ePlatform).Parse(masterDeviceList));
            string[] templateLines = File.ReadAllLines(sDeviceFilename);
            Assert.Equal("; Firmware Update Device File for Network Management Card " + (isNMC2 ? "2" : "3") + " Devices", templateLines[0]);
            // Skip(3).Take(6) picks the six commented-out sample entries that follow the three
            // header lines.
            Assert.Equal(new[] { ";[Device]", ";Host=0.0.0.0", ";Protocol=SCP", ";Port=22", ";Username=admin", ";Password=<password>" }, templateLines.Skip(3).Take(6));
            // Only the NMC2 template offers a language entry.
            Assert.Equal(isNMC2, templateLines.Contains(";Language="));

            // A file holding only the commented template is still expected to give not found and
            // to add no devices.
            Assert.Equal(Globals._DeviceFileStatus.DeviceFileNotFound, new DeviceListFileParser(sDeviceFilename, ePlatform).Parse(masterDeviceList));
            Assert.Empty(masterDeviceList);
        }

        [Fact]
        public void ReportsAMalformedDeviceFileThroughTheStatus()
        {
            List<NMC> masterDeviceList = new List<NMC>();
            // A field placed before any [Device] header fails the whole file.
            string sFieldFirst = WriteDeviceFile("Host=nmc-a.local", "[Device]", "Host=nmc-b.local", "Username=ops", "Password=pw");
            Assert.Equal(Globals._DeviceFileStatus.DeviceFileParseFailed, new DeviceListFileParser(sFieldFirst).Parse(masterDeviceList));
            Assert.Empty(masterDeviceList);

            string sBadPort = WriteDeviceFile("[Device]", "Host=nmc-a.local", "Port=twenty-two", "Username=ops", "Password=pw");
            Assert.Equal(Globals._DeviceFileStatus.DeviceFileParseFailed, new DeviceListFileParser(sBadPort).Parse(masterDeviceList));
            Assert.Empty(masterDeviceList);

            // The first device lacks a password and the last has only a host, while the middle one
            // is complete.
            string sIncomplete = WriteDeviceFile("[Device]", "Host=nmc-bad.local", "Username=ops", "[Device]", "Host=nmc-b.local", "Username=ops", "Password=pw", "[Device]", "Host=nmc-last.local");
            long lLogStart = UpdateLogLength();
            DeviceListFileParser parser = new DeviceListFileParser(sIncomplete);
            Assert.Equal(Globals._DeviceFileStatus.DeviceFileParseFailed, parser.Parse(masterDeviceList));
            Assert.Equal("nmc-b.local", Assert.Single(masterDeviceList).GetAddress());
            // True even though the status is failed, since one device did import.
            Assert.True(parser.DevicesSuccessfullyImported());
            Assert.EndsWith(" Device nmc-bad.local failed to import from the device file.", UpdateLogLinesSince(lLogStart)[0]);
        }
    }
}
