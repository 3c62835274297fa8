/*
 * Specialises NetMessage with a NotifyKind constructor that casts the kind to uint and hands it,
 * together with the payload, to the base.
 */
namespace App.Models{
    #region type: NotifyMessage
    public class NotifyMessage: NetMessage
    {
        public NotifyMessage()
        {}

        /// <summary>
        /// Defined kinds run from 0 to 4, so Alert2 arrives as 2u; the same numbers appear in the
        /// other message enums.
        /// </summary>
        public NotifyMessage(NotifyMessage.NotifyKind kind, IBinaryPacket payload)
        : base(((uint)kind), payload)
        {}
        #region type: NotifyKind
        public enum NotifyKind: int
        {
            #region field: Alert0
            Alert0 = 0,
            #endregion

            #region field: Alert1
            Alert1 = 1,
            #endregion

            #region field: Alert2
            Alert2 = 2,
            #endregion

            #region field: Alert3
            Alert3 = 3,
            #endregion

            #region field: Alert4
            Alert4 = 4,
            #endregion
        }
        #endregion
    }
    #endregion
}
