/*
 * Holds the store purchase request fields and the billing verification answer, along with the
 * message classes whose codes pair them: request code 2600 and answer code 2700, which AnswerTable
 * maps to VerifyAnswer.
 */
using System;

namespace App.Models
{
    /// <summary>
    /// The store receipt that BILL.PurchaseVerify sends; VersionedRecord adds its two numbers.
    /// </summary>
    public class BaseRequest : ICloneable
    {
        public int marketType { get; set; }
        public string bundleID { get; set; } = string.Empty;
        public string receipt { get; set; } = string.Empty;
        public string signature { get; set; } = string.Empty;
        public string purchaseData { get; set; } = string.Empty;
        public string purchaseToken { get; set; } = string.Empty;
        public string parameter1 { get; set; } = string.Empty;
        public string productID { get; set; } = string.Empty;
        public string platform { get; set; } = string.Empty;
        public string purchaseCustomID { get; set; } = string.Empty;
        public int isBookmarkPlus1 { get; set; }

        public BaseRequest() { }
        /// <summary>
        /// Copies every field one by one; a field added to the class must also be added here, or
        /// Clone will leave it at its default.
        /// </summary>
        public BaseRequest(BaseRequest o)
        {
            marketType = o.marketType; bundleID = o.bundleID; receipt = o.receipt; signature = o.signature;
            purchaseData = o.purchaseData; purchaseToken = o.purchaseToken; parameter1 = o.parameter1;
            productID = o.productID; platform = o.platform; purchaseCustomID = o.purchaseCustomID; isBookmarkPlus1 = o.isBookmarkPlus1;
        }

        public virtual object Clone() { return new BaseRequest(this); }
    }

    /// <summary>
    /// The billing answer. Result is the ResultCode; ErrorCode and resultCode read it too.
    /// </summary>
    public class VerifyAnswer : ICloneable, IBinaryPacket
    {
        /// <summary>
        /// This class has no Serialize or Deserialize of its own, so the walker writes Result,
        /// PurchaseCustomID, TransactionID and Chips in that order. The two aliases below are
        /// skipped, so Result is sent only once.
        /// </summary>
        public int Result { get; set; }
        public string PurchaseCustomID { get; set; } = string.Empty;
        public string TransactionID { get; set; } = string.Empty;
        public long Chips { get; set; }
        [NotOnWire] public int ErrorCode { get { return Result; } set { Result = value; } }
        [NotOnWire] public int resultCode { get { return Result; } set { Result = value; } }

        /// <summary>
        /// A shallow copy is enough here, because every field is a value type or an immutable
        /// string.
        /// </summary>
        public virtual object Clone() { return MemberwiseClone(); }
    }

    public class PurchaseRequest : NetMessage
    {
        public PurchaseRequest(PurchaseRequestCode code, IBinaryPacket body = null) : base((uint)code, body) { }

        public enum PurchaseRequestCode { PURCHASEVERIFY_REQ_NFY = 2600 }
    }

    public class PurchaseAnswer : NetMessage
    {
        public PurchaseAnswer(PurchaseAnswerCode code, IBinaryPacket body = null) : base((uint)code, body) { }

        public enum PurchaseAnswerCode { PURCHASEVERIFY_ANS_NFY = 2700 }
    }
}
