/*
 * Rounds a number held as text to one decimal place, looking only at its second decimal digit.
 */
using System;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    public class UtilityForCommon
    {

        public static string SubWidthHeight(string widhtHeight)
        {
            int pointIndex = widhtHeight.IndexOf(".");
            // Strings with no ".", a leading ".", or fewer than two decimals are returned
            // unchanged; "2.349" becomes "2.3" because the third digit is ignored.
            if (pointIndex > 0 && widhtHeight.Length - 1 - pointIndex >= 2)
            {
                int secondDecimalDigit = int.Parse(widhtHeight.Substring(pointIndex + 2, 1));
                double number = double.Parse(widhtHeight.Substring(0, pointIndex +  2));
                if (secondDecimalDigit >= 5)
                {
                    number += 0.1;
                }

                widhtHeight = number.ToString();
            }

            return widhtHeight;
        }
    }
}
