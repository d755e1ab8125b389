/*
 * Keeps a linked button's object type and linked object type string in plain fields, with no data
 * bind or form interaction.
 */
namespace BelreLio.UI.Components
{
    internal class LinkedButtonWeb : ILinkedButton
    {
        protected LinkedButton.ObjectType objectType;
        protected string linkedObjectType = "";

        public LinkedButton.ObjectType LinkedObject
        {
            get
            {
                return objectType;
            } 
            set
            {
                objectType = value;
            }
        }

        public string LinkedObjectType
        {
            get
            {
                return linkedObjectType;
            }
            set
            {
                linkedObjectType = value;
            }
        }
    }
}
