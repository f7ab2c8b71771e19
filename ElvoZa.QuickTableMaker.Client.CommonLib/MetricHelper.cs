/*
 * Converts lengths between millimetres and pixels for one display, turning a scale factor into a
 * dots-per-inch value when the object is constructed. Conversions in both directions use the
 * horizontal value.
 */
using System;
using System.Diagnostics;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// 尺寸单位转换帮助类
    /// 负责 Millimeter 与 Pix 之间的转换
    /// </summary>
    public class MetricHelper
    {
        private int _DPIX;
        private int _DPIY;

        public static MetricHelper _MetricHelper;

        public MetricHelper(
            double dpiX,
            double dpiY
            )
        {
            _DPIX = ConvertDPI(dpiX);
            _DPIY = ConvertDPI(dpiY);
        }
        public double ConvertMMToPix(
            double mmLenght
            )
        {
            // There are 25.4 mm per inch, so at 96 DPI a length of 25.4 mm gives 96 pixels.
            double inches = mmLenght / 25.4;
            return inches * _DPIX;
        }
        public double ConvertPixToMM(
            double pix
            )
        {
            double inches = pix / _DPIX;
            return inches * 25.4;
        }
        private static int ConvertDPI(
            double dpiValue
            )
        {
            //http://msdn.microsoft.com/en-us/library/system.windows.media.visualtreehelper.gettransform.aspx       
            if (dpiValue == 1)
            {
                return 96;
            }
            if (dpiValue == 1.25)
            {
                return 120;
            }
            if (dpiValue == 1.5)
            {
                return 144;
            }
            if (dpiValue == 2)
            {
                return 192;
            }

            // Scale factors are matched by exact double equality against 1, 1.25, 1.5 and 2,
            // giving 96 times the factor. Any other value, such as 1.75, writes a trace warning
            // and falls back to 96.
            Trace.Write(string.Format("{0}:{1}:{2}", DateTime.Now, "Warning", "ConvertDPI return default value."));

            return 96;
        }
    }
}
