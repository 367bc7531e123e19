/*
 * Holds one language's code and display name as plain data.
 */
namespace JaltaBex
{
    public class LanguageConfig
    {
        public string code;
        public string name;
    }
}
