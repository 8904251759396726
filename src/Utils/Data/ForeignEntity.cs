/*
 * Pairs an untyped ID with a display name; ToString returns only the name, so any text rendering
 * shows the name, not the ID.
 */
namespace Utils.Data
{
    public class ForeignEntity
    {
        private object id;
        private string name;

        public object ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
