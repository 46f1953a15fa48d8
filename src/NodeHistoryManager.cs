/*
 * Keeps bounded undo and redo histories of serialized scenario tree snapshots in two linked lists,
 * where the last node is the newest entry and the first node is the oldest, which is dropped when
 * the list is full. A snapshot is captured before an edit, which clears redo. Undo and Redo
 * serialize the tree as it is now onto the opposite list and return the popped snapshot, or null
 * when that list is empty, leaving the caller to apply it.
 */
using SyneRix.Scenario.Controls;
using System;
using System.Collections.Generic;

namespace SyneRix
{
    public class NodeHistoryManager
    {
        public bool UndoEmpty => undoHistoryList.Count == 0;
        public bool RedoEmpty => redoHistoryList.Count == 0;
        readonly LinkedList<string> undoHistoryList = new LinkedList<string>();
        readonly LinkedList<string> redoHistoryList = new LinkedList<string>();
        /// <summary>
        /// Upper bound on entries per list, 500 by default and never below 1 after SetCapacity.
        /// </summary>
        uint capacity = 500;
        readonly ScenarioTreeView treeView;

        public NodeHistoryManager(ScenarioTreeView treeView)
        {
            this.treeView = treeView;
        }

        /// <summary>
        /// 捕获当前状态下的序列化数据，传入序列化的数据，将其存储到撤销栈里
        /// </summary>
        /// <param name="serializedCurrentSnapshot"></param>
        public void Capture(string serializedCurrentSnapshot)
        {
            // A new edit starts a new branch, so the redo entries of the abandoned one are dropped.
            redoHistoryList.Clear();
            var undoHistoryNode = new LinkedListNode<string>(serializedCurrentSnapshot);
            // Checking before adding keeps the count at or below capacity. For example, with
            // capacity 500 and 500 entries, the oldest entry goes before the new one is appended.
            if (undoHistoryList.Count >= capacity)
                //超出容量，删除栈底的数据
                undoHistoryList.RemoveFirst();
            //添加到栈尾，也就是底端为老数据
            undoHistoryList.AddLast(undoHistoryNode);
        }

        /// <summary>
        /// 获取当前状态下的快照数据
        /// </summary>
        /// <returns></returns>
        public string GetCurrentSnapshot()
        {
            return treeView.Serialize();
        }

        /// <summary>
        /// 清空撤销栈
        /// </summary>
        public void Clear()
        {
            undoHistoryList.Clear();
            redoHistoryList.Clear();
        }

        public void SetCapacity(uint newCapacity)
        {
            // Because the value is unsigned, only zero reaches this branch, and it is raised to 1
            // so each list can hold at least one entry.
            if (newCapacity <= 0)
            {
                newCapacity = 1;
            }
            capacity = newCapacity;
            // Shrinking trims the oldest entries from both lists until they fit the new capacity.
            while (capacity < undoHistoryList.Count)
                undoHistoryList.RemoveFirst();
            while (capacity < redoHistoryList.Count)
                redoHistoryList.RemoveFirst();
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <returns></returns>
        public string Undo()
        {
            if (undoHistoryList.Count == 0)
            {
                return null;
            }
            // The live tree is serialized before popping, so that Redo can bring this state back.
            string serializedCurrentSnapshot = treeView.Serialize();
            var serializedUndoSnapshot = undoHistoryList.Last.Value; //栈顶的数据应该出栈
            undoHistoryList.RemoveLast();
            if (capacity <= redoHistoryList.Count)
                redoHistoryList.RemoveFirst(); //先删除栈底的数据
            redoHistoryList.AddLast(serializedCurrentSnapshot);//把当前数据放到重做栈
            return serializedUndoSnapshot;
        }

        /// <summary>
        /// 重做
        /// </summary>
        /// <returns></returns>
        public string Redo()
        {
            if (redoHistoryList.Count == 0)
            {
                return null;
            }
            string serializedCurrentSnapshot = treeView.Serialize();
            var serializedUndoSnapshot = redoHistoryList.Last.Value;
            redoHistoryList.RemoveLast();
            // Mirrors Undo: the state being left goes onto the undo list, which drops its oldest
            // entry first if full.
            if (capacity <= undoHistoryList.Count)
                undoHistoryList.RemoveFirst();
            undoHistoryList.AddLast(serializedCurrentSnapshot);
            return serializedUndoSnapshot;
        }
    }
}
