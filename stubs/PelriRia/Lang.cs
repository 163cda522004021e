// Part of the stand-in for the maker's libraries (PelriRia.*): the stand-ins' own texts come in
// English and Russian, chosen by the thread's UI culture as the product's resources are.
using System.Threading;

namespace PelriRia
{
    internal static class Lang
    {
        internal static string Pick(string english, string russian)
        {
            return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? russian : english;
        }
    }
}
