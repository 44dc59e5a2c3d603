using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
namespace CyneBex
{
    /// <summary>
    /// Binds to an existing COM interface by this GUID; changing it breaks the link to the agent.
    /// </summary>
    [ComImport]
    [Guid("BB48AD0B-5120-4857-A51E-0C69108E0631")]
    [TypeIdentifier]
	public interface IAlnorenCoreAgent
	{
        /// <summary>
        /// Callers bind by DispId, so these numbers must stay fixed.
        /// </summary>
        [DispId(1)]
        void downloadComplete([MarshalAs(UnmanagedType.BStr), In] string FilePath);
        bool IsConnected { [DispId(2)] get; }
    }
}
