namespace NMCFirmwareUpdateUtility
{
    // --------------------------------------------------------------------------------------------
    // Class: NMC
    // 
    // Description: One network management card of the master device list: its address, access
    //   protocol, port, credentials and language.
    // 
    // --------------------------------------------------------------------------------------------
    internal class NMC
    {
        // --- Private properties
        private string address;
        private Globals._AccessProtocol protocol;
        private int port;
        private string userName;
        private string userPassword;
        private string language;

        // --- Public methods

        // ----------------------------------------------------------------------
        // Method: NMC (constructor)
        // Description: Takes in the address, port, credentials and language of
        //    the device.  The access protocol starts as SCP.
        // ----------------------------------------------------------------------
        public NMC(string sAddress, int iPort, string sUserName, string sUserPassword, string sLanguage)
        {
            this.address = sAddress;
            this.protocol = Globals._AccessProtocol.AccessProtocolSCP;
            this.port = iPort;
            this.userName = sUserName;
            this.userPassword = sUserPassword;
            this.language = sLanguage;
        }

        // ----------------------------------------------------------------------
        // Method: Get.../Set... (accessors)
        // Description: Read and change the fields of the device.
        // ----------------------------------------------------------------------
        public string GetAddress() { return address; }
        public void SetAddress(string sAddress) { address = sAddress; }

        public Globals._AccessProtocol GetProtocol() { return protocol; }
        public void SetProtocol(Globals._AccessProtocol eProtocol) { protocol = eProtocol; }

        public int GetPort() { return port; }
        public void SetPort(int iPort) { port = iPort; }

        public string GetUserName() { return userName; }
        public void SetUserName(string sUserName) { userName = sUserName; }

        public string GetUserPassword() { return userPassword; }
        public void SetUserPassword(string sUserPassword) { userPassword = sUserPassword; }

        public string GetLanguage() { return language; }
        public void SetLanguage(string sLanguage) { language = sLanguage; }
    }
}
