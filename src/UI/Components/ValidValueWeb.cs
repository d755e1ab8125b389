/*
 * Holds one description and value pair as plain stored strings, with no link to a client object.
 */
namespace BelreLio.UI.Components
{
    class ValidValueWeb : IValidValue
    {
        /// <summary>
        /// Backs Description; both fields stay null until set.
        /// </summary>
        private string descrption;
        private string value;

        //
        // Properties
        //
        public string Description
        {
            get
            {
                return this.descrption;
            }
            set
            {
                this.descrption = value;
            }
        }
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }
}
