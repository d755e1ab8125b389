using SAPbouiCOM;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    /// <summary>
    /// Event arguments for a matrix load. The constructor is internal, so only the framework
    /// creates instances.
    /// </summary>
    public class MatrixLoad : ItemEvent
    {
        ItemEventParameter MatrixLoad_pVal;

        /// <summary>
        /// Gets the UID of the column.
        /// </summary>
        public string ColUID
        {
            get { return MatrixLoad_pVal.ColUID; }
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
            get { return MatrixLoad_pVal.InnerEvent; }
        }

        /// <summary>
        /// Gets the index of the Row.
        /// </summary>
        public int Row
        {
            get { return MatrixLoad_pVal.Row; }
        }

        internal MatrixLoad(ItemEventParameter pVal)
            : base(pVal)
        {
            // The properties read this parameter on each access rather than copying its values.
            MatrixLoad_pVal = pVal;
        }
    }
}
