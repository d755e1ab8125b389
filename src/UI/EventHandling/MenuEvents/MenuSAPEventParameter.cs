/*
 * Wraps an SDK MenuEvent. BeforeAction is copied to the base at construction, while InnerEvent and
 * MenuUID are read from the stored event on each access.
 */
namespace BelreLio.UI.EventHandling.MenuEvents
{
    using SAPbouiCOM;

    internal class MenuSAPEventParameter : MenuEventParameter
    {
        protected SAPbouiCOM.MenuEvent pVal;

        public MenuSAPEventParameter(SAPbouiCOM.MenuEvent pVal) : base(SAPbouiCOM.BoEventTypes.et_MENU_CLICK, pVal.BeforeAction)
        {
            this.pVal = pVal;
        }

        public override bool InnerEvent
        {
            get
            {
                return this.pVal.InnerEvent;
            }
        }

        public override string MenuUID
        {
            get
            {
                return this.pVal.MenuUID;
            }
        }
    }
}
