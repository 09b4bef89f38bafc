/*
 * Declares the event handler delegates, including a single-parameter form whose key type is fixed
 * to int.
 */
namespace CommClassLib.Utils.Observable
{
    public delegate void ObservableHandler<TKey, TValue>(
        object sender, ObservableArgs<TKey, TValue> e);

    public delegate void ObservableHandler<T>(
        object sender, ObservableArgs<int, T> e);
}
