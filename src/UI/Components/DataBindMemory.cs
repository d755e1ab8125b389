/*
 * Keeps binding settings in memory: SetBound stores the bound flag, alias and table name, and the
 * properties read and write those fields without validation or side effects.
 */
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class DataBindMemory : IDataBind {
        /// <summary>
        /// Starts unbound with an empty alias and table name until SetBound or the setters change
        /// them.
        /// </summary>
        protected string alias = "";
        protected bool bound = false;
        protected string tablename = "";

        public void SetBound(bool bound, string alias, string tablename) {
            this.DataBound = bound;
            this.Alias = alias;
            this.TableName = tablename;
        }

        public string Alias {
            get { return this.alias; }
            set { this.alias = value; }
        }

        public bool DataBound {
            get { return this.bound; }
            set { this.bound = value; }
        }
        public string TableName {
            get { return this.tablename; }
            set { this.tablename = value; }
        }
    }
}
