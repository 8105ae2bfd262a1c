/*
 * Maps the current thread's UI culture to one of nine supported languages by its two-letter ISO
 * code, and falls back to English for any other language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using AXISVM_SectionLibraryExporter.Models.Enums;

namespace RevitApiDLL.SectionMapping.Services;

public static class CurrentLanguageResolver
{
    private static readonly Dictionary<string, SupportedLanguage> Map =
        new(StringComparer.OrdinalIgnoreCase)
        {
            { "pt", SupportedLanguage.PT },
            { "nl", SupportedLanguage.NL },
            { "en", SupportedLanguage.EN },
            { "fr", SupportedLanguage.FR },
            { "de", SupportedLanguage.DE },
            { "hu", SupportedLanguage.HU },
            { "it", SupportedLanguage.IT },
            { "pl", SupportedLanguage.PL },
            { "ro", SupportedLanguage.RO }
        };

    public static SupportedLanguage GetCurrentAppLanguage()
    {
        CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
        // Only the language part is used, so regional cultures such as fr-CA and fr-FR both give
        // FR; the map ignores case, and the invariant culture falls through to English.
        string twoLetter = ci.TwoLetterISOLanguageName;

        if (Map.TryGetValue(twoLetter, out SupportedLanguage language))
        {
            return language;
        }

        // default
        return SupportedLanguage.EN;
    }
}
