/*
 * Contract for data that saves itself to a file path and loads itself from one.
 */
namespace CommClassLib.Containers
{
    public interface i_DataContainer
    {
        void SaveToFile(string _path);
        void LoadFromFile(string _path);

    }
}
