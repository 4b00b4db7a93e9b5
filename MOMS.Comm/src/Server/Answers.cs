/*
 * Defines the reply objects the server sends, one class per message type. Each class extends
 * BaseAnswer and reports its number through Code, taken from ServerCommCodes. Beyond that, each
 * class only carries settable data for the two login phases, client information, heartbeats, order
 * placement, order lists, fill notifications and password changes. No class validates or fills its
 * values, so every property keeps its default until a caller sets it.
 */
using System;
using System.Collections.Generic;
using Modulus.DataServer.Shared.DataRecords;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Digests;
using MOMS.Comm.Common;

namespace MOMS.Comm
{
    namespace Server
    {
        #region General Request References

        /// <summary>
        /// First login reply, carrying the client id, ServerB as raw bytes and the salt as a
        /// string; Error stays null unless set.
        /// </summary>
        public class ConnectAnswer_Phase1 : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.ConnectAnswer_Phase1;
                }
            }

            public string ClientId
            {
                get;
                set;
            }

            public byte[] ServerB
            {
                get;
                set;
            }

            public string Salt
            {
                get;
                set;
            }

            public string Error
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Second login reply, carrying Proof as bytes plus Group and SessionID; IsAllowTrade is
        /// false unless set.
        /// </summary>
        public class ConnectAnswer_Phase2 : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.ConnectAnswer_Phase2;
                }
            }

            public byte[] Proof
            {
                get;
                set;
            }

            public string Error
            {
                get;
                set;
            }

            public int Group
            {
                get;
                set;
            }

            public string SessionID
            {
                get;
                set;
            }

            public bool IsAllowTrade
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Data is kept as raw bytes; this class neither encodes nor decodes it.
        /// </summary>
        public class ClientInfoAnswer : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.ClientInfoAnswer;
                }
            }

            public byte[] Data
            {
                get;
                set;
            }

            public string Error
            {
                get;
                set;
            }
        }

        public class HeartBeatAnswer : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.HeartBeatAnswer;
                }
            }

            /// <summary>
            /// Defaults to DateTime.MinValue until assigned.
            /// </summary>
            public DateTime ActiveTime
            {
                get;
                set;
            }
        }

        #endregion

        #region Place Order References

        /// <summary>
        /// Success and Message report the outcome; AccBallance is a decimal, so amounts stay exact
        /// in base-10 digits, and OrderInfo is null unless set.
        /// </summary>
        public class PlaceOrderAnswer : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.PlaceOrderAnswer;
                }
            }

            public bool Success
            {
                get;
                set;
            }

            public string Message
            {
                get;
                set;
            }

            public decimal AccBallance
            {
                get;
                set;
            }

            public OrderInfo OrderInfo
            {
                get;
                set;
            }
        }

        #endregion

        #region Get Orders References

        /// <summary>
        /// Orders is tagged with one OrderType value; Orders starts as null and nothing here
        /// creates the list, so readers must handle null as well as empty.
        /// </summary>
        public class GetOrdersAnswer : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.GetOrdersAnswer;
                }
            }

            public OrderType OrderType
            {
                get;
                set;
            }

            public List<OrderInfo> Orders
            {
                get;
                set;
            }
        }

        #endregion

        #region Order NA References

        /// <summary>
        /// Uses ServerCommCodes value 6, which has no matching ClientCommCodes request, and carries
        /// only the filled order's OrderInfo.
        /// </summary>
        public class OrderFilledNotification : BaseAnswer
        {
            public override int Code
            {
                get
                {
                    return ServerCommCodes.OrderFilledNotification;
                }
            }

            public OrderInfo OrderInfo
            {
                get;
                set;
            }
        }

        #endregion

        #region Change PWD References

        /// <summary>
        /// Unlike the other answers, this class stores its values in explicit private fields, but
        /// the properties only read and write them without checks; Type is a plain int and PWD a
        /// plain string.
        /// </summary>
        public class ChangePWDAnswer : BaseAnswer
        {
            private int type;
            private string message;
            private string pwd;

            public override int Code
            {
                get
                {
                    return ServerCommCodes.ChangePWDAnswer;
                }
            }

            public int Type
            {
                get
                {
                    return type;
                }
                set
                {
                    type = value;
                }
            }

            public string Message
            {
                get
                {
                    return message;
                }
                set
                {
                    message = value;
                }
            }

            public string PWD
            {
                get
                {
                    return this.pwd;
                }

                set
                {
                    pwd = value;
                }
            }
        }

        #endregion
    }
}
