using System.Collections.Generic;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    /// <summary>
    /// Value and description pairs held in a list until the item exists in SAP. Assigning the SAP
    /// object does not copy them over.
    /// </summary>
    internal class ValidValuesMemory : IValidValues {
        private List<ValidValue> values = new List<ValidValue>();

        public void Add(ValidValue value) {
            this.values.Add(value);
        }

        public void Add(string value,string description) {
            ValidValue v=ValidValue.CreateNew();
            v.Value=value;
            v.Description=description;

            this.Add(v);
        }

        /// <summary>
        /// Series are loaded by SAP, so an unloaded list can not take them.
        /// </summary>
        public void LoadSeries(string uniqueID, ValidValues.SeriesMode mode) {
            throw new OperationNotAllowedException("Can not load series on unloaded valid values.");
        }

        /// <summary>
        /// Removes the first pair whose value or description equals index, or the pair at the
        /// position index holds. Nothing is removed when no pair matches.
        /// </summary>
        public void Remove(string index,ValidValues.SearchKey key) {
            int pos;
            switch(key) {
                case ValidValues.SearchKey.ByValue:
                    pos=this.values.FindIndex(v => v.Value==index);
                    break;
                case ValidValues.SearchKey.ByDescription:
                    pos=this.values.FindIndex(v => v.Description==index);
                    break;
                default:
                    pos=int.Parse(index);
                    break;
            }
            if(pos>=0) {
                this.values.RemoveAt(pos);
            }
        }

        public void Remove(int index) {
            this.values.RemoveAt(index);
        }

        /// <summary>
        /// The list itself, not a copy.
        /// </summary>
        public List<ValidValue> Values {
            get { return this.values; }
        }
    }
}
