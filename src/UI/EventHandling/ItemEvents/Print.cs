using SAPbouiCOM;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    /// <summary>
    /// Provides <see cref="System.EventArgs"/> for the Print event (BeforeAction = true) of a Grid.
    /// </summary>
    public class Print : ItemEvent
    {
        /// <summary>
        /// Raised before the grid's print action. It is internal, so only the framework creates it.
        /// </summary>
        internal Print(ItemEventParameter pVal)
            : base(pVal)
        {
        }
    }

    /// <summary>
    /// Provides <see cref="System.EventArgs"/> for the Print event (BeforeAction = false) of a Grid.
    /// </summary>
    public class PrintData : ItemEvent
    {
        /// <summary>
        /// Raised after the print action. It carries no members beyond ItemEvent.
        /// </summary>
        internal PrintData(ItemEventParameter pVal)
            : base(pVal)
        {
        }
    }
}
