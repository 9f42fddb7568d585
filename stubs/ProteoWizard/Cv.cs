// Stand-in for ProteoWizard's .NET bindings (pwiz_bindings_cli), which no registry serves and whose
// vendor readers need Windows. It holds only the members the helper calls and really reads mzML.
using System.Collections.Generic;

namespace pwiz.CLI.cv
{
    /// <summary>
    /// The controlled-vocabulary terms the helper asks for.
    /// </summary>
    public enum CVID
    {
        CVID_Unknown,
        MS_selected_ion_m_z,
        MS_spectrum_representation,
        MS_profile_spectrum,
        MS_centroid_spectrum,
        MS_scan_polarity,
        MS_positive_scan,
        MS_negative_scan,
        MS_scan_start_time,
        UO_minute,
        UO_second,
        UO_millisecond
    }

    internal static class Terms
    {
        private static readonly Dictionary<string, CVID> byAccession = new Dictionary<string, CVID>
        {
            { "MS:1000744", CVID.MS_selected_ion_m_z },
            { "MS:1000525", CVID.MS_spectrum_representation },
            { "MS:1000128", CVID.MS_profile_spectrum },
            { "MS:1000127", CVID.MS_centroid_spectrum },
            { "MS:1000465", CVID.MS_scan_polarity },
            { "MS:1000130", CVID.MS_positive_scan },
            { "MS:1000129", CVID.MS_negative_scan },
            { "MS:1000016", CVID.MS_scan_start_time },
            { "UO:0000031", CVID.UO_minute },
            { "UO:0000010", CVID.UO_second },
            { "UO:0000028", CVID.UO_millisecond }
        };

        /// <summary>
        /// Only these four term-to-parent links exist in this stub, so cvParamChild finds no other
        /// kind of child. ProteoWizard's own lookup follows the whole ontology. Likewise, any
        /// accession absent above reads as CVID_Unknown.
        /// </summary>
        private static readonly Dictionary<CVID, CVID> parents = new Dictionary<CVID, CVID>
        {
            { CVID.MS_profile_spectrum, CVID.MS_spectrum_representation },
            { CVID.MS_centroid_spectrum, CVID.MS_spectrum_representation },
            { CVID.MS_positive_scan, CVID.MS_scan_polarity },
            { CVID.MS_negative_scan, CVID.MS_scan_polarity }
        };

        public static CVID FromAccession(string accession)
        {
            CVID cvid;
            return accession != null && byAccession.TryGetValue(accession, out cvid) ? cvid : CVID.CVID_Unknown;
        }

        public static bool IsChildOf(CVID child, CVID parent)
        {
            CVID found;
            return parents.TryGetValue(child, out found) && found == parent;
        }
    }
}
