/*
 * Stores binding settings locally and, when bound, subscribes its ValueChangedEvent handlers to
 * the form's user data source named by the alias, so value changes in that source reach them. The
 * item must already belong to a form before DataBound is set. The delegate is subscribed as it
 * stands at that moment, so handlers added to ValueChangedEvent afterwards are not connected.
 */
using System;
using BelreLio.UI;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    internal class DataBindWeb : IDataBind {
        /// <summary>
        /// Receives the new value as a string.
        /// </summary>
        public delegate void ValueChanged(string value);
        public event ValueChanged ValueChangedEvent;

        protected string alias = "";
        protected bool bound = false;
        protected string tablename = "";

        /// <summary>
        /// Owning item whose Form supplies the user data sources; it has to be assigned before
        /// DataBound is set.
        /// </summary>
        public Item Item;

        public DataBindWeb() {
        }

        /// <summary>
        /// Alias is assigned before DataBound, so its data source lookup uses the given alias.
        /// </summary>
        public void SetBound(bool bound, string alias, string tablename) {
            this.Alias = alias;
            this.DataBound = bound;
            // The table name is only stored and plays no part in subscribing.
            this.TableName = tablename;
        }

        public string Alias {
            get { return this.alias; }
            set { this.alias = value; }
        }

        public bool DataBound {
            get { return this.bound; }
            set {
                // The flag is stored before the checks below, so it keeps the new value even when
                // one of them throws.
                this.bound = value;
                // The data source lookup goes through Item.Form, so binding has to wait until the
                // item belongs to a form.
                if (Item.Form == null) throw new Exception("DataBound hat to be used after Form.AddItem()");
                if (value) {
                    // An empty or unknown alias throws CouldNotFindKeyException. If
                    // ValueChangedEvent is null, the += adds nothing.
                    if (!this.Item.Form.UserDataSources.ContainsKey(this.alias)) throw new CouldNotFindKeyException("Datasource not found");
                    ((UserDatasourceWeb)(this.Item.Form.UserDataSources[this.alias].InternalDatasource)).ValueChangedEvent += ValueChangedEvent;
                } else {
                    // Unbinding detaches only when handlers exist and an alias is set, removing
                    // the current delegate value from the source.
                    if (ValueChangedEvent != null) {
                        if (!String.IsNullOrEmpty(this.alias)) {
                            ((UserDatasourceWeb)(this.Item.Form.UserDataSources[this.alias].InternalDatasource)).ValueChangedEvent -= ValueChangedEvent;
                        }
                    }
                }
            }
        }
        public string TableName {
            get { return this.tablename; }
            set { this.tablename = value; }
        }
    }
}
