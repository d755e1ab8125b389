/*
 * Wraps an SAP Business One UI DataBind object. Reads pass straight through, and binding changes
 * are made only by SetBound, which forwards the flag, alias and table name to SAP in one call.
 */
using BelreLio.UI;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    internal class DataBindSAP : IDataBind {
        protected SAPbouiCOM.DataBind sapDataBind;

        public DataBindSAP(SAPbouiCOM.DataBind sapDataBind) {
            this.sapDataBind = sapDataBind;
        }

        /// <summary>
        /// Exposes the wrapped object for callers that need the native API.
        /// </summary>
        public SAPbouiCOM.DataBind SAPObject {
            get { return this.sapDataBind; }
        }

        public void SetBound(bool bound, string alias, string tablename) {
            this.sapDataBind.SetBound(bound, alias, tablename);
        }

        public string Alias {
            get {
                return this.sapDataBind.Alias;
            }
            set {
                // Each individual setter throws OperationNotAllowedException; change alias, flag
                // and table together through SetBound instead.
                throw new OperationNotAllowedException("Not allowed when the datasource is already loaded in SAP.");
            }
        }

        public bool DataBound {
            get {
                return this.sapDataBind.DataBound;
            }
            set {
                throw new OperationNotAllowedException("Not allowed when the datasource is already loaded in SAP.");
            }
        }

        public string TableName {
            get {
                return this.sapDataBind.TableName;
            }
            set {
                throw new OperationNotAllowedException("Not allowed when the datasource is already loaded in SAP.");
            }
        }
    }
}
