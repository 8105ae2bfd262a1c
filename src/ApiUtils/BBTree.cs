/*
 * Implements a red-black binary search tree whose nodes live in a growable list and refer to each
 * other by list index rather than by reference. Slot 0 of that list is a sentinel: its RightIndex
 * holds the root of the key tree, its LeftIndex holds the root of a second tree of freed slots
 * ordered by index, and index 0 is the empty child that leaves point to. BBTreeItem stores the
 * links, key and color, while BBTreeNode is a short-lived handle pairing the tree with an index so
 * the balancing code can walk Left, Right and Parent. AddKey and Delete are the mutating entry
 * points, with rebalancing done by fixInsert and fixDelete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL
{
    /// <summary>
    /// Per-slot storage for one node: child and parent indices, the key and the color. Because this
    /// is a class, every BBTreeNode handle made for the same slot reads and writes this one object.
    /// </summary>
    public class BBTreeItem<K>
    {
        /// <summary>
        /// Parent index with the color packed into its sign: negative means red, zero or positive
        /// means black. For example, a red node under slot 5 stores -5, and the same node when
        /// black stores 5.
        /// </summary>
        private Int32 FParentIndex;
        /// <summary>
        /// The getter always reports the magnitude, and the setter keeps the current sign, so
        /// relinking a node does not change its color. A node whose parent is 0 stores 0, which has
        /// no negative form, so it can only be black.
        /// </summary>
        public Int32 ParentIndex { get { return FParentIndex >= 0 ? FParentIndex : -FParentIndex; } internal set { FParentIndex = FParentIndex < 0 ? -value : value; } }
        public Int32 LeftIndex { get; internal set; }
        public Int32 RightIndex { get; internal set; }
        public bool isBlack { get { return FParentIndex >= 0; } }
        public bool isRed { get { return FParentIndex < 0; } }
        public void SetBlack()
        {
            if (FParentIndex < 0)
                FParentIndex = -FParentIndex;
        }
        /// <summary>
        /// The negation goes through the property so the sign is applied correctly. When the stored
        /// value is 0 (the parent is the sentinel), the check fails and the node stays black.
        /// </summary>
        public void SetRed()
        {
            if (FParentIndex > 0)
                this.ParentIndex = -this.ParentIndex;
        }
        /// <summary>
        /// True for the node whose parent is slot 0. That is the node held in slot 0's RightIndex,
        /// or a slot whose parent field is still 0.
        /// </summary>
        public bool isRoot { get { return ParentIndex == 0; } }
        public K Key { get; protected internal set; }

        /// <summary>
        /// RemoveFromTree sets this to -1 to mark a slot as removed, and it refuses to remove such
        /// a slot again.
        /// </summary>
        public Int32 UpdateIndex { get; internal set; }
    }

    public class BBTree<K>
    {
        /// <summary>
        /// The root is stored in the sentinel slot so that rotations and removals can relink it
        /// through the same parent-child fields used for inner nodes.
        /// </summary>
        private Int32 RootIndex { get { return Items[0].RightIndex; } set { Items[0].RightIndex = value; } }
        protected BBTreeNode<K> Root { get { return GetNode(RootIndex); } set { RootIndex = value.Index; } }
        public BBTreeComparator<K> Comparator { get; protected set; }
        public Boolean UniqueKey { get; protected set; }
        /// <summary>
        /// Slot 0 is created in the constructor and never holds a key, so real nodes start at index
        /// 1.
        /// </summary>
        protected List<BBTreeItem<K>> Items = new List<BBTreeItem<K>>();

        public class StoreTransaction
        {

        }

        private Int32 FThreadCount = 1;
        public BBTree(BBTreeComparator<K> fCompare, Boolean uniqueKey = false)
        {
            Comparator = fCompare;
            UniqueKey = uniqueKey;
            // Adds the sentinel. Since newItem is virtual, a subclass supplies the item type even
            // for slot 0.
            Items.Add(newItem());
        }

        public BBTreeItem<K> GetItem(Int32 index)
        {
            return Items[index];
        }
        /// <summary>
        /// Builds a fresh handle on each call. The handle's constructor fetches Items[index] at
        /// once, so an index outside the list throws.
        /// </summary>
        public BBTreeNode<K> GetNode(Int32 index)
        {
            return new BBTreeNode<K>(this, index);
        }
        /// <summary>
        /// Returns the first slot whose key compares Equal, or -1 once the walk reaches slot 0. A
        /// StartIndex of zero or below starts from the root. The comparator gets the stored key
        /// first: Less sends the walk left, More sends it right.
        /// </summary>
        protected Int32 SearchItem(K key, Int32 StartIndex = -1)
        {
            if (StartIndex <= 0)
                StartIndex = RootIndex;

            BBTreeNode<K> node;
            Int32 index = StartIndex;
            while (index > 0)
            {
                node = GetNode(index);
                switch (Comparator(node.Key, key))
                {
                    case BBTreeCompareResult.Less:
                        index = node.LeftIndex;
                        break;
                    case BBTreeCompareResult.Equal:
                        {
                            return index;
                        }
                    case BBTreeCompareResult.More:
                        index = node.RightIndex;
                        break;
                }
            }
            return -1;
        }
        /// <summary>
        /// Lazily yields every node whose key compares Equal. After a match it continues into that
        /// node's right subtree, because AddKey sends equal keys to the right.
        /// </summary>
        protected IEnumerable<BBTreeNode<K>> Search(K key)
        {
            var StartIndex = RootIndex;

            while (StartIndex > 0)
            {
                var Node = GetNode(StartIndex);
                switch (Comparator(Node.Key, key))
                {
                    case BBTreeCompareResult.Less:
                        StartIndex = Node.LeftIndex;
                        break;
                    case BBTreeCompareResult.Equal:
                        {
                            yield return Node;
                            StartIndex = Node.RightIndex;
                            break;
                        }
                    case BBTreeCompareResult.More:
                        StartIndex = Node.RightIndex;
                        break;
                }
            }
        }

        protected void RotateLeft(Int32 index)
        {
            RotateLeft(GetNode(index));
        }
        /// <summary>
        /// The right child R takes Node's place under Node's parent, or becomes the root when that
        /// parent is slot 0. Node becomes R's left child, and R's former left subtree becomes
        /// Node's right subtree. The test for which side Node was on uses the struct equality
        /// operator, which compares indices.
        /// </summary>
        protected void RotateLeft(BBTreeNode<K> Node)
        {
            BBTreeNode<K> R = Node.Right;
            Node.Right = R.Left;
            var R1 = Node.Right;
            // This runs even when the moved subtree is empty, in which case it writes the parent
            // field of slot 0.
            R1.Parent = Node;

            var P = Node.Parent;
            R.Parent = P;
            if (P.Index == 0)
                Root = R;
            else if (Node == P.Left)
                P.Left = R;
            else
                P.Right = R;

            R.Left = Node;
            Node.Parent = R;

        }
        protected void RotateRight(Int32 index)
        {
            RotateRight(GetNode(index));
        }
        /// <summary>
        /// Mirror image of RotateLeft. Here a parent index of zero or below is treated as the
        /// sentinel, and L becomes the root.
        /// </summary>
        protected void RotateRight(BBTreeNode<K> Node)
        {
            BBTreeNode<K> L = Node.Left;
            Node.Left = L.Right;
            var L1 = Node.Left;
            L1.Parent = Node;

            var P = Node.Parent;
            L.Parent = P;
            if (P.Index <= 0)
                Root = L;
            else if (Node == P.Left)
                P.Left = L;
            else
                P.Right = L;

            L.Right = Node;
            Node.Parent = L;

        }
        /// <summary>
        /// Rebalances after a red slot is linked in. Inside the loop, Grand holds Node's parent,
        /// Uncle holds Grand's parent, and Tios holds Grand's sibling. A red Tios is recolored
        /// along with Grand and Uncle, which moves the check two levels up. A black Tios leads to
        /// one or two rotations around Grand and Uncle.
        /// </summary>
        private void fixInsert(BBTreeNode<K> Node)
        {
            if (Node.Index == 0) return;
            var Grand = Node.Parent;
            // Stops at the root or once the parent is black. Slot 0 counts as black because its
            // stored parent is not negative.
            while ((!Node.isRoot) && Node.Parent.isRed)
            {
                Grand = Node.Parent;
                var Uncle = Grand.Parent;
                if (Grand.Index == Uncle.RightIndex)
                {
                    var Tios = Uncle.Left;
                    if (Tios.isRed)
                    {
                        Tios.SetBlack();
                        Grand.SetBlack();
                        Uncle.SetRed();
                        Node = Uncle;
                    }
                    else
                    {
                        // Inner-grandchild case: rotating Grand first turns it into the outer
                        // case, which the rotation around Uncle then resolves.
                        if (Node.Index == Grand.LeftIndex)
                        {
                            Node = Grand;
                            RotateRight(Node);
                        }
                        Grand.SetBlack();
                        Uncle.SetRed();
                        RotateLeft(Uncle);
                    }
                }
                else
                {
                    var Tios = Uncle.Right;
                    if (Tios.isRed)
                    {
                        Tios.SetBlack();
                        Grand.SetBlack();
                        Uncle.SetRed();
                        Node = Uncle;
                    }
                    else
                    {
                        if (Node.Index == Grand.RightIndex)
                        {
                            Node = Grand;
                            RotateLeft(Node);
                        }
                        Grand.SetBlack();
                        Uncle.SetRed();
                        RotateRight(Uncle);
                    }
                }
            }
            Root.SetBlack();
        }

        /// <summary>
        /// Restores balance after a removal, starting from the slot that took the removed node's
        /// place. The two branches mirror each other. A red Sibling is rotated into its parent's
        /// place. A Sibling with two black children is turned red and the check moves up to Parent.
        /// Otherwise Sibling takes Parent's color, and a rotation around Parent ends the loop by
        /// setting node to Root.
        /// </summary>
        private void fixDelete(BBTreeNode<K> node)
        {
            BBTreeNode<K> Sibling;
            var Parent = node.Parent;
            while ((!node.isRoot) && node.isBlack)
            {
                if (node.Index == Parent.LeftIndex)
                {
                    Sibling = Parent.Right;
                    if (Sibling.isRed)
                    {
                        Sibling.SetBlack();
                        Parent.SetRed();
                        RotateLeft(Parent);
                        Sibling = Parent.Right;
                    }
                    if (Sibling.Left.isBlack && Sibling.Right.isBlack)
                    {
                        Sibling.SetRed();
                        node = Parent;
                        continue;
                    }
                    if (Sibling.Right.isBlack)
                    {
                        Sibling.Left.SetBlack();
                        Sibling.SetRed();
                        RotateRight(Sibling);
                        Sibling = Parent.Right;
                    }
                    if (Parent.isBlack)
                        Sibling.SetBlack();
                    else
                        Sibling.SetRed();
                    Parent.SetBlack();
                    Sibling.Right.SetBlack();
                    RotateLeft(Parent);
                    node = Root;
                }
                else
                {
                    Sibling = Parent.Left;
                    if (Sibling.isRed)
                    {
                        Sibling.SetBlack();
                        Parent.SetRed();
                        RotateRight(Parent);
                        Sibling = Parent.Left;
                    }
                    if (Sibling.Left.isBlack && Sibling.Right.isBlack)
                    {
                        Sibling.SetRed();
                        node = Parent;
                        continue;
                    }
                    if (Sibling.Left.isBlack)
                    {
                        Sibling.Right.SetBlack();
                        Sibling.SetRed();
                        RotateLeft(Sibling);
                        Sibling = Parent.Left;
                    }
                    if (Parent.isBlack)
                        Sibling.SetBlack();
                    else
                        Sibling.SetRed();
                    Parent.SetBlack();
                    Sibling.Left.SetBlack();
                    RotateRight(Parent);
                    node = Root;
                }

            }
            // Painting the final slot black settles the case where the loop stopped on a red node,
            // and keeps the root black.
            node.SetBlack();
        }
        /// <summary>
        /// Removes nodes whose key compares Equal and returns how many were removed. The matches
        /// are copied into a list first, because each removal relinks and rotates the tree
        /// underneath the lazy walk in Search. With firstOnly set, the result is 0 or 1.
        /// </summary>
        public Int32 Delete(K key, Boolean firstOnly = false)
        {
            Int32 result = 0;
            foreach (var node in Search(key).ToList())
            {
                result++;
                DeleteNode(node);
                if (firstOnly) break;
            }
            return result;
        }
        protected Boolean DeleteItem(Int32 index)
        {
            return DeleteNode(GetNode(index));
        }
        /// <summary>
        /// Slot 0 is rejected. Any other slot is taken out of the key tree and then filed in the
        /// tree of free slots.
        /// </summary>
        protected Boolean DeleteNode(BBTreeNode<K> node)
        {
            if (node.Index < 1) return false;
            return RemoveFromTree(node) && AddTrash(node);
        }
        /// <summary>
        /// Unlinks a slot, returning false for slot 0 or a slot already marked removed. With at
        /// most one child, that child (or slot 0 when there is none) takes the node's place. With
        /// two children, the right child takes its place and the left subtree is hung under the
        /// leftmost node of the right subtree. A removed root is replaced through slot 0's
        /// RightIndex, which holds the root's index.
        /// </summary>
        private Boolean RemoveFromTree(BBTreeNode<K> node)
        {
            if (node.Index <= 0) return false;
            if (node.UpdateIndex < 0) return false;

            node.UpdateIndex = -1;
            var Parent = node.Parent;
            var node2 = node;
            if (Parent.Index >= 0)
            {
                if (node.LeftIndex < 1 || node.RightIndex < 1)
                {
                    node2 = node.LeftIndex > 0 ? node.Left : node.Right;
                    node2.ParentIndex = Parent.Index;
                    if (Parent.LeftIndex == node.Index)
                        Parent.LeftIndex = node2.Index;
                    else
                        Parent.RightIndex = node2.Index;
                }
                else
                {
                    if (node.RightIndex > 0)
                    {
                        node2 = node.Right;
                        node2.ParentIndex = Parent.Index;
                        if (node.LeftIndex > 0)
                        {
                            var x = node.Left;
                            var dest = node2;
                            // Every key in the left subtree sorts before every key in the right
                            // subtree, so attaching the left subtree at the right subtree's
                            // leftmost point keeps the in-order sequence.
                            while (dest.LeftIndex > 0)
                            {
                                dest = dest.Left;
                            }
                            dest.LeftIndex = x.Index;
                            x.ParentIndex = dest.Index;
                        }
                    }
                    else
                    {
                        node2 = node.Left;
                        node2.ParentIndex = Parent.Index;
                    }
                    if (Parent.LeftIndex == node.Index)
                        Parent.LeftIndex = node2.Index;
                    else
                    if (Parent.RightIndex == node.Index)
                        Parent.RightIndex = node2.Index;
                    else
                        throw new ArgumentException("Láncolási hiba");

                }
                fixDelete(node2);
            }
            return true;
        }
        /// <summary>
        /// Files a freed slot in the tree rooted at slot 0's LeftIndex, which is ordered by slot
        /// index rather than by key. Example: with free slots 4 (top) and 9 (its right child),
        /// freeing 7 goes right from 4 to 9, then left to 0, and hangs 7 as 9's left child. The
        /// slot is then colored red and the insert fix-up runs from its new parent.
        /// </summary>
        private Boolean AddTrash(BBTreeNode<K> item)
        {
            if (item.Index == 0)
                return false;

            var Node = GetNode(0);
            Int32 index = Node.LeftIndex;
            // An empty free tree takes the slot as its root. Its parent then stays slot 0, so
            // SetRed below leaves it black.
            if (index <= 0)
            {
                Node.LeftIndex = item.Index;
            }
            else
            {
                while (index > 0)
                {
                    Node = GetNode(index);
                    if (item.Index > index)
                        index = Node.RightIndex;
                    else
                        index = Node.LeftIndex;
                }
                if (item.Index > Node.Index)
                    Node.RightIndex = item.Index;
                else
                    Node.LeftIndex = item.Index;
            }
            item.ParentIndex = Node.Index;
            item.SetRed();
            fixInsert(Node);
            return true;
        }
        /// <summary>
        /// Inserts a key and returns its slot index. The descent goes left on Less and right
        /// otherwise, so an equal key lands to the right of existing ones. With UniqueKey set, an
        /// Equal result throws before anything is changed. Example: on an empty tree the loop is
        /// skipped, the new item is appended as slot 1, and it becomes the root.
        /// </summary>
        public Int32 AddKey(K key)
        {
            var index = RootIndex;
            BBTreeNode<K> parent = GetNode(0);
            BBTreeCompareResult res = BBTreeCompareResult.Equal;
            while (index > 0)
            {
                parent = GetNode(index);
                res = Comparator(parent.Key, key);
                if (res == BBTreeCompareResult.Equal && UniqueKey)
                    throw new ArgumentException($"Uniqe key exception at key {key}");

                index = res == BBTreeCompareResult.Less ? parent.LeftIndex : parent.RightIndex;
            }

            // The key is written through GetItem because the node handle exposes Key as read-only.
            var newNode = AquireNode(parent.Index);
            GetItem(newNode.Index).Key = key;
            newNode.SetBlack();
            newNode.LeftIndex = 0;
            newNode.RightIndex = 0;

            // A parent still at slot 0 means the loop never ran, i.e. the tree was empty.
            if (parent.Index == 0)
            {
                RootIndex = newNode.Index;
                newNode.ParentIndex = 0;
            }
            else
            {
                if (res == BBTreeCompareResult.Less)
                    parent.LeftIndex = newNode.Index;
                else
                    parent.RightIndex = newNode.Index;
                newNode.SetRed();
                fixInsert(newNode);
            }
            return newNode.Index;

        }
        /// <summary>
        /// Factory for every slot, including the sentinel. Override it to store a derived item
        /// type.
        /// </summary>
        protected virtual BBTreeItem<K> newItem()
        {
            return new BBTreeItem<K>();
        }
        /// <summary>
        /// Walks the free-slot tree from its root, steered by parentIndex. While the current slot
        /// is below parentIndex, it steps right and continues only if the new slot is at or above
        /// parentIndex. Otherwise it steps left and stops at slot 0 or at a slot above parentIndex.
        /// If RemoveFromTree refuses the slot found (slot 0, or a slot marked removed), a new item
        /// is appended and returned instead.
        /// </summary>
        private BBTreeNode<K> AquireNode(Int32 parentIndex = 0)
        {
            BBTreeNode<K> result = GetNode(Items[0].LeftIndex);
            while (result.Index > 0)
            {
                if (parentIndex > result.Index)
                {
                    result = result.Right;
                    if (result.Index >= parentIndex) continue;
                    break;
                }
                result = result.Left;
                if (result.Index == 0 || result.Index > parentIndex) break;
            }
            if (!RemoveFromTree(result))
            {
                Items.Add(newItem());
                return GetNode(Items.Count - 1);
            }
            return result;
        }

        /// <summary>
        /// Visits every slot under Node in post-order without changing any of them.
        /// </summary>
        private void RecursiveFree(BBTreeNode<K> Node)
        {
            if (Node.Index == 0) return;
            RecursiveFree(Node.Left);
            RecursiveFree(Node.Right);
        }
        /// <summary>
        /// Detaches all keys by zeroing the root link. The slots stay in Items and are not filed as
        /// free.
        /// </summary>
        public void Clear()
        {
            RecursiveFree(Root);
            RootIndex = 0;
        }

        /// <summary>
        /// Recursive in-order walk that passes slot indices to _Proc, so keys arrive in the
        /// comparator's left-to-right order. A negative index starts at the root, and slot 0 ends a
        /// branch. Recursion depth equals the tree's height.
        /// </summary>
        private void InOrder(BBTreeTraverseProc _Proc, Int32 index = -1)
        {
            if (index < 0) index = RootIndex;
            if (index == 0) return;

            var Item = Items[index];
            InOrder(_Proc, Item.LeftIndex);
            _Proc(index);
            InOrder(_Proc, Item.RightIndex);
        }

        public void TraverseInOrder(BBTreeTraverseProc _Proc)
        {
            InOrder(_Proc, RootIndex);
        }
        private void ChangeThreadCount(Int32 _ThreadCount)
        {

        }
        /// <summary>
        /// Reports FThreadCount, which starts at 1. The setter passes the value to
        /// ChangeThreadCount.
        /// </summary>
        public Int32 ThreadCount { get { return FThreadCount; } set { ChangeThreadCount(value); } }
    }

    /// <summary>
    /// Handle pairing a tree with a slot index. It caches a reference to the slot's item, so writes
    /// through any copy of the handle change the shared item. Two handles are equal when they hold
    /// the same tree instance and the same index.
    /// </summary>
    public struct BBTreeNode<K>
    {
        private BBTree<K> tree;
        public readonly Int32 Index;
        private BBTreeItem<K> item;

        public BBTreeNode(BBTree<K> _tree, Int32 _index)
        {
            tree = _tree;
            Index = _index;
            item = tree.GetItem(Index);
        }
        public Int32 LeftIndex { get { return item.LeftIndex; } set { item.LeftIndex = value; } }
        public Int32 RightIndex { get { return item.RightIndex; } set { item.RightIndex = value; } }
        public Int32 ParentIndex { get { return item.ParentIndex; } set { item.ParentIndex = value; } }

        public Int32 UpdateIndex { get { return item.UpdateIndex; } set { item.UpdateIndex = value; } }
        public K Key { get { return item.Key; } }

        /// <summary>
        /// These setters copy only the target's index into this slot and leave the target's
        /// ParentIndex untouched, so callers set the other direction themselves, as the rotations
        /// do.
        /// </summary>
        public BBTreeNode<K> Left { get { return new BBTreeNode<K>(tree, LeftIndex); } set { item.LeftIndex = value.Index; } }
        public BBTreeNode<K> Right { get { return new BBTreeNode<K>(tree, RightIndex); } set { item.RightIndex = value.Index; } }

        public BBTreeNode<K> Parent { get { return new BBTreeNode<K>(tree, ParentIndex); } set { item.ParentIndex = value.Index; } }

        public Boolean isRed { get { return item.isRed; } }
        public Boolean isBlack { get { return item.isBlack; } }
        public Boolean isRoot { get { return item.isRoot; } }

        public void SetBlack()
        {
            item.SetBlack();
        }
        public void SetRed()
        {
            item.SetRed();
        }
        /// <summary>
        /// Arguments that are not nodes fall back to value-type equality.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is BBTreeNode<K>)
            {
                BBTreeNode<K> X = (BBTreeNode<K>)o;
                return ((tree == X.tree) && (Index == X.Index));
            }
            else
                return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ tree.GetHashCode() ^ Index;
        }

        public static bool operator ==(BBTreeNode<K> A, BBTreeNode<K> B)
        {
            return A.Equals(B);
        }
        public static bool operator !=(BBTreeNode<K> A, BBTreeNode<K> B)
        {
            return !A.Equals(B);
        }

    }
}
