using SAPbouiCOM;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    /// <summary>
    /// Event arguments for item validation. Column, row, inner-event flag and changed flag are read
    /// live from the parameter.
    /// </summary>
    public class Validate : ItemEvent
    {
        ItemEventParameter Validate_pVal;

        /// <summary>
        /// Gets the UID of the column.
        /// </summary>
        public string ColUID
        {
            get { return Validate_pVal.ColUID; }
        }

        /// <summary>
        /// Indicates whether the event was triggered by the B1UI.
        /// </summary>
        /// <remarks>
        /// If set to <see langword="true"/> the event was triggered and
        /// sent to the application by the B1UI.
        /// </remarks>
        public bool InnerEvent
        {
            get { return Validate_pVal.InnerEvent; }
        }

        /// <summary>
        /// Gets the index of the Row.
        /// </summary>
        public int Row
        {
            get { return Validate_pVal.Row; }
        }
        /// <summary>
        /// Gets a value that indicates whether the item was changed.
        /// </summary>
        /// <returns>
        /// TRUE if the item was changed, otherwise FALSE.
        /// </returns>
        public bool ItemChanged
        {
            // Lets a handler tell an edited value from one that was only left unchanged.
            get { return Validate_pVal.ItemChanged; }
        }

        internal Validate(ItemEventParameter pVal)
            : base(pVal)
        {
            // The base keeps its own copy. This reference serves the validate-specific properties
            // above.
            Validate_pVal = pVal;
        }
    }
}
