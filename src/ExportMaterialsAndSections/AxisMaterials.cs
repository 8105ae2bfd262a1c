/*
 * Holds display titles for design standards, localized material type names and the set of
 * standards offered for a given version. GetStandardTitle looks a standard up in StandardTitles
 * and builds a fallback text from the enum name when no entry exists. FillSupportedStandards must
 * run before supportedStandards is read, because that field starts empty and is only filled by
 * that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL
{
    public static class AxisMaterials 
    {
        /// <summary>
        /// Display title for each standard; some come from localized resources and the rest are
        /// fixed text. Having a title here does not make a standard supported: DIN, MSZ, STAS and
        /// NEN have titles but are never added to supportedStandards.
        /// </summary>
        public static readonly Dictionary<AxisStandard, string> StandardTitles = new Dictionary<AxisStandard, string>
        {
            {AxisStandard.easEC, "Eurocode"},
            {AxisStandard.easDIN, "DIN" },
            {AxisStandard.easMSZ, RevitApiDLL.Resources.strings.HungarianST },
            {AxisStandard.easSTAS, "STAS" },
            {AxisStandard.easNEN, "NEN" },
            {AxisStandard.easSIA, "SIA" },
            {AxisStandard.easITA, RevitApiDLL.Resources.strings.ItalianST },

            {AxisStandard.easEC_A, "Eurocode [A]"},
            {AxisStandard.easEC_D, "Eurocode [D]"},
            {AxisStandard.easEC_UK, "Eurocode [UK]" },
            {AxisStandard.easEC_NL, "Eurocode [NL]"},
            {AxisStandard.easEC_B, "Eurocode [B]"},
            {AxisStandard.easEC_FIN, "Eurocode [FIN]"},
            {AxisStandard.easEC_HU, "Eurocode [HU]"},
            {AxisStandard.easEC_RO, "Eurocode [RO]"},
            {AxisStandard.easEC_CZ, "Eurocode [CZ]"},
            {AxisStandard.easEC_SK, "Eurocode [SK]"},
            {AxisStandard.easEC_PL, "Eurocode [PL]"},
            {AxisStandard.easEC_DK, "Eurocode [DK]" },
            {AxisStandard.easEC_S, "Eurocode [S]"},
            {AxisStandard.easUS, "US"},

            {AxisStandard.easCA_NBCC1995, RevitApiDLL.Resources.strings.CanadianNBCC1995ST},
            {AxisStandard.easCA_NBCC_2010, RevitApiDLL.Resources.strings.CanadianNBCC2010ST },
            {AxisStandard.easCA_CSA_S6_06, RevitApiDLL.Resources.strings.CanadianSCAS606ST },
            {AxisStandard.easEC_LV, "Eurocode [LV]" },
            {AxisStandard.easEC_NO, "Eurocode [NO]" },
            {AxisStandard.easEC_GR, "Eurocode [GR]" },
            {AxisStandard.easEC_NP, "Eurocode [NP]" },
            {AxisStandard.easEC_UNE, "Eurocode [UNE]" }
        };


        /// <summary>
        /// Localized material type names in a fixed order; inserting or reordering an entry shifts
        /// the index of every name after it.
        /// </summary>
        public static readonly List<string> MaterialTypeNames = new List<string>
        {
            RevitApiDLL.Resources.strings.Miscellaneous,
            RevitApiDLL.Resources.strings.Steel,
            RevitApiDLL.Resources.strings.Concrete,
            RevitApiDLL.Resources.strings.Wood,
            RevitApiDLL.Resources.strings.Aluminium,
            RevitApiDLL.Resources.strings.Brick
        };

        public static string GetStandardTitle(AxisStandard standard)
        {
            // For a member missing from the table, every "eas" substring is removed and each
            // underscore becomes a space, so a member named easAB_CD would give "AB CD".
            if (!StandardTitles.TryGetValue(standard, out var result))
                return standard.ToString().Replace("eas", "").Replace("_", " ");

            return result;
        }

        public static void FillSupportedStandards(VersionEnum version) 
        {
            // Base set of 23 standards, offered whatever the version.
            List<AxisStandard> list = new() 
            { 
                AxisStandard.easEC , AxisStandard.easSIA, AxisStandard.easITA, AxisStandard.easEC_A,
                AxisStandard.easEC_D, AxisStandard.easEC_UK, AxisStandard.easEC_NL, AxisStandard.easEC_B,
                AxisStandard.easEC_FIN, AxisStandard.easEC_HU, AxisStandard.easEC_RO, AxisStandard.easEC_CZ,
                AxisStandard.easEC_SK, AxisStandard.easEC_PL, AxisStandard.easEC_DK, AxisStandard.easEC_S,
                AxisStandard.easUS, AxisStandard.easCA_NBCC1995, AxisStandard.easCA_NBCC_2010, AxisStandard.easCA_CSA_S6_06,
                AxisStandard.easEC_LV, AxisStandard.easEC_NO, AxisStandard.easEC_GR   
            };

            // Versions at or above AxisX7R3AndNewer also get easEC_NP and easEC_UNE, for 25
            // standards in all.
            if (version >= VersionEnum.AxisX7R3AndNewer) 
            {
                list.Add(AxisStandard.easEC_NP);
                list.Add(AxisStandard.easEC_UNE);
            }

            // The array is replaced rather than extended, so a later call with an older version
            // drops the two newer standards again.
            supportedStandards = list.ToArray();
        }

        /// <summary>
        /// Stays empty until FillSupportedStandards runs.
        /// </summary>
        public static AxisStandard[] supportedStandards = Array.Empty<AxisStandard>();
    }
}
