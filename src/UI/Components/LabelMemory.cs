/*
 * Holds a label's caption in memory: Value stores and returns a string, which is empty until it is
 * first set.
 */
using BelreLio.UI.Components;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    internal class LabelMemory : ILabel
    {
        protected string caption = "";
       
        public LabelMemory()
        { 
        }

        public string Value
        {
            set 
            {
                caption = value;
            }
            get
            {
                return caption;
            }
        }
    }
}
