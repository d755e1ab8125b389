/*
 * Stores a linked button's object type and linked object type string in fields until the button is
 * created in SAP. It does no checking and has no link to a form.
 */
namespace BelreLio.UI.Components
{
    internal class LinkedButtonMemory : ILinkedButton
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
