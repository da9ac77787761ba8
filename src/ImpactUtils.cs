/*
 * Maps an impact probe type enum value to a short text label such as "D", "DL" or "G", using a
 * single switch.
 */
namespace dynaROCK_MiniRemote
{
    public class ImpactUtils
    {
        public string GetProbetypenameFromProbetype(VALDELIO_EnumProbetype enProbetype)
        {
            switch (enProbetype)
            {
                case VALDELIO_EnumProbetype.Probetype_Impact_D: return "D";
                case VALDELIO_EnumProbetype.Probetype_Impact_DL: return "DL";
                case VALDELIO_EnumProbetype.Probetype_Impact_DC: return "DC";
                case VALDELIO_EnumProbetype.Probetype_Impact_D15: return "D15";
                case VALDELIO_EnumProbetype.Probetype_Impact_C: return "C";
                case VALDELIO_EnumProbetype.Probetype_Impact_G: return "G";
                // Any probe type without its own case, including non-impact types, yields an empty
                // string rather than null.
                default: return "";
            }
        }
    }
}
