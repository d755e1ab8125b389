/*
 * Property attribute storing a mandatory flag as a bool and reporting it through Value as an SAP
 * BoYesNoEnum.
 */
using System;
using SAPbobsCOM;

namespace BelreLio.DI
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Mandatory : Attribute
    {
        private bool mandatory;

        public Mandatory(bool mandatory)
        {
            this.mandatory = mandatory;
        }
        /// <summary>
        /// true gives tYES and false gives tNO.
        /// </summary>
        public BoYesNoEnum Value
        {
            get
            {
                if (mandatory)
                {
                    return BoYesNoEnum.tYES;
                }
                else
                {
                    return BoYesNoEnum.tNO;
                }
            }
        }
    }
}
