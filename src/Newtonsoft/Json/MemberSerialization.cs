/*
 * Member selection mode, either OptOut as the zero default or OptIn.
 */
namespace Newtonsoft.Json
{
	public enum MemberSerialization
	{
		OptOut,
		OptIn
	}
}
