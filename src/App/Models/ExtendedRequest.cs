/*
 * Pairs a packet body with an ExtendedKind code: the constructor casts the enum to uint and passes
 * it with the body to NetMessage, so BJM_TAG_GC_DEAL reaches the base constructor as 110. The
 * numbers 45 to 99 have no member.
 */
namespace App.Models
{
  public class ExtendedRequest : NetMessage
  {
    public ExtendedRequest()
    {
    }
    public ExtendedRequest(ExtendedRequest.ExtendedKind id, IBinaryPacket body) : base((uint) id, body)  
    {
    }
    /// <summary>
    /// Step0 to Step44 are the codes 0 to 44, the BJM tags follow from 100; each member's number is
    /// its wire value, so keep the existing ones fixed and add new members at the end.
    /// </summary>
    public enum ExtendedKind
    {
      Step0 = 0,
      Step1 = 1,
      Step2 = 2,
      Step3 = 3,
      Step4 = 4,
      Step5 = 5,
      Step6 = 6,
      Step7 = 7,
      Step8 = 8,
      Step9 = 9,
      Step10 = 10,
      Step11 = 11,
      Step12 = 12,
      Step13 = 13,
      Step14 = 14,
      Step15 = 15,
      Step16 = 16,
      Step17 = 17,
      Step18 = 18,
      Step19 = 19,
      Step20 = 20,
      Step21 = 21,
      Step22 = 22,
      Step23 = 23,
      Step24 = 24,
      Step25 = 25,
      Step26 = 26,
      Step27 = 27,
      Step28 = 28,
      Step29 = 29,
      Step30 = 30,
      Step31 = 31,
      Step32 = 32,
      Step33 = 33,
      Step34 = 34,
      Step35 = 35,
      Step36 = 36,
      Step37 = 37,
      Step38 = 38,
      Step39 = 39,
      Step40 = 40,
      Step41 = 41,
      Step42 = 42,
      Step43 = 43,
      Step44 = 44,
      /// <summary>
      /// The CG tags run from 100 to 104, and the GC tags follow from 105.
      /// </summary>
      BJM_TAG_CG_BET = 100,
      BJM_TAG_CG_BETBUTTON = 101,
      BJM_TAG_CG_BETDONE = 102,
      BJM_TAG_CG_CHOICE = 103,
      BJM_TAG_CG_PLACE = 104,
      BJM_TAG_GC_ADVICESETTING_NTF = 105,
      BJM_TAG_GC_ADVICE_NTF = 106,
      BJM_TAG_GC_BETADJUST_NTF = 107,
      BJM_TAG_GC_BETBUTTON_NTF = 108,
      BJM_TAG_GC_BETCHIP_NTF = 109,
      BJM_TAG_GC_DEAL = 110,
      BJM_TAG_GC_DEALERACTION = 111,
      BJM_TAG_GC_DEALERGUIDE = 112,
      BJM_TAG_GC_DEALER_HIDDEN = 113,
      BJM_TAG_GC_DEALER_ISTEN = 114,
      BJM_TAG_GC_DEAL_MAIN = 115,
      BJM_TAG_GC_DOUBLEDOWN = 116,
      BJM_TAG_GC_HANDDONE = 117,
      BJM_TAG_GC_HIT = 118,
      BJM_TAG_GC_INSURANCE = 119,
      BJM_TAG_GC_INSURANCE_NTF = 120,
      BJM_TAG_GC_INVITEE_LEFT = 121,
      BJM_TAG_GC_INVITEE_WAITS = 122,
      BJM_TAG_GC_MISSIONGAME = 123,
      BJM_TAG_GC_MISSIONGAME_FAIL = 124,
      BJM_TAG_GC_MISSIONGAME_OPENREWARD_NTF = 125,
      BJM_TAG_GC_NEXTHAND = 126,
      BJM_TAG_GC_PLACE_ANS = 127,
      BJM_TAG_GC_PLACE_NTF = 128,
      BJM_TAG_GC_REBET_INFO = 129,
      BJM_TAG_GC_RESULT_NTF = 130,
      BJM_TAG_GC_SETTLEMENT_BET = 131,
      BJM_TAG_GC_SETTLEMENT_INSURANCE = 132,
      BJM_TAG_GC_SHUFFLE = 133,
      BJM_TAG_GC_SNAPSHOT = 134,
      BJM_TAG_GC_SPLIT = 135,
      BJM_TAG_GC_STAND = 136,
      BJM_TAG_GC_TABLESTUFF = 137,
      BJM_TAG_GC_TABLESTUFFNTF = 138,
      /// <summary>
      /// BJM_TAG_CG_INSURANCE sits at 139 after the GC tags, not beside the other CG tags, so the
      /// CG and GC prefixes do not mark separate number ranges.
      /// </summary>
      BJM_TAG_CG_INSURANCE = 139,
    }
  }
}
