/*
 * Callback signatures shared across the library; inside CommClassLib.Utils the name Action means
 * this parameterless delegate, not System.Action.
 */
using System;

namespace CommClassLib.Utils
{
    public delegate void Action();
    public delegate void ResultHandler(object sender, ResultArgs e);
    public delegate void ChangedResultEventHandler<T>(object sender, ChangedResultEventArgs<T> e);

    public delegate void ValueEventHandler<T>(object sender, ValueEventArgs<T> e);
    public delegate void ChangedEventHandler<T>(object sender, ChangedEventArgs<T> e);

    public delegate void ConditionHandler(object sender, ConditionArgs e);
}
