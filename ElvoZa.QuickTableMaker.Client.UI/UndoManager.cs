/*
 * Holds a queue of recorded operations and keeps an undo control's enabled state in step with it.
 * AddDo enqueues a record and enables the control. UnDo takes the next record from the queue,
 * builds the matching undo object through UndoBase.UndoFactory and runs it against the main
 * window. ClearDo empties the queue and disables the control.
 */
using ElvoZa.QuickTableMaker.Client.CommonLib;
using System.Windows.Controls;

namespace ElvoZa.QuickTableMaker.Client.UI
{

    /// <summary>
    /// 撤销管理器
    /// </summary>
    public class UndoManager
    {
        private OpertionQueueManager _QueueMager;

        private Control _UndoControl;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="undoControl"></param>
        public UndoManager(Control undoControl)
        {
            _QueueMager = new OpertionQueueManager( );
            _UndoControl = undoControl;
        }

        /// <summary>
        /// 向队列尾部添加执行敬业
        /// </summary>
        /// <param name="opertInfo"></param>
        public void AddDo(OpertionInfo opertInfo)
        {
            _QueueMager.EnQueue(opertInfo);

            _UndoControl.IsEnabled = true;
        }

        /// <summary>
        /// 撤销一步
        /// </summary>
        public void UnDo(MainWindow mainWindow)
        {
            OpertionInfo lastOpertInfo = _QueueMager.DeQueue( );
            // An empty queue yields null, so there is nothing to undo and the control is switched
            // off.
            if (lastOpertInfo == null)
            {
                _UndoControl.IsEnabled = false;
                return;
            }

            UnDo(lastOpertInfo, mainWindow);

            // This is skipped if the undo throws, which leaves the control enabled.
            _UndoControl.IsEnabled = !_QueueMager.IsEmpty( );
        }

        /// <summary>
        /// 撤销一步
        /// </summary>
        private void UnDo(OpertionInfo opertInfo, MainWindow mainWindow)
        {
            try
            {
                if (opertInfo == null) return;

                UndoManage.UndoBase undoClassObj = UndoManage.UndoBase.UndoFactory(opertInfo);

                undoClassObj.UnDo(mainWindow);
            }
            catch (System.Exception ex)
            {
                Utility.TraceWarning(ex.Message + "," + ex.StackTrace);
                // The failure is logged and then rethrown, so it reaches the caller of the public
                // UnDo.
                throw;
            }
        }

        /// <summary>
        /// 清除所有撤销
        /// </summary>
        internal void ClearDo()
        {
            _QueueMager.Clear( );
            _UndoControl.IsEnabled = false;

        }
    }

}
