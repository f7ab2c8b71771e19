/*
 * Holds four WPF Path shapes, one for each side (top, left, right, bottom), as plain settable
 * properties with no checks; each stays null until assigned.
 */
using System.Windows.Shapes;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    public class TableHeaderPathInfo
    {
        private Path _TopPath;
        public Path TopPath
        {
            set { _TopPath = value; }
            get { return _TopPath; }
        }

        private Path _LeftPath;
        public Path LeftPath
        {
            set { _LeftPath = value; }
            get { return _LeftPath; }
        }

        private Path _RightPath;
        public Path RightPath
        {
            set { _RightPath = value; }
            get { return _RightPath; }
        }

        private Path _BottomPath;
        public Path BottomPath
        {
            set { _BottomPath = value; }
            get { return _BottomPath; }
        }
    }
}
