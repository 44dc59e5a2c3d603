// A stand-in for the CyneBex.AlnorenCoreAgent COM coclass of the outside endpoint agent (CRPIMON), which Mono cannot create.
// Compiled into the CyneBex assembly (CyneBex/CyneBex.csproj links this file).
// IsConnected: false only when the environment variable CYNEBEX_AGENT_CONNECTED is "0" (the agent not running).
// downloadComplete: appends each path as one line to the file named by CYNEBEX_RECORD (default: <temp>/cynebex-downloads.txt).
using System;
using System.IO;

namespace CyneBex
{
    public class AlnorenCoreAgent : IAlnorenCoreAgent
    {
        public bool IsConnected
        {
            get { return Environment.GetEnvironmentVariable("CYNEBEX_AGENT_CONNECTED") != "0"; }
        }

        public void downloadComplete(string FilePath)
        {
            string record = Environment.GetEnvironmentVariable("CYNEBEX_RECORD") ?? Path.Combine(Path.GetTempPath(), "cynebex-downloads.txt");
            File.AppendAllText(record, FilePath + Environment.NewLine);
        }

        // Not called by the client.
        public void LogIn(string appKey) { throw new NotSupportedException(); }
        public void LogOut(string appKey) { throw new NotSupportedException(); }
        public void ServiceList(string serviceID) { throw new NotSupportedException(); }
        public bool getServiceActivity(string service) { throw new NotSupportedException(); }
        public string GetUserId() { throw new NotSupportedException(); }
    }
}
