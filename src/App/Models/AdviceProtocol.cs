/*
 * A NetMessage whose message code is one of the AdviceMessageCode values, passed to the base
 * constructor as a uint together with the packet body.
 */
namespace App.Models
{
public class AdviceProtocol : NetMessage
{

	public  AdviceProtocol() : base()
	{
	}
	public  AdviceProtocol(AdviceProtocol.AdviceMessageCode innerValue, IBinaryPacket value) : base((uint) innerValue, value)
	{
	}
	public enum AdviceMessageCode : int
	{
		Code0,
		Code1,
		Code2,
		Code3,
		Code4,
		Code5,
		Code6,
		Code7,
		Code8,
		Code9,
		Code10,
		Code11,
		Code12,
		Code13,
		Code14,
		Code15,
		Code16,
		Code17,
		Code18
	}
}
}
