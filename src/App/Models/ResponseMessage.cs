/*
 * Adds a ResponseCode constructor to NetMessage, casting the code to uint and passing it to the
 * base along with the payload.
 */
namespace App.Models{
    #region type: ResponseMessage
    public class ResponseMessage: NetMessage
    {
        public ResponseMessage()
        {}

        /// <summary>
        /// Codes are 0 to 4, so Reply4 reaches the base as 4u, the same number NotifyKind.Alert4
        /// yields.
        /// </summary>
        public ResponseMessage(ResponseMessage.ResponseCode kind, IBinaryPacket payload)
        : base(((uint)kind), payload)
        {}
        #region type: ResponseCode
        public enum ResponseCode: int
        {
            #region field: Reply0
            Reply0 = 0,
            #endregion

            #region field: Reply1
            Reply1 = 1,
            #endregion

            #region field: Reply2
            Reply2 = 2,
            #endregion

            #region field: Reply3
            Reply3 = 3,
            #endregion

            #region field: Reply4
            Reply4 = 4,
            #endregion
        }
        #endregion
    }
    #endregion
}
