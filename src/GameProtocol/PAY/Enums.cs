/*
 * The numbers of the payment messages that PanelIAPScript compares with. PAY_TYPE is the type of a
 * payment category (PAY0's InfoPayCate.Type) and of a history record (PAY10 Record.CashType):
 * PanelIAPController takes the categories of type 2 and 3 as in-app billing, which the tabs show as
 * WAP and IOS_VERIFY, and asks the card providers (NAP_THE) with PAY1 type 0; WEB is the one left.
 * PACKAGE_CASH_TYPE is what a package pays out (PAY2's TypeCoin, sent back as PAY4's CashType): 0
 * silver and 1 gold, as the tables' CashType counts them, and 2 both.
 */
namespace GameProtocol.PAY
{
    public static class Enums
    {
        public enum PAY_TYPE
        {
            NAP_THE = 0,
            WEB = 1,
            WAP = 2,
            IOS_VERIFY = 3
        }

        public enum PACKAGE_CASH_TYPE
        {
            SILVER = 0,
            GOLD = 1,
            BOTH = 2
        }
    }
}
