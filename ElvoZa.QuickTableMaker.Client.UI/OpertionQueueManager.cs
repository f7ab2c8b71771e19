/*
 * Keeps a bounded stack of recorded operations: EnQueue pushes a new step and DeQueue pops the
 * most recent one, or returns null when the stack is empty. Before a push, if the count has
 * reached ConfigureManager.RevertStepCountValue, OverStack drops the oldest step so the stack
 * never grows past that limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.BLayer;

namespace ElvoZa.QuickTableMaker.Client.UI {
    public class OpertionQueueManager {
        //保存操作步骤的队列对象
        private Stack<OpertionInfo> _OperationQuenu;

        public OpertionQueueManager() {
            _OperationQuenu = new Stack<OpertionInfo>();
        }

        //入队
        public void EnQueue(OpertionInfo opertInfo) {
            // The full-stack check runs before Push, so after the push the count is back at the
            // limit.
            if (_OperationQuenu.Count == ConfigureManager.RevertStepCountValue) {
                OverStack();
            } 
            _OperationQuenu.Push(opertInfo);
        }

        //出队
        public OpertionInfo DeQueue() {
            if (_OperationQuenu.Count == 0)
                return null;
            return _OperationQuenu.Pop();

        }

        /// <summary>
        /// 确定是否为空
        /// </summary>
        /// <returns></returns>
        public Boolean IsEmpty()//判断队列是否为空
        {
            return (_OperationQuenu.Count == 0);
        }
        /// <summary>
        /// 移除多余的栈对象
        /// </summary>
        public void OverStack() {
            List<OpertionInfo> operInfoList = new List<OpertionInfo>();
            // The items are popped newest first, reversed to oldest first, and the oldest is
            // removed at index 0. The rest are pushed back in order. Example with a limit of 3 and
            // stack a,b,c (c on top): the pops give c,b,a, the reverse gives a,b,c, removing index
            // 0 leaves b,c, and pushing gives b,c with c on top.
            for (int i = 0; i < ConfigureManager.RevertStepCountValue; i++) {
                operInfoList.Add(_OperationQuenu.Pop());
            }
            operInfoList.Reverse();
            operInfoList.RemoveAt(0);
            _OperationQuenu.Clear();
            foreach (OpertionInfo item in operInfoList) {
                _OperationQuenu.Push(item);
            }
        }

        internal void Clear() {
            _OperationQuenu.Clear();
        }
    }
}
