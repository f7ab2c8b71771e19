/*
 * Holds a start value and an end value as two doubles, with no ordering or range check between
 * them.
 */
namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    public class MyPoint
    {
        private double startPoint;
        private double endPoint;

        public double StartPoint
        {
            get { return this.startPoint; }
            set { this.startPoint = value; }
        }

        public double EndPoint
        {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }
    }
}
