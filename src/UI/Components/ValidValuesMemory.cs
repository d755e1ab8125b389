using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    /// <summary>
    /// Value and description pairs held in a list, as the web context holds them, until the item
    /// exists in SAP. Assigning the SAP object does not copy them over.
    /// </summary>
    internal class ValidValuesMemory : ValidValuesWeb, IValidValues {
        /// <summary>
        /// Series are loaded by SAP, so an unloaded list can not take them.
        /// </summary>
        public new void LoadSeries(string uniqueID, ValidValues.SeriesMode mode) {
            throw new OperationNotAllowedException("Can not load series on unloaded valid values.");
        }
    }
}
