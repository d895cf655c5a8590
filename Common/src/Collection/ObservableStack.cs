/*
 * Extends the framework stack so that pushes, pops and clears raise CollectionChanged after the
 * base stack has changed, which lets bound views follow it. The methods hide rather than override
 * the base ones, so calls made through a Stack<T> reference go straight to the base methods and
 * raise no event.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Common.Collection
{
    public class ObservableStack<T> : Stack<T>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public new T Pop()
        {
            // The base pop runs first, so handlers see the stack with the item already removed.
            T temp = base.Pop();

            CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, temp));

            return temp;
        }

        public new void Push(T t)
        {
            base.Push(t);

            CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, t));
        }

        public new void Clear()
        {
            base.Clear();

            CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool TryPop(out T value)
        {
            // Checking Count first avoids the exception the base Pop throws on an empty stack; the
            // non-empty path goes through the hiding Pop, so a Remove event is still raised.
            if(Count == 0)
            {
                value = default(T);
                return false;
            }
            value = Pop();
            return true;
        }
    }
}
