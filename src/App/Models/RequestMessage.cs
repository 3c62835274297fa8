/*
 * Gives NetMessage a constructor typed by RequestKind. The kind becomes a uint that the base
 * receives along with the payload. The parameterless constructor relies on the base having one
 * too.
 */
namespace App.Models{
    #region type: RequestMessage
    public class RequestMessage: NetMessage
    {
        public RequestMessage()
        {}

        /// <summary>
        /// RequestKind values are 0 to 9, so Query7 is passed as 7u. A negative int cast to
        /// RequestKind, such as -1, would reach the base as 4294967295 in an unchecked context.
        /// </summary>
        public RequestMessage(RequestMessage.RequestKind kind, IBinaryPacket payload)
        : base(((uint)kind), payload)
        {}
        #region type: RequestKind
        public enum RequestKind: int
        {
            #region field: Query0
            Query0 = 0,
            #endregion

            #region field: Query1
            Query1 = 1,
            #endregion

            #region field: Query2
            Query2 = 2,
            #endregion

            #region field: Query3
            Query3 = 3,
            #endregion

            #region field: Query4
            Query4 = 4,
            #endregion

            #region field: Query5
            Query5 = 5,
            #endregion

            #region field: Query6
            Query6 = 6,
            #endregion

            #region field: Query7
            Query7 = 7,
            #endregion

            #region field: Query8
            Query8 = 8,
            #endregion

            #region field: Query9
            Query9 = 9,
            #endregion
        }
        #endregion
    }
    #endregion
}
