/*
 * Listens on a local TCP endpoint, accepts one incoming connection, exposes it as the base class's
 * WorkSocket and raises Connected once it is accepted. The constructor reads back the port that
 * was actually bound and stores it in the shared ConnectionInfo, in the slot named by type.
 * Callers that bind port 0 learn the OS-chosen port this way. Close tears down both the listener
 * and the accepted socket under the base lock.
 */
using System;
using System.Net;
using System.Net.Sockets;

using Zalvinor.Quamevel.Library;
using AxMSTSCLib;

namespace Zalvinor.Quamevel.Control
{
    public class MSTSC_Server : SyviDorSocket
    {
        private Socket mstscSocket;
        private readonly AsyncCallback asyncAcceptCallback;
        private readonly Type classType = typeof(MSTSC_Server);
        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        /// <summary>
        /// backLog is the queue length for pending connections, passed to Listen. BeginAccept is
        /// called only here and never again from the callback, so each instance accepts at most one
        /// client. A type that matches none of the four names leaves ConnectionInfo unchanged.
        /// </summary>
        public MSTSC_Server(string serverIp, int serverPort, int backLog, string type)
        {
            ClassType = classType;

            asyncAcceptCallback = new AsyncCallback(AcceptCallbackMethod);

            IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(serverIp), serverPort);
            mstscSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            mstscSocket.Bind(ipEndPoint);
            mstscSocket.Listen(backLog);
            mstscSocket.BeginAccept(asyncAcceptCallback, mstscSocket);

            // With serverPort 0 the OS assigns a free port, so the port is read from LocalEndPoint
            // rather than taken from serverPort.
            IPEndPoint localEndPoint = mstscSocket.LocalEndPoint as IPEndPoint;

            if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
            {
                connectionInfo.MSTSCPort = localEndPoint.Port;
            }

            else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
            {
                connectionInfo.VDIPort = localEndPoint.Port;
            }
            else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
            {
                connectionInfo.PreDataPort = localEndPoint.Port;
            }
            else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
            {
                connectionInfo.PlatformManagerPort = localEndPoint.Port;
            }

        }

        private void AcceptCallbackMethod(IAsyncResult asyncResult)
        {
            try
            {
                // Close sets mstscSocket to null, so a callback that arrives afterwards skips
                // EndAccept. EndAccept on a listener that is already disposed throws and ends in
                // the catch, leaving WorkSocket null.
                if (mstscSocket != null)
                {
                    WorkSocket = mstscSocket.EndAccept(asyncResult);

                    Connected();
                }
            }
            catch (Exception)
            {
                WorkSocket = null;
            }

        }

        public override void Close()
        {
            lock (lockObject)
            {
                try
                {
                    // A listening socket reports Connected as false, so for the listener the
                    // Shutdown branch is skipped and only the Dispose in finally releases it.
                    if (mstscSocket != null && mstscSocket.Connected)
                    {
                        mstscSocket?.Shutdown(SocketShutdown.Both);
                        mstscSocket?.Close();
                    }

                    if (WorkSocket != null && WorkSocket.Connected)
                    {
                        WorkSocket?.Shutdown(SocketShutdown.Both);
                        WorkSocket?.Close();
                    }

                }
                catch (SocketException exception)
                {
                    if (exception.SocketErrorCode != SocketError.NotConnected)
                    {
                        connectionInfo.quamevelLog.logger.Error(exception.ToString());
                    }
                }
                finally
                {
                    mstscSocket?.Dispose();
                    WorkSocket?.Dispose();
                }
                mstscSocket = null;
                WorkSocket = null;
            }

        }
    }
}
