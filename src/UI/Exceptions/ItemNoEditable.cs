using System;

namespace BelreLio.UI.Exceptions
{
    /// <summary>
    /// Exception that is thrown when an action is done to a grid that is set to noneditable.
    /// </summary>
    public class ItemNoEditable : Exception
    {
        #region fields
        /// <summary>
        /// Lets a catch block tell which grid item and column refused the edit without parsing the
        /// message.
        /// </summary>
        private string itemUniqueId;
        private string columnUniqueId;
        #endregion
        #region methods
        /// <summary>
        /// Constructor from message and identifiers.
        /// </summary>
        /// <param name="message"></param>
        public ItemNoEditable(string message, string iUID, string cUID)
            : base(message)
        {
            // Stored without checks, so ItemUID and ColumnUID return exactly what the thrower
            // passed, null included.
            itemUniqueId = iUID;
            columnUniqueId = cUID;
        }
        #endregion
        #region properties
        /// <summary>
        /// Returns the unique id of the item.
        /// </summary>
        public string ItemUID
        {
            get { return itemUniqueId; }
        }
        /// <summary>
        /// Returns the unique id of the column.
        /// </summary>
        public string ColumnUID
        {
            get { return columnUniqueId; }
        }
        #endregion
    }
}
