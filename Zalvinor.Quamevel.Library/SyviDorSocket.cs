/*
 * Abstract base for a TCP connection: it wraps a Socket assigned through WorkSocket, exposes its
 * timeouts, and sends and receives byte buffers. Subclasses implement Close, which Dispose calls,
 * and raise connection events through Connected and Disconnected. Send and receive failures are
 * not thrown; IsIgnorableException turns them into return codes: 0 for disposed or null-reference
 * cases, -2 for a timeout, and -1 for anything else.
 */
using System;
using System.Text;
using System.Net.Sockets;

namespace Zalvinor.Quamevel.Library
{
    public abstract class SyviDorSocket : IDisposable
    {
        private Socket socket = null;
        private System.Type classType;

        public delegate void OnConnectHandler(object sender);
        public delegate void OnDisconnectHandler(object sender, int dis_Code);

        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public virtual event OnConnectHandler OnConnected = delegate { };
        public event OnDisconnectHandler OnDisconnected = delegate { };

        /// <summary>
        /// Public so callers and subclasses can lock on the same object around shared use of the
        /// socket.
        /// </summary>
        public object lockObject = new object();

        public abstract void Close();

        protected void Connected()
        {
            this.OnConnected(this);
        }

        protected void Disconnected(EventArgs e, int dis_Code)
        {
            this.OnDisconnected(this, dis_Code);
        }

        public System.Type ClassType
        {
            set { this.classType = value; }
        }

        public Socket WorkSocket
        {
            get
            {
                return this.socket;
            }
            set
            {
                this.socket = value;
            }
        }
        public int SendTimeout
        {
            get
            {
                // Returns -1 when a socket is set but not connected.
                if (this.socket?.Connected == false)
                    return -1;

                return (int)this.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout);
            }
            set
            {
                this.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, value);
            }
        }

        public int ReceiveTimeout
        {
            get
            {
                if (this.socket?.Connected == false)
                    return -1;

                return (int)this.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout);
            }
            set
            {
                this.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, value);
            }
        }

        /// <summary>
        /// SyviDor TCP 패킷 송신
        /// </summary>
        public int SendData(byte[] data, int offset, int length)
        {
            int sum = 0;
            int ret = 0;

            try
            {
                // Send may accept fewer bytes than asked, so the loop sends the remainder again;
                // for length 1000 with Send returning 600 and then 400, sum reaches 1000 and that
                // value is returned. The count does not include offset, and bytes sent before an
                // exception are not reported.
                while ((length - sum) > 0)
                {
                    ret = socket.Send(data, offset + sum, (length - sum), System.Net.Sockets.SocketFlags.None);
                    sum = sum + ret;
                }
                offset = sum;
            }
            catch (System.Exception e)
            {
                offset = IsIgnorableException(e);
            }
            // On success this returns the byte count sent; on failure it
            // returns the code from IsIgnorableException.
            return offset;
        }

        public int ReceiveData(byte[] buf)
        {
            
            int recLen = 0;

            // A null or disconnected socket returns 0 without calling Receive, the same value
            // Receive returns when the peer has closed the connection.
            if (this.socket?.Connected == true)
            {
                try
                {
                     recLen = this.socket.Receive(buf);
                }
                catch (Exception e)
                {
                    recLen = IsIgnorableException(e);
                }
            }

            return recLen;
        }

        public int ReceiveData(byte[] buf, int buf_Len)
        {
            int recLen = 0;
            
            if (this.socket?.Connected == true)
            {
                try
                {
                    // Reads at most buf_Len bytes into buf, starting at index 0.
                    recLen = this.socket.Receive(buf, buf_Len, System.Net.Sockets.SocketFlags.None);
                }
                catch (Exception e)
                {
                    recLen = IsIgnorableException(e);
                }
            }

            return recLen;
        }

        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Builds the 12-byte, three-uint layout that Socket.IOControl takes for
        /// IOControlCode.KeepAliveValues: the on flag 1, then the interval, then the retry
        /// interval, in machine byte order. For (5000, 1000) on a little-endian machine the bytes
        /// are 01 00 00 00, 88 13 00 00, E8 03 00 00.
        /// </summary>
        public byte[] GetKeepAliveValue(uint keepAliveInterval, uint retryInterval)
        {
            int uintSize = 4;
            int defaultState = 1;

            byte[] keepAlive = new byte[uintSize * 3];

            Array.Copy(BitConverter.GetBytes((uint)defaultState), 0, keepAlive, 0, uintSize);
            Array.Copy(BitConverter.GetBytes(keepAliveInterval), 0, keepAlive, uintSize, uintSize);
            Array.Copy(BitConverter.GetBytes(retryInterval), 0, keepAlive, uintSize * 2, uintSize);

            return keepAlive;
        }

        private int IsIgnorableException(Exception e)
        {
            int errorCode = 0;

            if (e is ObjectDisposedException || e is NullReferenceException)
            {
                return errorCode;
            }

            SocketException sockEx = null;
            // An IOException can wrap the real cause, so its inner exception is checked for
            // disposal or a SocketException.
            if (e is System.IO.IOException)
            {
                if (e.InnerException is ObjectDisposedException
                    || e.InnerException is NullReferenceException)
                {
                    return errorCode;
                }

                sockEx = e.InnerException as SocketException;
            }
            else
            {
                sockEx = e as SocketException;
            }

            if (sockEx?.SocketErrorCode == SocketError.TimedOut)
            {
                errorCode = -2;
            }
            else
            {
                errorCode = -1;
            }

            return errorCode;
        }

    }
}
