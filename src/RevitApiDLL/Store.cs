/*
 * Defines a generic record store whose rows each pair a header of tree links with a data payload.
 * Store<D> is the abstract base. Its concrete subclasses supply the record loading and saving and
 * the row and count logic. StoreItem<D> is a lightweight handle, made from an owner store and a
 * record id, that loads its header, payload and parent, left and right neighbours on first access
 * through the owner's internal hooks. StoreMem<D> appends records to a list in insertion order.
 * StoreIndex<K, D> keeps a store and a key generator and builds its index as soon as it is
 * constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;

namespace RevitApiDLL
{
    /// <summary>
    /// Header stored with each record: the parent, left and right record ids that place a record in
    /// a tree, the transaction and update ids, a colour, and the caller-facing row id. Setters are
    /// internal, so only this assembly changes them.
    /// </summary>
    public class StoreRecordHead
    {
        public int ParentRID { get; internal set; }
        public int LeftRID { get; internal set; }
        public int RightRID { get; internal set; }
        public int TransactionRID { get; internal set; }
        public int UpdateRID { get; internal set; }
        public BBTreeColor Color { get; internal set; }
        public int RowID { get; internal set; }
    }

    /// <summary>
    /// Pairs a header with its payload. StoreItem&lt;D&gt; builds on it to add lazy loading.
    /// </summary>
    public class StoreRecord<D>
    {
        public StoreRecordHead FHead { get; internal set; }
        public D FData { get; internal set; }
    }

    /// <summary>
    /// The store itself derives from StoreRecordHead, so it carries a set of header fields of its
    /// own alongside its rows.
    /// </summary>
    public abstract class Store<D> : StoreRecordHead, IEnumerable<D>
    {
        protected List<IStoreListener<D>> FListenerList = new List<IStoreListener<D>>();

        /// <summary>
        /// Starts at 0, so the first NextRowID read on a new store yields 1.
        /// </summary>
        private int CurrentRowID = 0;

        public int RowCount { get; protected set; }

        public abstract int Add(int RowID, D d, int TrnID = 0);

        /// <summary>
        /// Takes a fresh id from NextRowID: on a new store the first call passes row id 1 and the
        /// second passes 2.
        /// </summary>
        public int Add(D d, int TrnID = 0)
        {
            return Add(NextRowID, d, TrnID);
        }

        internal abstract StoreRecord<D> GetRecord(int RID);

        /// <summary>
        /// Returns a new handle on every call, with no header or data loaded yet; nothing is read
        /// from the store until Head or Data is accessed.
        /// </summary>
        internal StoreItem<D> GetItem(int RID)
        {
            return StoreItem<D>.LoadRecord(this, RID);
        }

        protected abstract void SetRecord(int RID, D value);

        /// <summary>
        /// Goes through GetRow and then the Data property, so a payload not yet loaded is fetched
        /// at this point.
        /// </summary>
        public D GetData(int RowID,int TrnID)
        {
            return GetRow(RowID, TrnID).Data;
        }

        protected abstract void SaveItem(StoreItem<D> value, int TrnID = 0);
        public abstract StoreItem<D> GetRow(int RowID, int TrnID);

        public abstract void SetRow(int RowID, D value, int TrnID);

        /// <summary>
        /// Each read consumes an id, even when the value is never stored.
        /// </summary>
        protected int NextRowID { get { return ++CurrentRowID; } }

        protected abstract int GetCount(int TrnID = 0);

        /// <summary>
        /// Uses the default transaction id 0.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        protected abstract void IncCount();

        protected abstract void DecCount();
        public abstract bool ContainRecord(int RID);

        public abstract bool Contains(int RowID, int TrnID = 0);

        public abstract IEnumerator<D> GetEnumerator();

       

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public abstract void Clear();

        /// <summary>
        /// A listener already in the list is not added a second time, so each listener appears at
        /// most once.
        /// </summary>
        public void AddListener(IStoreListener<D> listener)
        {
            if (FListenerList.Contains(listener))
                return;

            FListenerList.Add(listener);
        }
        /// <summary>
        /// Returns false when the listener was not registered.
        /// </summary>
        public bool RemoveListener(IStoreListener<D> listener)
        {
            return FListenerList.Remove(listener);
        }

        #region Filter by class Store

        /// <summary>
        /// The transaction id defaults to 0, so store[5] reads row 5 through GetRow(5, 0).Data.
        /// </summary>
        public D this[int RowID, int TrnID = 0]
        {
            get => GetRow(RowID, TrnID).Data;
            set => SetRow(RowID, value, TrnID);
        }

        /// <summary>
        /// Select all record filtered for an index
        /// </summary>
        /// <returns></returns>
        public IEnumerable<D> Select(StoreFilterDelegate<D> where)
        {
            var list = GetEnumerator();

            int index = 0;
            while (list.MoveNext())
            {
                var item = list.Current;

                if (item != null &&
                    where(item))
                    yield return item;

                index = ++index;
            }
        }

        #endregion


        #region Virtual save & Load record

        /// <summary>
        /// Hooks that StoreItem's lazy Head and Data properties call to read and write a record's
        /// parts.
        /// </summary>
        internal abstract StoreRecordHead LoadHead(StoreItem<D> storeItem);
        internal abstract void SaveHead(StoreItem<D> storeItem);

        internal abstract void SaveRecord(StoreItem<D> storeItem);

        internal abstract StoreRecord<D> LoadRecord(StoreItem<D> storeItem);
        #endregion
        public delegate D IndexDelegate(int index);
    }


    #region Store in memory

    public class StoreMem<D> : Store<D>
    {
        /// <summary>
        /// Records in insertion order; the list position is independent of the row id given to Add.
        /// </summary>
        protected List<StoreRecord<D>> Items = new List<StoreRecord<D>>();

        public override int Add(int _RowID, D d, int TrnID = 0)
        {
            // Only RowID is set, so the parent, left, right, transaction and update ids of a new
            // header all start at 0.
            var N = new StoreRecord<D>() { FHead = new StoreRecordHead() { RowID = _RowID }, FData = d };
            Items.Add(N);
            IncCount();
            // Returns the row id the caller supplied, unchanged.
            return N.FHead.RowID;
        }

        public override void Clear()
        {
            Items.Clear();
        }

        #region Index and data realted
        public override bool ContainRecord(int RID)
        {
            return RID > 0 && RID < Items.Count;
        }

        #endregion

        #region Not implemented

        public override bool Contains(int RowID, int TrnID = 0)
        {
            throw new NotImplementedException();
        }

        public override IEnumerator<D> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public override StoreItem<D> GetRow(int RowID, int TrnID)
        {
            throw new NotImplementedException();
        }

        public override void SetRow(int RowID, D value, int TrnID)
        {
            throw new NotImplementedException();
        }

        protected override void DecCount()
        {
            throw new NotImplementedException();
        }

        protected override int GetCount(int TrnID = 0)
        {
            throw new NotImplementedException();
        }

        protected override void IncCount()
        {
            throw new NotImplementedException();
        }

        protected override void SaveItem(StoreItem<D> value, int TrnID = 0)
        {
            throw new NotImplementedException();
        }

        internal override StoreRecordHead LoadHead(StoreItem<D> storeItem)
        {
            throw new NotImplementedException();
        }

        internal override StoreRecord<D> LoadRecord(StoreItem<D> storeItem)
        {
            throw new NotImplementedException();
        }

        internal override void SaveHead(StoreItem<D> storeItem)
        {
            throw new NotImplementedException();
        }

        internal override void SaveRecord(StoreItem<D> storeItem)
        {
            throw new NotImplementedException();
        }

        internal override StoreRecord<D> GetRecord(int RID)
        {
            throw new NotImplementedException();
        }

        protected override void SetRecord(int RID, D value)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion

    #region Index class

    /// <summary>
    /// Acts as a store listener that orders keys produced from the stored items.
    /// </summary>
    public abstract class StoreIndex<K, D> : IStoreListener<D>
    {
        protected StoreIndexKeyGeneratorDelegate<K, D> FKeyGenerator;

        public Store<D> Data { get; private set; }

        public StoreIndex(Store<D> data, StoreIndexKeyGeneratorDelegate<K, D> keyGenerator)
        {
            Data = data;
            FKeyGenerator = keyGenerator;
            // This virtual call runs inside the base constructor, so a derived BuildIndex runs
            // before the derived constructor body has assigned anything.
            BuildIndex();
        }

        protected abstract bool BuildIndex();
        public abstract int Compare(K x, K y, int CompareLevel = 0);

        public bool IsIndexed { get; protected set; }

        /// <summary>
        /// Passes the item straight to the delegate given at construction.
        /// </summary>
        public K GenarateKey(D item)
        {
            return FKeyGenerator(item);
        }

        public bool BeforeChange(StoreChangeType change, D newItem = default(D), D oldItem = default(D))
        {
            throw new NotImplementedException();
        }

        public void AfterChange(StoreChangeType change, D newItem = default(D), D oldItem = default(D))
        {
            throw new NotImplementedException();
        }
    }
    #endregion

    #region Item class
    /// <summary>
    /// Handle to a single record, identified by its owner store and record id. The header and
    /// payload are cached on the handle once loaded.
    /// </summary>
    public class StoreItem<D> : StoreRecord<D>
    {
        public Store<D> Owner { get; internal set; }

        public int RID { get; internal set; }

        public StoreRecordHead Head
        {
            get
            {
                // Loads the header once and caches it. Setting Head to null clears the cache, so
                // the next read loads it again.
                if (FHead == null)
                    FHead = Owner.LoadHead(this);
                return FHead;
            }
            internal set
            {
                FHead = value;
                // Writes back through the owner only when a non-null header is assigned.
                if (FHead != null)
                    Owner.SaveHead(this);
            }
        }

        /// <summary>
        /// Reports whether a payload is already held, without triggering a load.
        /// </summary>
        public bool isData { get { return FData != null; } }

        public D Data
        {
            get
            {
                if (FData == null)
                    Owner.LoadRecord(this);
                return FData;
            }
            internal set
            {
                FData = value;
                // Every assignment is written through to the owner at once.
                Owner.SaveRecord(this);
            }
        }

        private StoreItem<D> FParent;

        public StoreItem<D> Parent
        {
            get
            {
                // Fetches the parent again when nothing is cached or the cached handle no longer
                // matches the header. For example, if ParentRID changes from 5 to 7, the cached
                // item with RID 5 is replaced by GetItem(7).
                if (FParent == null)
                    FParent = Owner.GetItem(Head.ParentRID);
                else
                    if (FParent.RID != Head.ParentRID)
                        FParent = Owner.GetItem(Head.ParentRID);
                return FParent;
            }
            internal set
            {
                // A null value throws here. The setter changes only the id held on the cached
                // header and does not call Owner.SaveHead. FParent stays as it is until the next
                // get resynchronises it.
                if (Head.ParentRID != value.RID)
                {
                    Head.ParentRID = value.RID;
                }
            }
        }

        private StoreItem<D> FLeft;

        public StoreItem<D> Left
        {
            get
            {
                // Same cache-and-resync pattern as Parent, keyed on LeftRID.
                if (FLeft == null)
                    FLeft = Owner.GetItem(Head.LeftRID);
                else
                    if (FLeft.RID != Head.LeftRID)
                    FLeft = Owner.GetItem(Head.LeftRID);
                return FLeft;
            }
            internal set
            {
                // Same rules as the Parent setter: a null value throws, and only the header id
                // changes.
                if (Head.LeftRID != value.RID)
                {
                    Head.LeftRID = value.RID;
                }
            }
        }

        public StoreItem<D> FRight;

        public StoreItem<D> Right
        {
            get
            {
                // Same cache-and-resync pattern as Parent, keyed on RightRID.
                if (FRight == null)
                    FRight = Owner.GetItem(Head.RightRID);
                else
                    if (FRight.RID != Head.RightRID)
                    FRight = Owner.GetItem(Head.RightRID);
                return FRight;
            }
            internal set
            {
                if (Head.RightRID != value.RID)
                {
                    Head.RightRID = value.RID;
                }
            }
        }

        /// <summary>
        /// Sets only the id and the owner; the header and payload stay null until first accessed.
        /// </summary>
        public StoreItem(Store<D> ds, int rID)
        {
            RID = rID;
            Owner = ds;
        }

        /// <summary>
        /// Builds a new, unloaded handle; nothing is read from the store here.
        /// </summary>
        internal static StoreItem<D> LoadRecord(Store<D> ds, int rID)
        {
            return new StoreItem<D>(ds, rID);
        }


    }
    #endregion
}
