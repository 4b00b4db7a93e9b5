namespace MOMS.ClientLib.Utils
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Threading;

    /// <summary>
    /// This class is wrapper to Socket.Connect() timeout problem.
    /// </summary> 
    public static class TimeOutSocket
    {

        /// <summary>
        /// Connect to specified host with timeout. 
        /// </summary> 
        /// <param name="remoteEndPoint">Remote host end point.</param>
        /// <param name="timeoutMSec">Miliseconds for wait. Enter 60000 for 1 minute and 90000 for 1 and half minutes.</param>
        /// <exception cref="TimeoutException">
        /// If connection is not successful even after specified wait period</exception>
        /// <returns>Instance of TcpClient connected to remote host.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static TcpClient Connect(IPEndPoint remoteEndPoint, int timeoutMSec)
        {
            // Synchronized on a static method locks on the type, so only one Connect runs at a
            // time. The event, flag, exception and attempt are shared statics.
            TcpClient tcpclient = null;

            // Cleared before the connect starts so that a signal left by an earlier call cannot
            // end this wait at once.
            timeoutObject.Reset();
            socketexception = null;

            bool sucess = false;

            string IPString = Convert.ToString(remoteEndPoint.Address);
            int portNum = remoteEndPoint.Port;

            tcpclient = new TcpClient();
            // Set before BeginConnect so this client's callback is recognized even if it runs
            // immediately.
            attempt = tcpclient;

            //Use the BeginConnect method to call the asynchronous "connect" method
            tcpclient.BeginConnect(IPString, portNum, new AsyncCallback(CallBackMethod), tcpclient);

            //Wait until the callback signals or the timeout elapses
            sucess = timeoutObject.WaitOne(timeoutMSec, false);

            //If the callback was reached, check whether the connection succeeded
            if (sucess == true)
            {
                // The callback sets the event on failure too, so a signal alone does not mean
                // connected.
                sucess = IsConnectionSuccessful;
                if (sucess == true)
                {
                    return tcpclient;
                }
                else
                {
                    throw socketexception;

                }


            }
            else
            {
                // Cleared before Close so this client's late callback is ignored and cannot set
                // the event or flag for the next call.
                attempt = null;
                tcpclient.Close();
                throw new TimeoutException(Messages.Get(3));
            }

        }

        /// <summary>
        /// This method is used for callback method for AsyncCallback delegate.
        /// </summary>
        /// <param name="ar">Instance of IAsyncResult</param>
        private static void CallBackMethod(IAsyncResult ar)
        {
            // Reference comparison with the client currently waited for.
            if (ar.AsyncState != attempt)
            {
                // a timed-out attempt's late answer
                return;
            }
            try
            {
                // Reset first so that a failing EndConnect leaves the flag false.
                IsConnectionSuccessful = false;
                TcpClient tcpclient = ar.AsyncState as TcpClient;
                if (tcpclient.Client != null)
                {
                    // Set the flag to indicate if client is connected. 
                    tcpclient.EndConnect(ar);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                //  Set the falg to indicate if client is connected.
                IsConnectionSuccessful = false;

                // Save any exception.
                socketexception = ex;

            }
            finally
            {
                // Signal that the request is complete unblocking the connect thread.
                timeoutObject.Set();
            }
        }

        /// <summary>
        /// Signaling object used to notify when an asynchronous operation is completed.
        /// </summary>
        private static ManualResetEvent timeoutObject = new ManualResetEvent(false);

        /// <summary>
        /// Flag set to indicate a connection is successful.
        /// </summary>
        public static bool IsConnectionSuccessful = false;

        /// <summary>
        /// Exception marshalled from worker thread to WaitThread.
        /// </summary>
        private static Exception socketexception;

        /// <summary>
        /// The client of the connect that is waited for; a callback of another attempt is ignored.
        /// </summary>
        private static volatile TcpClient attempt;

    }
}
