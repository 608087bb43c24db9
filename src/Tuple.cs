/*
 * Generic holders that pair two or three values in settable properties. The constructors are
 * internal, so only this assembly can create instances. Only the two-value class carries the
 * Serializable attribute.
 */
using System;


[Serializable]

public class Tuple<T1, T2>
    {
        public T1 First { get; set; }
        public T2 Second { get; set; }
        internal Tuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }

    public class Tuple<T1, T2, T3>
    {
        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        internal Tuple(T1 first, T2 second, T3 third)
        {
            First = first;
            Second = second;
            Third = third;
        }
    }
