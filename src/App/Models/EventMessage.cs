/*
 * Adds a typed constructor to NetMessage. The EventKind is converted to uint and passed with the
 * payload to the base constructor, so callers choose from the enum rather than passing raw
 * numbers.
 */
namespace App.Models{
    #region type: EventMessage
    public class EventMessage: NetMessage
    {
        public EventMessage()
        {}

        /// <summary>
        /// For example, EventKind.Slot3 reaches the base as 3u; every defined member lies between 0
        /// and 9, so the cast never changes the number.
        /// </summary>
        public EventMessage(EventMessage.EventKind kind, IBinaryPacket payload)
        : base(((uint)kind), payload)
        {}
        #region type: EventKind
        public enum EventKind: int
        {
            #region field: Slot0
            Slot0 = 0,
            #endregion

            #region field: Slot1
            Slot1 = 1,
            #endregion

            #region field: Slot2
            Slot2 = 2,
            #endregion

            #region field: Slot3
            Slot3 = 3,
            #endregion

            #region field: Slot4
            Slot4 = 4,
            #endregion

            #region field: Slot5
            Slot5 = 5,
            #endregion

            #region field: Slot6
            Slot6 = 6,
            #endregion

            #region field: Slot7
            Slot7 = 7,
            #endregion

            #region field: Slot8
            Slot8 = 8,
            #endregion

            #region field: Slot9
            Slot9 = 9,
            #endregion
        }
        #endregion
    }
    #endregion
}
