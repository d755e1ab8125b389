using SAPbouiCOM;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    /// <summary>
    /// Event arguments for a link pressed in a matrix cell. The constructor is internal, so only
    /// the framework creates instances.
    /// </summary>
    public class LinkPressed : ItemEvent
    {
        ItemEventParameter MatrixLinkPressed_pVal;

        /// <summary>
        /// Gets the UID of the column.
        /// </summary>
        public string ColUID
        {
            get { return MatrixLinkPressed_pVal.ColUID; }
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
            get { return MatrixLinkPressed_pVal.InnerEvent; }
        }

        /// <summary>
        /// Gets the index of the Row.
        /// </summary>
        public int Row
        {
            get { return MatrixLinkPressed_pVal.Row; }
        }

        internal LinkPressed(ItemEventParameter pVal)
            : base(pVal)
        {
            // Each property reads this parameter on every access instead of copying its values.
            MatrixLinkPressed_pVal = pVal;
        }
    }
}
