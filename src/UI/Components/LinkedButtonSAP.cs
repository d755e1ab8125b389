/*
 * Adapts a live SAPbouiCOM.LinkedButton to ILinkedButton by forwarding both properties to the SAP
 * button.
 */
namespace BelreLio.UI.Components
{
    internal class LinkedButtonSAP : ILinkedButton
    {
        private SAPbouiCOM.LinkedButton sapLinkedButton;

        public LinkedButtonSAP(SAPbouiCOM.LinkedButton sapLinkedButton)
        {
            this.sapLinkedButton = sapLinkedButton;
        }

        /// <summary>
        /// The enum is converted by its numeric value both ways, so each LinkedButton.ObjectType
        /// member must have the same number as the matching BoLinkedObject member.
        /// </summary>
        public LinkedButton.ObjectType LinkedObject
        {
            get
            {
                return (LinkedButton.ObjectType)sapLinkedButton.LinkedObject;
            }
            set
            {
                sapLinkedButton.LinkedObject = (SAPbouiCOM.BoLinkedObject)value;
            }
        }

        public string LinkedObjectType
        {
            get
            {
                return sapLinkedButton.LinkedObjectType;
            }
            set
            {
                sapLinkedButton.LinkedObjectType = value;
            }
        }
    }
}
