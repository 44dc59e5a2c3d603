/*
 * Connects .NET delegates to events raised by a COM object through the object's connection point
 * container. The constructor stores the container, and the first add_ call runs Init to find the
 * connection point for a fixed interface ID and to create the sink helper list. Each add_ call
 * advises a new sink helper that carries one delegate and the cookie it got back. Each remove_
 * call unadvises the first matching helper and, if that helper was the only one, releases the
 * connection point so a later add_ starts over with Init. The add and remove methods lock on the
 * instance, and Dispose unadvises whatever helpers remain.
 */
namespace CyneBex
{

using System.Security;
using System.Runtime.InteropServices;


internal sealed partial class _IAlnorenCoreAgentEvents_EventProvider : _IAlnorenCoreAgentEvents_Event, System.IDisposable
{
    /// <summary>
    /// Set only by the constructor and read only by Init; the cast there throws
    /// InvalidCastException if the argument does not implement IConnectionPointContainer.
    /// </summary>
    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Each entry comes from one add_ call and holds its Advise cookie and the single delegate that
    /// call stored; null before the first add_ and after the last helper is removed.
    /// </summary>
    private System.Collections.ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Null means uninitialized, and the add_ methods use that to decide whether to call Init.
    /// </summary>
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
        System.Guid tmpIID = new System.Guid(0x0B1E1F84,0x0F9E,0x4AA8,0x9E,0x7,0x25,0x8B,0x63,0x9E,0x58,0xBD);
        // A failing HRESULT from the container surfaces here as an exception before the field is
        // assigned, so m_ConnectionPoint stays null and the next add_ tries Init again.
        m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
        m_ConnectionPoint = tmpConnectionPoint;
        m_aEventSinkHelpers = new System.Collections.ArrayList();
    }



    public void add_Connected(_IAlnorenCoreAgentEvents_ConnectedEventHandler handler)
    {
        // Locking on this serializes every add_ and remove_ call, so the lazy Init, the list and
        // the connection point change together.
        System.Threading.Monitor.Enter(this);
        try
        {
            if (null == m_ConnectionPoint)
                Init();
            _IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper = new _IAlnorenCoreAgentEvents_SinkHelper();
            int tmpCookie;
            // If Advise throws, the helper is never added to the list, so remove_ and Dispose
            // cannot see a helper without a valid cookie.
            m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
            // Unadvise needs this cookie later to detach this exact sink.
            tmpSinkHelper.m_dwCookie = tmpCookie;
            tmpSinkHelper.m_ConnectedDelegate = handler;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }



    public void remove_Connected(_IAlnorenCoreAgentEvents_ConnectedEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (null != m_aEventSinkHelpers)
            {
                // The count is taken before RemoveAt, but the loop breaks right after removing, so
                // the stale count is never used to index the shrunk list. Because only the first
                // equal delegate is removed, a handler added twice needs two remove calls.
                int tmpCount = m_aEventSinkHelpers.Count;
                for (int i = 0; i < tmpCount; i++)
                {
                    _IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper = (_IAlnorenCoreAgentEvents_SinkHelper) m_aEventSinkHelpers[i];
                    if (null != tmpSinkHelper.m_ConnectedDelegate && tmpSinkHelper.m_ConnectedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        // Example: with one helper, tmpCount is 1, so after the removal the
                        // connection point is released and both fields go null, and the next add_
                        // runs Init again. With two helpers, tmpCount is 2 and the connection
                        // point is kept.
                        if (1 == tmpCount)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }



    /// <summary>
    /// Same steps as add_Connected, but the handler goes into the helper's Disconnected slot.
    /// </summary>
    public void add_Disconnected(_IAlnorenCoreAgentEvents_DisconnectedEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (null == m_ConnectionPoint)
                Init();
            _IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper = new _IAlnorenCoreAgentEvents_SinkHelper();
            int tmpCookie;
            m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
            tmpSinkHelper.m_dwCookie = tmpCookie;
            tmpSinkHelper.m_DisconnectedDelegate = handler;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }



    /// <summary>
    /// Matches only on the Disconnected slot, so helpers made for other events are never removed
    /// here.
    /// </summary>
    public void remove_Disconnected(_IAlnorenCoreAgentEvents_DisconnectedEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (null != m_aEventSinkHelpers)
            {
                int tmpCount = m_aEventSinkHelpers.Count;
                for (int i = 0; i < tmpCount; i++)
                {
                    _IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper = (_IAlnorenCoreAgentEvents_SinkHelper) m_aEventSinkHelpers[i];
                    if (null != tmpSinkHelper.m_DisconnectedDelegate && tmpSinkHelper.m_DisconnectedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (1 == tmpCount)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }



    /// <summary>
    /// Same steps as add_Connected, with the handler stored in the FilePath slot.
    /// </summary>
    public void add_FilePath(_IAlnorenCoreAgentEvents_FilePathEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (null == m_ConnectionPoint)
                Init();
            _IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper = new _IAlnorenCoreAgentEvents_SinkHelper();
            int tmpCookie;
            m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
            tmpSinkHelper.m_dwCookie = tmpCookie;
            tmpSinkHelper.m_FilePathDelegate = handler;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }



    /// <summary>
    /// Matches only on the FilePath slot, and the release rule for the last helper is the same as
    /// in remove_Connected.
    /// </summary>
    public void remove_FilePath(_IAlnorenCoreAgentEvents_FilePathEventHandler handler)
    {
        System.Threading.Monitor.Enter(this);
        try
        {
            if (null != m_aEventSinkHelpers)
            {
                int tmpCount = m_aEventSinkHelpers.Count;
                for (int i = 0; i < tmpCount; i++)
                {
                    _IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper = (_IAlnorenCoreAgentEvents_SinkHelper) m_aEventSinkHelpers[i];
                    if (null != tmpSinkHelper.m_FilePathDelegate && tmpSinkHelper.m_FilePathDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if (1 == tmpCount)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(this);
        }
    }

    /// <summary>
    /// Only stores the container; no COM call happens until the first add_.
    /// </summary>
    public _IAlnorenCoreAgentEvents_EventProvider(object container)
    {
        m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
    }


    public void Dispose()
    {
        // C# cannot call Finalize(); detach every sink still advised and release the connection point.
        if (null != m_aEventSinkHelpers)
            foreach (_IAlnorenCoreAgentEvents_SinkHelper tmpSinkHelper in m_aEventSinkHelpers)
                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
        // Checked separately, because the connection point can be null when no add_ ever ran or
        // the last handler was already removed.
        if (null != m_ConnectionPoint)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
        // Finalization is suppressed because the connection point has already been released by
        // this point.
        System.GC.SuppressFinalize(this);
    }

    
}
}
