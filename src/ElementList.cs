/*
 * Keeps a lazily grown cache of elements that mirrors a collection held by the owner Model,
 * addressed by ClassName, and turns polled changes into ListChanged and CurrentChanged events.
 * Update must run regularly: it takes the count from GetCount, trims the cache, lets each element
 * update itself and raises list events. PollEvents separately compares the model's current element
 * with the last one seen. New, Delete and the Current setter forward to the model, and Unused
 * defaults to true for subclasses to refine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace JallaLin
{
    internal abstract class ElementList<T> : IEnumerable<T> where T : Element, new()
    {
        protected abstract string ClassName { get; }

        protected Model model;
        protected List<T> list;
        protected int count;
        /// <summary>
        /// Starts as a fresh T that no index ever returns, so the first PollEvents always raises
        /// CurrentChanged.
        /// </summary>
        protected T current;
        /// <summary>
        /// Set by Reset or when the count jumps by more than one, so that the next Update sends a
        /// ListChanged Reset.
        /// </summary>
        protected bool reset;

        public event ListChangedEventHandler ListChanged;
        protected void OnListChanged(ListChangedEventArgs args)
        {
            if (ListChanged != null)
                ListChanged(this, args);
        }

        public event EventHandler CurrentChanged;
        protected void OnCurrentChanged(EventArgs args)
        {
            if (CurrentChanged != null)
                CurrentChanged(this, args);
        }
        
        public ElementList(Model owner)
        {
            model = owner;
            list = new List<T>();
            count = 0;
            current = new T();
            reset = true;
        }

        public virtual T Current
        {
            // Resolved through the indexer, so an index of -1 yields null and any other index
            // yields the cached instance.
            get { return this[model.CallIndex(ClassName, "GetCurrent")]; }
            set { model.Call(ClassName, "SetCurrent", value); }
        }

        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// Grows the cache lazily: with an empty list, this[2] creates elements with Index 0, 1 and
        /// 2, all owned by model. A negative index returns null without growing the list.
        /// </summary>
        public T this[int i]
        {
            get
            {
                while (i >= list.Count)
                    list.Add(new T() { Owner = model, Index = list.Count });
                return i < 0 ? null : list[i];
            }
        }

        /// <summary>
        /// Enumerates up to the polled count, not list.Count, which can be larger after indexing
        /// past it.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < count; ++i)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual T New()
        {
            return this[model.CallIndex(ClassName, "New")];
        }

        public bool Delete(T t)
        {
            return model.CallBool(ClassName, t.Index, "Delete");
        }

        public virtual bool Unused(T t)
        {
            return true;
        }

        public int GetCount()
        {
            return model.CallInt(ClassName, "GetCount");
        }

        public void Reset()
        {
            reset = true;
        }

        public virtual void Update()
        {
            // The local count is the model's new value, while this.count still holds the previous
            // one: going from 3 to 4 sends ItemAdded at 3, from 3 to 2 sends ItemDeleted at 2, and
            // from 3 to 5 sets reset.
            int count = GetCount();
            if (this.count + 1 == count) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, this.count));
            else if (this.count - 1 == count) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, this.count - 1));
            else if (this.count != count) reset = true;
            while (count < list.Count) list.RemoveAt(count);
            this.count = count;
            // n counts the elements whose Update reported a change, and index keeps the last such
            // position for the ItemChanged event.
            int n = 0;
            int index = -1;
            for (int i = 0; i < this.count; ++i)
            {
                T elem = this[i];
                if (elem.Update())
                {
                    ++n;
                    index = i;
                }
            }
            // ItemChanged is sent only when exactly one element changed and no reset is pending.
            // If a reset is pending or several elements changed, a Reset is sent and the flag is cleared.
            if (!reset && n == 1) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            else if (reset || n > 1)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                reset = false;
            }
        }

        public virtual void PollEvents()
        {
            // Reference comparison works because the indexer returns the same cached instance for
            // an index that has not changed.
            T current = Current;
            if (current != this.current)
            {
                this.current = current;
                OnCurrentChanged(EventArgs.Empty);
            }
        }
    }
}
