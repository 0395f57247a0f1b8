/*
 * Returns a new T from its parameterless constructor on each call.
 */
namespace Common
{
    public class ItemFactory<T> where T : new()
    {
        public T GetNewItem()
        {
            return new T();
        }
    }
}
