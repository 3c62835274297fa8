namespace App.Models
{
  /// <summary>
  /// Outgoing message for the third command group; ExtendedKind numbers are cast to uint for the
  /// wire id.
  /// </summary>
  public class ExtendedRequest : NetMessage
  {
    public ExtendedRequest()
    {
    }
    public ExtendedRequest(ExtendedRequest.ExtendedKind id, IBinaryPacket body) : base((uint) id, body)  
    {
    }
    /// <summary>
    /// Contiguous codes 0 to 44; each member's number is its wire value, so keep the existing ones
    /// fixed and add new members at the end.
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
    }
  }
}
