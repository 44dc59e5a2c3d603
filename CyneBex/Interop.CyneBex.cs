/*
 * Declares COM interop bindings for an agent component. A dispatch interface and its coclass route
 * calls for login, logout, service listing, activity queries, user id lookup and download
 * completion to the COM object. A separate outgoing interface carries three events (Connected,
 * Disconnected, FilePath) from that object back to managed code. A sink helper implements that
 * outgoing interface and forwards each incoming event to a delegate field, but only when the field
 * is set.
 */
namespace CyneBex {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Receives event calls from the COM object through the source interface. Each method invokes
    /// its matching delegate field, and the event is dropped silently when no handler is assigned.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IAlnorenCoreAgentEvents_SinkHelper : _IAlnorenCoreAgentEvents {
        
        public _IAlnorenCoreAgentEvents_ConnectedEventHandler m_ConnectedDelegate;
        
        public _IAlnorenCoreAgentEvents_DisconnectedEventHandler m_DisconnectedDelegate;
        
        public _IAlnorenCoreAgentEvents_FilePathEventHandler m_FilePathDelegate;
        
        /// <summary>
        /// Cookie for this sink's registration with the event source; the constructor sets it to 0
        /// until a registration value is stored.
        /// </summary>
        public int m_dwCookie;
        
        public void Connected() {
            // The null check lets an event with no attached handler arrive without throwing a
            // NullReferenceException.
            if ((m_ConnectedDelegate != null)) {
                this.m_ConnectedDelegate();
                return;
            }
        }
        
        public void Disconnected() {
            if ((m_DisconnectedDelegate != null)) {
                this.m_DisconnectedDelegate();
                return;
            }
        }
        
        /// <summary>
        /// The path string from the COM event is passed to the handler unchanged.
        /// </summary>
        public void FilePath(string filePath) {
            if ((m_FilePathDelegate != null)) {
                this.m_FilePathDelegate(filePath);
                return;
            }
        }
        
        /// <summary>
        /// The internal constructor limits creation of sinks to this assembly and starts every sink
        /// with no handlers and a zero cookie.
        /// </summary>
        internal _IAlnorenCoreAgentEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ConnectedDelegate = null;
            this.m_DisconnectedDelegate = null;
            this.m_FilePathDelegate = null;
        }
    }
    
    /// <summary>
    /// The DispId values on these members are the dispatch identifiers the COM object answers to,
    /// so they must match the coclass members one for one.
    /// </summary>
    [ComImport()]
    [Guid("BB48AD0B-5120-4857-A51E-0C69108E0631")]
    [TypeLibType(((System.Int16)(4288)))]
    public interface IAlnorenCoreAgent {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void downloadComplete([In()] [MarshalAs(UnmanagedType.BStr)] string FilePath);
        
        /// <summary>
        /// Read-only connection state; the COM object supplies the value on each read.
        /// </summary>
        bool IsConnected { [DispId(2)] get; }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void LogIn([In()] [MarshalAs(UnmanagedType.BStr)] string appKey);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void LogOut([In()] [MarshalAs(UnmanagedType.BStr)] string appKey);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void ServiceList([In()] [MarshalAs(UnmanagedType.BStr)] string serviceID);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        bool getServiceActivity([In()] [MarshalAs(UnmanagedType.BStr)] string service);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUserId();
    }
    
    /// <summary>
    /// Members are extern with InternalCall, so each call is passed by the runtime to the COM
    /// object created from this Guid. ComSourceInterfaces names the event interface as a
    /// null-terminated list.
    /// </summary>
    [ComImport()]
    [TypeLibType(((System.Int16)(2)))]
    [Guid("816848C1-2D55-43CA-B0D8-AFE5DEF0F68A")]
    [ClassInterface(((System.Int16)(0)))]
    [ComSourceInterfaces("CyneBex._IAlnorenCoreAgentEvents\0\0")]
    public class AlnorenCoreAgentClass : IAlnorenCoreAgent, _IAlnorenCoreAgentEvents_Event {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void downloadComplete([In()] [MarshalAs(UnmanagedType.BStr)] string FilePath);
        
        public virtual extern bool IsConnected { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void LogIn([In()] [MarshalAs(UnmanagedType.BStr)] string appKey);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void LogOut([In()] [MarshalAs(UnmanagedType.BStr)] string appKey);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void ServiceList([In()] [MarshalAs(UnmanagedType.BStr)] string serviceID);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool getServiceActivity([In()] [MarshalAs(UnmanagedType.BStr)] string service);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserId();
    }
    
    /// <summary>
    /// Carries no members of its own; the attribute links it to the source interface and the sink
    /// helper type that handle the events.
    /// </summary>
    [ComEventInterface(typeof(_IAlnorenCoreAgentEvents), typeof(_IAlnorenCoreAgentEvents_SinkHelper))]
    [ComVisible(false)]
    public interface _IAlnorenCoreAgentEvents_Event {
    }
    
    /// <summary>
    /// Outgoing event interface the COM object calls; DispIds 1 to 3 identify which event fires.
    /// </summary>
    [ComImport()]
    [TypeLibType(((System.Int16)(4096)))]
    [Guid("0B1E1F84-0F9E-4AA8-9E07-258B639E58BD")]
    [InterfaceType(((System.Int16)(2)))]
    public interface _IAlnorenCoreAgentEvents {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Connected();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Disconnected();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void FilePath([In()] [MarshalAs(UnmanagedType.BStr)] string FilePath);
    }
    
    /// <summary>
    /// Handler signatures mirror the event methods one to one, so the sink can pass arguments
    /// straight through.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAlnorenCoreAgentEvents_ConnectedEventHandler();
    
    [ComVisible(false)]
    public delegate void _IAlnorenCoreAgentEvents_DisconnectedEventHandler();
    
    [ComVisible(false)]
    public delegate void _IAlnorenCoreAgentEvents_FilePathEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string FilePath);
}
