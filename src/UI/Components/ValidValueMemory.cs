/*
 * Plain in-memory value and description pair; both are null until assigned and are stored without
 * checks.
 */
namespace BelreLio.UI.Components {
    internal class ValidValueMemory : IValidValue {
        private string descrption;
        private string value;

        public string Description {
            get { return this.descrption; }
            set { this.descrption = value; }
        }

        public string Value {
            get { return this.value; }
            set { this.value = value; }
        }

    }
}
