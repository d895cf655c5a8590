/*
 * Holds a value and raises ValueChanged with the new value on every assignment, even when the
 * value has not changed.
 */
using System;

namespace Common
{
    public class PropertyWithEvent<T>
    {
        private T _value;
        
        public event EventHandler<T> ValueChanged;

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                ValueChanged?.Invoke(this, value);
            }
        }
    }
}
