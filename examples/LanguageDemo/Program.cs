using System;
using System.IO;
using LanguageTool;

namespace LanguageDemo
{
    /// <summary>
    /// Usage: LanguageDemo FOLDER LANGUAGE TERM...
    /// Refreshes the language files in FOLDER, selects LANGUAGE and prints each TERM's string.
    /// </summary>
    class Program
    {
        /// <summary>
        /// The host program's own terms: section name, English default and Hide flag.
        /// </summary>
        static string[,] DemoTerms = { { "DemoTitle", "Language demo", "" } };

        static void Main(string[] args)
        {
            MyLanguage lang = new MyLanguage(args[0], DemoTerms, 1);
            string[] list = lang.GetLangList();
            Console.WriteLine(string.Join(", ", list));

            // A name not in the list is passed on as an index past the end, which selects the first.
            int index = Array.IndexOf(list, args[1]);
            lang.SetLanguage(index < 0 ? list.Length : index);
            for (int i = 2; i < args.Length; i++)
                Console.WriteLine(args[i] + " = " + lang.GetString(args[i]));

            lang.SaveReadMeFile(Directory.GetCurrentDirectory(), "LanguageDemo");
            lang.DeSelectLanguage();
        }
    }
}
