/*
 * Base class for a channel that subclasses open and close, with a plain closed flag and connect
 * and disconnect events. Subclasses implement OpenChannel and CloseChannel, and call Connected or
 * Disconnected to notify subscribers, the disconnect event carrying an integer code.
 */
using System;

namespace Zalvinor.Quamevel.Library
{
    public abstract class SyviDorChannel
    {
        public delegate void OnConnectHandler(object sender);
        public delegate void OnDisconnectHandler(object sender, int dis_Code);

        private bool isClose = false;

        /// <summary>
        /// Starting each event with an empty handler means raising it works even when nobody has
        /// subscribed.
        /// </summary>
        public event OnConnectHandler OnConnected = delegate { };
        public event OnDisconnectHandler OnDisconnected = delegate { };
        public readonly string RECEIVE_FAIL = "receive_fail"; 

        public readonly string HANDSHAKE_FAIL = "handshake_fail";
        public readonly string HANDSHAKE_SUCCESS = "handshake_success";

        public readonly string PREDATA= "PreData";
        
        public bool IsClose
        {
            set { isClose = value; }
            get { return isClose; }
        }
        public abstract void OpenChannel();
        public abstract void CloseChannel(int dis_Code);

        public void Connected()
        {
            OnConnected?.Invoke(this);
        }

        /// <summary>
        /// Handlers receive this channel as sender, along with dis_Code.
        /// </summary>
        public void Disconnected(EventArgs e, int dis_Code)
        {
            OnDisconnected?.Invoke(this,dis_Code);
        }


    }
}
