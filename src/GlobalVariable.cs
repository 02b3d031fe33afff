/// <summary>
/// Static UI atlas references and an effect flag that any code can read or set.
/// </summary>
public class GlobalVariable
{
    public static UIAtlas AtalsExchange;
    public static UIAtlas AtalsMission;
    public static UIAtlas AtalsIAP;

    public static bool effect_flag = false;
}
