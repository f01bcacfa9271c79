/*
 * Builds a .NET custom numeric format string with a fixed number of required digits before and
 * after the decimal point.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

namespace Quabetro.Visualization
{
    public class SolleNixUtils
    {
        public string GetFormatStringForNumber(int numBeforDecimalPoint, int numAfterDecimalPoint)
        {
            string formatStrPrefix = "";
            for (int i = 0; i < numBeforDecimalPoint; i++)
                formatStrPrefix += "0";

            string formatStrSuffix = "";
            for (int i = 0; i < numAfterDecimalPoint; i++)
                formatStrSuffix += "0";

            // For example, (2, 3) gives "00.000", and (0, 0) gives "." alone.
            return formatStrPrefix + "." + formatStrSuffix;
        }
    }
}
