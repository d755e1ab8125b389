/*
 * Read-only wrapper over an SAP Business One UI ValidValue: the getters pass through and the
 * setters always throw.
 */
using BelreLio.UI;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    internal class ValidValueSAP : IValidValue {
        protected SAPbouiCOM.ValidValue sapValidValue;
        public ValidValueSAP(SAPbouiCOM.ValidValue sapValidValue) {
            this.sapValidValue=sapValidValue;
        }

        /// <summary>
        /// Exposes the wrapped object for callers that need the native API.
        /// </summary>
        public SAPbouiCOM.ValidValue SAPObject {
            get { return this.sapValidValue; }
        }


        public string Description {
            get {
                return this.sapValidValue.Description;
            }
            set {
                throw new OperationNotAllowedException("Not allowed when the ValidValue is already loaded in SAP.");
            }
        }

        public string Value {
            get {
                return this.sapValidValue.Value;
            }
            set {
                throw new OperationNotAllowedException("Not allowed when the ValidValue is already loaded in SAP.");
            }
        }
    }
}
