/*
 * Gives the text of a format in a language; Translator is the one TransString uses.
 */
namespace GameProtocol.Protocol
{
    public interface ITranslator
    {
        string Loc(string format, string lang);

        static ITranslator Translator { get; set; }
    }
}
