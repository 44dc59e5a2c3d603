/*
 * Opens the TCP connection that FileChannel uses and reports the outcome through the base class's
 * Connected event. The constructor starts a background thread and then begins an asynchronous
 * connect. The callback finishes the connect, turns on keep-alive, publishes the socket as
 * WorkSocket and signals the thread whether or not the connect worked. The thread waits up to 10
 * seconds for that signal, then waits for a handler to subscribe to OnConnected, and calls
 * Connected once, so the handler runs whether the connect succeeded, failed or timed out.
 */
using Zalvinor.Quamevel.Log;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Zalvinor.Quamevel.Control
{
    class File_Client : Zalvinor.Quamevel.Library.SyviDorSocket
    {
        private Socket fileClientSocket;

        private readonly AsyncCallback connectCallback;
        private ManualResetEvent connectTimeout;
        // Set once the caller subscribes to OnConnected, so Connected is not raised before that.
        private readonly ManualResetEvent subscribed = new ManualResetEvent(false);
        /// <summary>
        /// Adding a handler subscribes it on the base event and releases the waiting thread;
        /// removing one leaves the signal set.
        /// </summary>
        public override event OnConnectHandler OnConnected { add { base.OnConnected += value; subscribed.Set(); } remove { base.OnConnected -= value; } }

        readonly Type classType = typeof(File_Client);
        ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        public File_Client(string ip, int port)
        {
            base.ClassType = classType;
            connectTimeout = new ManualResetEvent(false);
            connectCallback = new AsyncCallback(ConnectCallbackMethod);
            fileClientSocket?.Close();

            fileClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            new Thread(ConnectTimeout)
            {
                IsBackground = true
            }.Start();

            fileClientSocket.BeginConnect(new IPEndPoint(IPAddress.Parse(ip), port), connectCallback, fileClientSocket);
        }

        private void ConnectCallbackMethod(IAsyncResult asyncResult)
        {
            try
            {
                (asyncResult.AsyncState as Socket).EndConnect(asyncResult);
                // Keep-alive uses values the base class builds from 10000 and 1000; WorkSocket is
                // published only after EndConnect succeeds.
                fileClientSocket?.IOControl(IOControlCode.KeepAliveValues, base.GetKeepAliveValue(10000, 1000), null);
                base.WorkSocket = fileClientSocket;
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                fileClientSocket?.Close();
                fileClientSocket = null;
            }
            finally
            {
                connectTimeout?.Set();
            }
        }

        private void ConnectTimeout()
        {
            // Gives up waiting after 10 seconds even if the connect is still pending, and the
            // handler may then find no WorkSocket.
            connectTimeout.WaitOne(10000, false); //timeout
            subscribed.WaitOne();
            base.Connected();
        }

        public override void Close()
        {
            lock (lockObject)
            {
                try
                {
                    fileClientSocket?.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException ex)
                {
                    if (ex.SocketErrorCode != SocketError.NotConnected)
                    {
                        connectionInfo.quamevelLog.logger.Error(ex.ToString());
                    }
                }

                try
                {
                    fileClientSocket?.Close();
                }
                catch (SocketException ex)
                {
                    if (ex.SocketErrorCode != SocketError.NotConnected)
                    {
                        connectionInfo.quamevelLog.logger.Error(ex.ToString());
                    }
                }

                fileClientSocket = null;
            }
        }
    }
}
