/*
 * A plain data holder that pairs a category ID and Title with an integer ContentType, all set by
 * the constructor.
 */
using Newtonsoft.Json;

namespace Client.UI.Data
{
    public class Category
    {
        public int ID;
        public string Title;
        public int ContentType;

        public Category(int id, string title, int contentType)
        {
            ID = id;
            Title = title;
            ContentType = contentType;
        }
    }
}
