/*
 * Adapts an SAP Business One UI ValidValues collection. Additions and removals go to the SAP
 * object, and any exception it raises is rethrown as OperationNotAllowedException with the same
 * message. Values builds a new list of wrappers on every read.
 */
using System;
using System.Collections.Generic;
using BelreLio.UI;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    internal class ValidValuesSAP : IValidValues{
        private SAPbouiCOM.ValidValues sapValidValues;

        public ValidValuesSAP(SAPbouiCOM.ValidValues sapValidValues) {
            this.sapValidValues=sapValidValues;
        }

        /// <summary>
        /// Sends the wrapper's value and description to SAP; a failure, such as SAP rejecting the
        /// entry, surfaces as OperationNotAllowedException.
        /// </summary>
        public void Add(ValidValue value) {
            try {
                this.sapValidValues.Add(value.Value,value.Description);
            } catch(Exception ex) {
                throw new OperationNotAllowedException(ex.Message);
            }
        }

        /// <summary>
        /// Builds a ValidValue and reuses the other overload, so its errors are converted the same
        /// way.
        /// </summary>
        public void Add(string value,string description) {
            ValidValue v=ValidValue.CreateNew();
            v.Value=value;
            v.Description=description;

            this.Add(v);
        }

        public void LoadSeries(string uniqueID, ValidValues.SeriesMode mode) {
            // The cast carries the numeric value across, so the two enums' members must line up.
            // Exceptions from this call are not converted.
            this.sapValidValues.LoadSeries(uniqueID, (SAPbouiCOM.BoSeriesMode)mode);
        }

        public void Remove(string index,ValidValues.SearchKey key) {
            try {
                this.sapValidValues.Remove(index,(SAPbouiCOM.BoSearchKey)key);
            } catch(Exception ex) {
                throw new OperationNotAllowedException(ex.Message);
            }
        }

        public void Remove(int index) {
            try {
                // Removes by position, with the integer converted to the string key that the SAP
                // call expects.
                this.sapValidValues.Remove(index,SAPbouiCOM.BoSearchKey.psk_Index);
            } catch(Exception ex) {
                throw new OperationNotAllowedException(ex.Message);
            }
        }

        public SAPbouiCOM.ValidValues SAPObject {
            get { return this.sapValidValues; }
        }

        /// <summary>
        /// Rebuilt on every access from indices 0 to Count-1, so changes to the returned list do
        /// not reach the SAP collection.
        /// </summary>
        public List<ValidValue> Values {
            get {
                List<ValidValue> values = new List<ValidValue>();
                for(int i=0;i<this.sapValidValues.Count;i++) {
                    values.Add(ValidValue.GetFromSAPObject(this.sapValidValues.Item(i)));
                }
                return values;
            }
        }
    }
}
