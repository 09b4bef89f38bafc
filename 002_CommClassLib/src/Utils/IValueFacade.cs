/*
 * Untyped get/set contract for one value, with change-state and validity queries.
 */
namespace CommClassLib.Utils
{
    public interface IValueFacade
    {
        void Set(object v);
        object Get();
        object Get(out bool success);
        bool IsChanged();
        void AcceptChanges();
        bool IsValid();
    }
}
