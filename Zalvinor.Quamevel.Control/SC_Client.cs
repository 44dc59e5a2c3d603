/*
 * Opens an outbound TCP connection with Nagle's algorithm disabled. Once the connection succeeds,
 * it enables TCP keep-alive and exposes the socket as the base class's WorkSocket. A separate
 * background thread waits up to 10 seconds for the connect callback and then raises Connected
 * whether or not the connection succeeded, so subscribers must check WorkSocket before using it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Zalvinor.Quamevel.Library;

namespace Zalvinor.Quamevel.Control
{
    public class SC_Client : SyviDorSocket
    {
        private Socket scSocket;
        private readonly AsyncCallback connectCallback;
        /// <summary>
        /// The connect callback signals this on every outcome, and ConnectTimeout waits on it.
        /// </summary>
        private ManualResetEvent connectTimeout;
        /// <summary>
        /// Set once the caller subscribes to OnConnected, so Connected is not raised before that.
        /// </summary>
        private readonly ManualResetEvent subscribed = new ManualResetEvent(false);
        public override event OnConnectHandler OnConnected { add { base.OnConnected += value; subscribed.Set(); } remove { base.OnConnected -= value; } }

        private readonly Type classType = typeof(SC_Client);

        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        public SC_Client(string serverIp, int serverPort)
        {
            ClassType = classType;
            connectTimeout = new ManualResetEvent(false);

            connectCallback = new AsyncCallback(ConnectCallbackMethod);

            scSocket?.Close();

            scSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            scSocket.NoDelay = true;


            Thread connectThread = new Thread(new ThreadStart(ConnectTimeout))
            {
                IsBackground = true
            };
            connectThread.SetApartmentState(ApartmentState.STA);
            // The wait thread starts before BeginConnect, so it is already waiting when a fast
            // callback signals the event.
            connectThread.Start();

            scSocket.BeginConnect(new IPEndPoint(IPAddress.Parse(serverIp), serverPort), connectCallback, scSocket);
        }

        private void ConnectCallbackMethod(IAsyncResult asyncResult)
        {
            try
            {
                Socket handler = asyncResult.AsyncState as Socket;

                // After a failed connect the socket is not connected, so EndConnect is skipped and
                // WorkSocket is never set.
                if (handler.Connected)
                {
                    handler.EndConnect(asyncResult);

                    scSocket?.IOControl(IOControlCode.KeepAliveValues, GetKeepAliveValue(3000, 500), null);

                    WorkSocket = scSocket;

                }
            }
            catch (Exception exception)
            {
                connectionInfo.quamevelLog.logger.Error(exception);
                scSocket?.Dispose();
                scSocket = null;
            }
            finally
            {
                connectTimeout?.Set();
            }
        }

        /// <summary>
        /// The result of WaitOne is ignored: Connected fires after the signal or after 10000 ms in
        /// the same way.
        /// </summary>
        private void ConnectTimeout()
        {
            connectTimeout.WaitOne(10000, false);
            subscribed.WaitOne();
            Connected();
        }

        /// <summary>
        /// Shuts down only sockets that are still connected, ignores NotConnected errors from a
        /// peer that already dropped, and always disposes both sockets in finally.
        /// </summary>
        public override void Close()
        {
            lock (lockObject)
            {
                try
                {
                    if (scSocket != null && scSocket.Connected)
                    {
                        scSocket.Shutdown(SocketShutdown.Both);
                        scSocket.Close();
                    }
                    if (WorkSocket != null && WorkSocket.Connected)
                    {
                        WorkSocket.Shutdown(SocketShutdown.Both);
                        WorkSocket.Close();
                    }
                }
                catch (SocketException exception)
                {
                    if (exception.SocketErrorCode != SocketError.NotConnected)
                    {
                        connectionInfo.quamevelLog.logger.Error(exception);
                    }
                }
                finally
                {
                    scSocket?.Dispose();
                    WorkSocket?.Dispose();
                }
                scSocket = null;
                WorkSocket = null;
            }
        }
    }
}
