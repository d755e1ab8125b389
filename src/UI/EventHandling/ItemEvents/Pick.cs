namespace BelreLio.UI.EventHandling.ItemEvents
{
    /// <summary>
    /// Selection event
    /// </summary>
    public class Pick : ItemEvent
    {
        #region Members
        /// <summary>
        /// The same object as the base pVal, kept here under its own name.
        /// </summary>
        private ItemEventParameter Pick_pVal;
        #endregion
        #region Fields
        /// <summary>
        /// Gets the grid column where pick ocurred.
        /// </summary>
        public string ColUID
        {
            get { return Pick_pVal.ColUID; }
        }

        /// <summary>
        /// An inner event implies the event was triggered when the form is minimized.
        /// </summary>
        public bool InnerEvent
        {
            get { return Pick_pVal.InnerEvent; }
        }

        /// <summary>
        /// Gets the modifiers.
        /// </summary>
        public BelreLio.UI.EventHandling.ItemEvents.ItemEvent.ModifiersEnum Modifiers
        {
            // Combined keys come through as the summed enum value, not as a single member.
            get { return Pick_pVal.Modifiers; }
        }

        /// <summary>
        /// Gets the grid row where pick ocurred.
        /// </summary>
        public int Row
        {
            // The row exactly as the event reports it, with no conversion.
            get { return Pick_pVal.Row; }
        }
        #endregion
        #region Methods
        internal Pick(ItemEventParameter pVal)
            : base(pVal)
        {
            Pick_pVal = pVal;
        }
        #endregion
    }
}
