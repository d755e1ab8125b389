using System.Collections.Generic;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Holds the value and description pairs for the web context in a list, in the order they
    /// were added.
    /// </summary>
    class ValidValuesWeb : IValidValues
    {
        private List<ValidValue> values = new List<ValidValue>();

        public void Add(ValidValue value)
        {
            this.values.Add(value);
        }

        public void Add(string value, string description)
        {
            ValidValue v = ValidValue.CreateNew();
            v.Value = value;
            v.Description = description;

            this.Add(v);
        }

        /// <summary>
        /// Series come from the client, which the web context does not have.
        /// </summary>
        public void LoadSeries(string uniqueID, ValidValues.SeriesMode mode)
        {
            throw new OperationNotAllowedException("Can not load series in Web mode.");
        }

        /// <summary>
        /// Removes the first pair whose value or description equals index, or the pair at the
        /// position index holds. Nothing is removed when no pair matches.
        /// </summary>
        public void Remove(string index, ValidValues.SearchKey key)
        {
            int pos;
            switch (key)
            {
                case ValidValues.SearchKey.ByValue:
                    pos = this.values.FindIndex(v => v.Value == index);
                    break;
                case ValidValues.SearchKey.ByDescription:
                    pos = this.values.FindIndex(v => v.Description == index);
                    break;
                default:
                    pos = int.Parse(index);
                    break;
            }
            if (pos >= 0)
            {
                this.values.RemoveAt(pos);
            }
        }

        public void Remove(int index)
        {
            this.values.RemoveAt(index);
        }

        /// <summary>
        /// The list itself, not a copy.
        /// </summary>
        public List<ValidValue> Values
        {
            get { return this.values; }
        }
    }
}
