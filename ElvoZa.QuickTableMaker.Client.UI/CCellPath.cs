/*
 * Holds four WPF Path shapes named for the top, bottom, left and right sides. Each one is a plain
 * read-write property over its own field, with no checks, so any of them may be null.
 */
using System.Windows.Shapes;

namespace ElvoZa.QuickTableMaker.Client.UI
{
    class CCellPath
    {
        private Path m_TopPath;
        public Path TopPath
        {
            get { return m_TopPath; }
            set { m_TopPath = value; }
        }

        private Path m_BottomPath;
        public Path BottomPath
        {
            get { return m_BottomPath; }
            set { m_BottomPath = value; }
        }

        private Path m_LeftPath;
        public Path LeftPath
        {
            get { return m_LeftPath; }
            set { m_LeftPath = value; }
        }

        private Path m_RightPath;
        public Path RightPath
        {
            get { return m_RightPath; }
            set { m_RightPath = value; }
        }
    }
}
